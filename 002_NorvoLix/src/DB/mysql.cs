/*
 * Implements the IDB data-access contract over a fixed set of preconfigured database connections,
 * with one active connection that every query method reads at call time. Pages of rows and single
 * records are turned into Resource objects, new resources are inserted only after a duplicate
 * check keyed on ValidDuplicateField, and existing ones are updated or deleted by record id. Table
 * and column names come from Config, and the parent scope comes from Runtime.ParentId. Most calls
 * restart the same shared Stopwatch and log the elapsed seconds.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Forms;
using System.Data;
using Cara;
using Guodao;
using NorvoLix.Model;
using NorvoLix.Misc;
using MediaResCommon.Model;
using System.Diagnostics;
using System.IO;
using Resource = MediaResCommon.Model.Resource;
using DataResult = MediaResCommon.Model.DataResult;

namespace NorvoLix.DB {
    public class mysql : MediaResCommon.IDB {
        /// <summary>
        /// Fallback connection: the constructor, SetUseProxy and SetConnection (when no name
        /// matches) all make this one active.
        /// </summary>
        InterfaceConnection connDefault = ConnectionFactory.Create(
            "", 
            "203.0.113.10", 
            "root", 
            "YOUR_DB_PASSWORD", 
            8499, 
            "ixneren2014", "mysql", 30);

        /// <summary>
        /// The proxy connections are reachable only through SetConnection, by the names registered
        /// for them in the constructor.
        /// </summary>
        InterfaceConnection connProxy1 = ConnectionFactory.Create(
            "", 
            "192.168.1.142", 
            "root", 
            "YOUR_DB_PASSWORD", 
            7003, 
            "ixneren2014", "mysql", 15);

        InterfaceConnection connProxy2 = ConnectionFactory.Create(
            "",
            "192.168.1.147",
            "root",
            "YOUR_DB_PASSWORD",
            7003,
            "ixneren2014", "mysql", 15); 
        
        InterfaceConnection connProxy3 = ConnectionFactory.Create(
            "",
            "192.168.1.41",
            "root",
            "YOUR_DB_PASSWORD",
            7003,
            "ixneren2014", "mysql", 15); 

        /// <summary>
        /// Active connection used by every query; switching it affects all later calls on this
        /// instance.
        /// </summary>
        InterfaceConnection conn = null;

        /// <summary>
        /// Name-to-connection registry that SetConnection searches and AllConnections exposes.
        /// </summary>
        List<DataConnection> conns = new List<DataConnection>();

        public mysql() { 
            this.conn = connDefault;
            // The default entry is the only one registered with false as its third argument; the
            // three proxies pass true.
            conns.AddRange(new List<DataConnection>(){
                new DataConnection("默认", connDefault, false),
                new DataConnection("142代理", connProxy1, true),
                new DataConnection("147代理", connProxy2, true),
                new DataConnection("41代理", connProxy3, true),
            });
            
        }

        public void SetUseProxy(bool use) {
            if(use) {
                conn = connDefault;
            }
            else {
                conn = connDefault;
            }
        }
        /// <summary>
        /// Returns "" on success, and also when the record id is not positive, in which case
        /// nothing is deleted. On failure it writes the error text into the status field of res and
        /// returns the exception message.
        /// </summary>
        public string DeleteResource(Resource res) {
            try {
                int id = res.GetRecordId();
                if(id > 0) {
                    string sql = string.Format("delete from {0} where {1}=?id", Config.TableName, Config.RecordIdField);
                    sw.Restart();
                    conn.Delete(sql, id);
                    Log.Write(string.Format("Delete={0}",sw.Elapsed.TotalSeconds));
                    return "";
                }
                else return "";
            }
            catch(Exception ex) {
                res.SetValue(Config.StatusField, string.Format("错误:{0}",ex.Message));
                return ex.Message;
            }

        }
        /// <summary>
        /// Counts rows under the current parent whose duplicate-check column equals val. A null or
        /// non-numeric count is treated as a duplicate, so a failed lookup blocks saving; for
        /// example "0" gives false and "2" gives true.
        /// </summary>
        public bool ValidDuplicate(string val) {
            sw.Restart();
            string sql = string.Format("select count(*) from {0} where {1}=?val and rno=?rno", Config.TableName, Config.ValidDuplicateField);
            object o = conn.GetScalar(sql, val, Runtime.ParentId.ToString());
            sw.Stop();
            if(o != null) {
                int iCount = 0;
                if(Int32.TryParse(o.ToString(), out iCount)) return iCount > 0;
                else return true;
            }
            else return true;
        }

        /// <summary>
        /// Pages are zero-based: page 2 with size 500 builds "limit 1000,500". size must be above
        /// zero, or the page-count division below throws.
        /// </summary>
        public DataResult GetData(object parentId, int page, int size = 500) {
            string sql = string.Format("select * from {0} where {1}=?rno limit {2},{3}", Config.TableName, Config.ParentIdField, page * size, size);
            List<DataRow> rows = conn.GetDataList(sql, parentId);
            List<Resource> files = rows.Map(r => {
                Resource f = new NorvoLix.Model.Resource();
                
                f.InitRow(r);
                return f;
            }).ToList();

            // A second query gets the total across all pages, because the limited query only
            // returns one page.
            sql = string.Format("select count(*) from {0} where {1}=?rno", Config.TableName, Config.ParentIdField);
            object o = conn.GetScalar(sql, parentId);
            int totalCount = 0;
            // A null or unparseable count leaves totalCount at 0, which yields zero total pages.
            Int32.TryParse(o == null? null: o.ToString(), out  totalCount);
            NorvoLix.Model.DataResult dr = new NorvoLix.Model.DataResult();
            dr.SetDataList(files);
            dr.SetCurrentPage(page);
            dr.SetCurrentPageSize(size);
            dr.SetTotalCount(totalCount);
            // Ceiling division: 1001 rows with size 500 gives (1001 + 499) / 500 = 3 pages.
            dr.SetTotalPage((totalCount + size - 1) / size);
            return dr;
        }
        /// <summary>
        /// Returns the first matching row, with its status field set to the marker "库", or null
        /// when no row matches.
        /// </summary>
        public Resource GetRecord(object primaryValue) {
            sw.Restart();
            string sql = string.Format("select * from {0} where {1}=?pk", Config.TableName, Config.PrimaryField);
            List<DataRow> rows = conn.GetDataList(sql, primaryValue);
            sw.Stop();
            Log.Write(string.Format("GetOne={0}",sw.Elapsed.TotalSeconds));
            if(rows != null && rows.Count>0) {
                Resource file = new NorvoLix.Model.Resource();
                file.InitRow(rows[0]);
                file.SetValue(Config.StatusField, "库");
                return file;
            }
            else return null;
        }
        /// <summary>
        /// Builds the duplicate-check key and returns error text, or "" when the resource is not a
        /// duplicate. If ValidDuplicateField is blank, the key becomes md5() of the lowercased,
        /// trimmed source; a blank source is reported as an error.
        /// </summary>
        private string TestDuplicate(Resource res) {
            string validDuplicateFieldValue = (res.GetValue(Config.ValidDuplicateField, true)).ToString().Trim();

            if(Runtime.mode == "debug") {
                Log.Write(string.Format("source md5 value={0}, 1", validDuplicateFieldValue));
            }
            if(validDuplicateFieldValue.IsEmpty()) {
                string source = (res.GetValue(Config.SourceField, true)).ToString().ToLower().Trim();
                if(source.IsEmpty()) {
                    return "错误, source为空";
                }
                else {
                    validDuplicateFieldValue = source.md5();

                    if(Runtime.mode == "debug") {
                        Log.Write(string.Format("maked source md5 value={0}, length={1}, source={2}", validDuplicateFieldValue, validDuplicateFieldValue.Length, source));
                    }
                }
            }
            else {
                Log.Write(string.Format("source md5 value={0}, not empty", validDuplicateFieldValue));
            }

            // Guards against md5() yielding an empty value before the database is queried.
            if(validDuplicateFieldValue.IsEmpty()) {
                return "没有sourcemd5值";
            }
            else {
                if(ValidDuplicate(validDuplicateFieldValue))
                    return "错误:重复数据";
                else
                    return "";
            }

        }
        /// <summary>
        /// Returns "" on success, or the duplicate-check or exception message; in either error case
        /// nothing is inserted.
        /// </summary>
        public string SaveResource(Resource res) {
            // The key is stored on res before TestDuplicate runs, so the check reads this value
            // rather than any earlier one.
            string source = (res.GetValue(Config.SourceField, true)).ToString().Trim().ToLower();
            res.SetValue(Config.ValidDuplicateField, source.MakeMD5());

            string ctDuplicate = TestDuplicate(res);
            if(ctDuplicate.IsNotEmpty()) {
                return ctDuplicate;
            }
            else {
                try {
                    res.SetValue("cb_user", Runtime.user.userId);
                    res.SetValue("cb_time", DateTime.Now);
                    // Columns starting with "_" and the record-id column (compared
                    // case-insensitively) are left out of the insert, and empty values are
                    // dropped, so those columns get no value from this statement.
                    List<Field> fields = res.GetColumns().Filter(c => !c.StartsWith("_") && c.ToLower() != Config.RecordIdField.ToLower()).Map(c => {
                        Field f = new Field();
                        f.name = c;
                        f.value = res.GetValue(c);
                        return f;
                    }).Filter(f => f.value.IsNotEmpty()).ToList();

                    // Each field becomes "name=?name", and the value array is built in the same
                    // order, so the parameters line up: for columns title and cb_user the result
                    // is "title=?title,cb_user=?cb_user".
                    string sfield = fields.Map(f => string.Format("{0}=?{1}",f.name,f.name)).Join(",");
                    object[] value = fields.Map(f => f.value).ToArray();
                    string sql = string.Format("insert into {0} set {1}", Config.TableName, sfield);
                    sw.Restart();
                    conn.Update(sql, value);
                    // The snapshot is taken only after the insert call returns without throwing.
                    res.SaveSnapshot("新");
                    sw.Stop();
                    Log.Write(string.Format("NewRec={0}",sw.Elapsed.TotalSeconds));
                    
                    return "";
                }
                catch(Exception ex) {
                    sw.Stop();
                    return ex.Message;
                }
            }
        }
        /// <summary>
        /// An empty record id sends the resource down the insert path, including its duplicate
        /// check. Unlike inserts, updates keep empty values, so they are written into the row.
        /// </summary>
        public string UpdateResource(Resource res) {
            object k = res.GetValue(Config.RecordIdField, true);
            if(k.IsEmpty()) {
                return SaveResource(res);
            }
            else 
                try {
                    res.SetValue("edit_user", Runtime.user.userId);
                    res.SetValue("edit_time", DateTime.Now);
                    IEnumerable<Field> fields = res.GetColumns().Filter(c => !c.StartsWith("_") && c.ToLower() != Config.RecordIdField.ToLower()).Map(c => {
                        Field f = new Field();
                        f.name = c;
                        f.value = res.GetValue(c);
                        return f;
                    });

                    string sfield = fields.Map(f => string.Format("{0}=?{1}", f.name, f.name)).Join(",");
                    List<object> values = fields.Map(f => f.value).ToList();
                    // The key is appended last to match ?k, which comes after every set-clause
                    // placeholder in the statement.
                    values.Add(k);
                    string sql = string.Format("update {0} set {1} where {2}=?k", Config.TableName, sfield, Config.RecordIdField);
                    sw.Restart();
                    conn.Update(sql, values.ToArray());
                    // The snapshot records the event name and fields carried on res.
                    res.SaveSnapshot(res.__event_name, res.__event_fields);
                    sw.Stop();
                    Log.Write(string.Format("Update={0}",sw.Elapsed.TotalSeconds));
                    return "";
                }
                catch(Exception ex) {
                    sw.Stop();
                    return ex.Message;
                }

            
        }






        /// <summary>
        /// Reads the haspublished column for the record id; a value that does not parse as an
        /// integer counts as 0, so the method returns false.
        /// </summary>
        public bool HasDownloaded(Resource res) {
            string sql = string.Format("select haspublished from {0} where id=?id;", Config.TableName);
            sw.Restart();
            DataRow row = conn.GetOne(sql, res.GetRecordId());
            sw.Stop();
            Log.Write(string.Format("GetOneField={0}",sw.Elapsed.TotalSeconds));
            int flag = 0;
            Int32.TryParse(row[0].ToString(), out flag);
            return flag>0;
        }
        /// <summary>
        /// Writes the main resource type and count on the course row of the current parent.
        /// </summary>
        public void SetMainRes(string type, int count) {
            string sql = string.Format("update course set mainrestype=?t, mainrescount=?c where rno=?r");
            sw.Restart();
            conn.Update(sql, type, count,Runtime.ParentId);
            sw.Stop();
            Log.Write(string.Format("SetOneField={0}",sw.Elapsed.TotalSeconds));
        }
        /// <summary>
        /// Returns the first course row for the current parent, or null when there is none.
        /// </summary>
        public Course GetCourse() {
            string sql = "select * from course where rno=?r";
            sw.Restart();
            List<DataRow> rows = conn.GetDataList(sql, Runtime.ParentId);
            sw.Stop();
            Log.Write(string.Format("GetOneCourse={0}",sw.Elapsed.TotalSeconds));
            if(rows.Count > 0) {
                return new Course(rows[0]);
            }
            else return null;
        }

        /// <summary>
        /// A single timer shared by all timed methods; each one restarts it, so the logged figure
        /// covers only that call.
        /// </summary>
        Stopwatch sw = new Stopwatch();
        #region IDB Members


        /// <summary>
        /// Returns the live registry list itself, so changes made by callers alter what
        /// SetConnection can find.
        /// </summary>
        public List<DataConnection> AllConnections() {
            return conns;
        }

        /// <summary>
        /// Matches names case-insensitively. An unknown name switches to the default connection
        /// rather than keeping the current one.
        /// </summary>
        public void SetConnection(string name) {
            bool find = false;
            foreach(var c in conns) {
                if(c.name.ToLower()== name.ToLower()) {
                    this.conn = c.conn;
                    find = true;
                    break;
                }
            }
            if(!find) {
                this.conn = connDefault;
            }
        }

        #endregion
        
    }
}
