/*
 * Describes one resource type to a host through ICatcher. Config fixes the names of the table and
 * its columns, MeetingRes answers the host's calls by returning those names or handing work to a
 * mysql instance, and Runtime holds static state that every instance shares. SetParentIdValue must
 * come before GetAllResource, because paging reads the parent id, page and page size from Runtime
 * rather than from arguments. Many members are empty or return fixed values.
 */
using MediaResCommon;
using MediaResCommon.Model;
using System.Collections.Generic;
using System.Windows.Forms;

namespace RenraTra
{
    public class common
    {
        /// <summary>
        /// Builds a blank Model.Resource only to read its column names. It passes false to
        /// GetColumns, unlike the true used when saving.
        /// </summary>
        public static List<string> GetShowFields()
        {
            Model.Resource res = new Model.Resource();
            return res.GetColumns(false);
        }
    }

    /// <summary>
    /// mysql places these names straight into SQL text, and they line up with the property names of
    /// Model.Resource.
    /// </summary>
    public class Config
    {
        public static string Name = "MeetingRes";
        public static string NameCn = "会议资源";
        public static string TableName = "resource";   
        /// <summary>
        /// Its leading underscore keeps it out of the columns written by SaveResource and
        /// UpdateResource.
        /// </summary>
        public static string StatusField = "_status";
        public static string TitleField = "title";
        public static string RefPageField="ref_page";
        public static string SourceField = "source";
        public static string SourceMd5Field = "source_md5";
        public static string PrimaryField = "gui";
        /// <summary>
        /// Numeric record key, separate from PrimaryField, which holds the GUID set by
        /// CreatePrimaryKey and is the column GetRecord looks up.
        /// </summary>
        public static string RecordPkField = "id";
        public static string ParentId = "meeting_id";
    }

    public class MeetingRes : Catcher, ICatcher
    {

        /// <summary>
        /// Each MeetingRes builds its own mysql and so its own connection.
        /// </summary>
        DB.mysql db = new DB.mysql();
        public DataResult GetAllResource()
        {
            // Page and size come from Runtime, whose defaults are page 0 and 500 rows.
            return db.GetData(Runtime.ParentIdValue, Runtime.CurrentPage, Runtime.PageSize);
        }

        public string GetRefPageFieldName()
        {
            return Config.RefPageField;
        }

        public string GetSourceFieldName()
        {
            return Config.SourceField;
        }

        public string GetValidDuplicateFieldName()
        {
            return Config.SourceMd5Field;
        }

        public string GetTitleFieldName()
        {
            return Config.TitleField;
        }

        public string GetName()
        {
            return Config.Name;
        }

        public string GetNameCn()
        {
            return Config.NameCn;
        }

        public string GetParentIdName()
        {
            return Config.ParentId;
        }

        public object GetParentIdValue()
        {
            return Runtime.ParentIdValue;
        }

        public List<string> GetShowFields()
        {
            return common.GetShowFields();
        }

        public string GetStatusField()
        {
            return Config.StatusField;
        }


        public void SetParentIdValue(object value)
        {
            Runtime.ParentIdValue = value;
        }

        public string GetPrimaryName()
        {
            return Config.PrimaryField;
        }

        public MediaResCommon.Model.Resource GetRecord(object primaryKey)
        {
            return db.GetRecord(primaryKey);
        }

        public bool ValidDuplicate(string val)
        {
            return db.ValidDuplicate(val);
        }

        public string Save(MediaResCommon.Model.Resource res)
        {
            return db.SaveResource(res);
        }

        public MediaResCommon.Model.Resource NewRecord()
        {
            return new Model.Resource();
        }

        public string Update(MediaResCommon.Model.Resource res)
        {
            return db.UpdateResource(res);
        }

        public string Delete(MediaResCommon.Model.Resource res)
        {
            return db.DeleteResource(res);
        }

        public List<ToolStripMenuItem> GetCustomContextMenu()
        {
            // Adds no context menu entries, and BindContextMenuEvent likewise does nothing.
            return new List<ToolStripMenuItem>();
        }

        public void BindContextMenuEvent()
        {
        }

        public void SetUser(MediaResCommon.Model.GDUser user)
        {
            // The user is stored statically, so every instance in the process shares it.
            Runtime.user = user;
        }

        public string GetVersion()
        {
            return "1.0";
        }

        public string GetRecordPkName()
        {
            return Config.RecordPkField;
        }

        public List<string> GetNoEditFieldNames()
        {
            return new List<string>();
        }

        public void SetCookieUserAgent(string cookie, string userAgent)
        {
            return;
        }

        public void SetDbConnectionAgent(bool use)
        {
            return ;
        }


        public string GetParentName()
        {
            return "HICDS会议";
        }

        public void SetWorkSpace(string path)
        {
            Runtime.WorkingPath = path;
        }

        public void SetRunMode(string mode)
        {
            Runtime.mode = mode;
        }


        public void SwitchDataConnection(string name)
        {
            return;
        }

        public List<MediaResCommon.Model.DataConnection> GetDataConnections()
        {
            // Returns null rather than an empty list, so callers must check for null.
            return null;
        }
    }

    /// <summary>
    /// Process-wide state set through MeetingRes and read by mysql. A change here applies to every
    /// instance at once.
    /// </summary>
    public class Runtime
    {
        public static MediaResCommon.Model.GDUser user;

        public static object ParentIdValue = null;
        public static int CurrentPage = 0;
        /// <summary>
        /// Matches the default size of mysql.GetData.
        /// </summary>
        public static int PageSize = 500;
        public static string PrimaryName = "";
        public static string WorkingPath = "";
        public static string mode = "";
    }

}
