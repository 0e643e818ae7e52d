/*
 * Reads and writes resource rows in one MySQL table through a single shared connection, taking the
 * table and column names from Config. GetData returns one page of rows for a parent id, wrapped
 * with totals in a DataResult. GetRecord, ValidDuplicate, SaveResource, UpdateResource and
 * DeleteResource each work on a single row. Rows come back as Model.Resource objects filled
 * through InitRow, and the write methods build their SQL from the resource's own column list. The
 * write methods catch failures and return the message as a string instead of throwing.
 */
using Cara;
using Guodao;
using MediaResCommon;
using MediaResCommon.Model;
using System;
using System.Data;
using System.Linq;
using Model = RenraTra.Model;

namespace RenraTra.DB
{

    public class mysql : IDB
    {

        /// <summary>
        /// Created once per mysql instance when the field is initialised, so every query from this
        /// instance shares this one connection. The account comes from the environment variables
        /// VELDERA_DB_USER and VELDERA_DB_PASSWORD.
        /// </summary>
        InterfaceConnection conn = ConnectionFactory.Create("", "db.example", Environment.GetEnvironmentVariable("VELDERA_DB_USER"), Environment.GetEnvironmentVariable("VELDERA_DB_PASSWORD"), 3306, "veldera", "mysql", 3600);

        /// <summary>
        /// Returns one page of rows plus totals. size must be above zero, because it is the divisor
        /// when the page count is worked out.
        /// </summary>
        public DataResult GetData(object parentId, int page, int size = 500)
        {
            if (conn == null)
            {
                // Without a connection the caller gets null instead of a DataResult.
                return null;
            }

            // The page counts from 0; the LIMIT clause skips page * size rows. The parent id is
            // passed as a bound parameter.
            string sql = string.Format("select * from {0} where {1}=?pkid limit {2}, {3}",
                Config.TableName,
                Config.ParentId,
                page * size,
                size
                );
            var list = conn.GetDataList(sql, parentId);
            var rList = list.Map(r =>
            {
                MediaResCommon.Model.Resource m = new Model.Resource();
                m.InitRow(r);
                return m;
            }).ToList();


            // The total is counted for Runtime.ParentIdValue, not for the parentId argument, so
            // the two agree only when the caller passes that static value, as MeetingRes does.
            sql = string.Format("select count(*) from {0} where {1}=?mid",
                Config.TableName, 
                Config.ParentId);
            var count = int.Parse(conn.GetScalar(sql, Runtime.ParentIdValue).ToString());

            var rst = new DataResult();
            rst.currentPage = page;
            rst.currentPageSize = size;
            rst.DataList = rList;
            rst.totalCount = count;
            // Rounds the page count up: 1001 rows with size 500 gives (1001 + 499) / 500 = 3
            // pages, and zero rows gives 0.
            rst.totalPage = (count + size - 1) / size;

            return rst;
        }

        /// <summary>
        /// Reports whether any row already holds this value in the source MD5 column.
        /// </summary>
        public bool ValidDuplicate(string val)
        {
            string sql = string.Format("select count(*) from {0} where {1}=?md5",
                            Config.TableName, Config.SourceMd5Field);
            var obj = conn.GetScalar(sql, val);


            if (obj != null)
            {
                int cnt = 0;
                // A null or non-numeric scalar counts as no duplicate.
                if (Int32.TryParse(obj.ToString(), out cnt))
                {
                    return cnt > 0;
                }
            }
            return false;
        }

        public MediaResCommon.Model.Resource GetRecord(object primaryValue)
        {
            string sql = string.Format("select * from {0} where {1}=?k",
                             Config.TableName, Config.PrimaryField);
            var list = conn.GetDataList(sql, primaryValue);
            if (list != null && list.Count > 0)
            {
                var m = new Model.Resource();
                m.InitRow(list[0]);
                // Every record loaded here gets a fixed marker in the status column. SaveResource
                // and UpdateResource skip that column because its name starts with an underscore.
                m.SetValue(Config.StatusField, "库");
                return m;
            }
            else
            {
                return null;
            }
        }

        public string SaveResource(MediaResCommon.Model.Resource res)
        {
            string errMsg = "";
            try
            {
                // Takes every column except those starting with an underscore and the record key,
                // compared case-insensitively, so the key is never written in the set list.
                var results = res.GetColumns(true)
                    .Filter(c => (!c.StartsWith("_")) && c.ToLower()!=Config.RecordPkField.ToLower())
                    .Map(c => {
                        var f = new Field();
                        f.name = c;
                        f.value = res.GetValue(c, false);
                        return f;
                    });
                // Columns with empty values are dropped. If a resource has only title "A" and an
                // empty source, this yields insert into resource set title=?title with one value.
                var fields = results.Filter(f => f.value.IsNotEmpty()).ToList();
                
                var set = fields.Map(f => string.Format("{0}=?{1}", f.name, f.name)).Join(",");
                var values = fields.Map(f => f.value).ToArray();
                var sql = string.Format("insert into {0} set {1}", Config.TableName, set);
                conn.Update(sql, values);
            }
            catch (Exception e)
            {
                // Any failure is returned as its message, and an empty string means the insert
                // ran.
                errMsg = e.Message;
            }

            return errMsg;
        }

        public string UpdateResource(MediaResCommon.Model.Resource res)
        {
            object pk = res.GetValue(Config.RecordPkField, true);
            // A record with no key yet is inserted instead of updated.
            if (pk.IsEmpty())
            {
                return SaveResource(res);
            }
            string errMsg = "";
            try
            {
                var results = res.GetColumns(true)
                    .Filter(c => (!c.StartsWith("_")) && c.ToLower() != Config.RecordPkField.ToLower())
                    .Map(c => {
                        var f = new Field();
                        f.name = c;
                        f.value = res.GetValue(c, false);
                        return f;
                    });
                // Because empty values are skipped, an update never clears a column: an empty
                // field keeps its stored value.
                var fields = results.Filter(f => f.value.IsNotEmpty()).ToList();
                var set = fields.Map(f => string.Format("{0}=?{1}", f.name, f.name)).Join(",");

                var values = fields.Map(f => f.value).ToList();
                // The key goes last, so the values follow the same order as the placeholders,
                // which end with ?k.
                values.Add(pk);

                var sql = string.Format("update {0} set {1} where {2}=?k", Config.TableName, set, Config.RecordPkField);
                conn.Update(sql, values.ToArray());
            }
            catch (Exception e)
            {
                errMsg = e.Message;
            }
            return errMsg;
        }

        public string DeleteResource(MediaResCommon.Model.Resource res)
        {
            try
            {
                int id = res.GetRecordId();
                // A record whose id is zero or less, such as one never saved, returns success
                // without running a delete.
                if (id > 0)
                {
                    string sql = string.Format("delete from {0} where {1}=?id",
                         Config.TableName, Config.RecordPkField);
                    conn.Update(sql, id);
                    return "";
                }
                else
                {
                    return "";
                }
            }
            catch (Exception e)
            {
                return e.Message;
            }
        }

        public bool HasDownloaded(MediaResCommon.Model.Resource res)
        {
            // Always reports not downloaded, whatever the record holds.
            return false;
        }
    }
}
