// Stand-in for the host program's plug-in SDK MediaResCommon: the record base class and the
// small model classes, with only the members the plug-ins call.
using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using System.Reflection;

namespace MediaResCommon.Model
{
    /// <summary>
    /// A plug-in's record: one public property per column. Properties starting with "_" are not
    /// written to the table.
    /// </summary>
    public abstract class Resource
    {
        public string __event_name { get; set; }
        public List<string> __event_fields { get; set; } = new List<string>();

        /// <summary>What each successful write stored: event name, fields and column values.</summary>
        public readonly List<Tuple<string, List<string>, Dictionary<string, object>>> Snapshots =
            new List<Tuple<string, List<string>, Dictionary<string, object>>>();

        public abstract int GetRecordId();
        public abstract object GetValidDuplicateValue();
        public abstract string GetSource();
        public abstract void InitRow(DataRow dr);
        public abstract bool HasDownloaded();
        public abstract string GetFileName();
        public abstract void CreatePrimaryKey();

        /// <summary>
        /// The public property names in declaration order; false leaves out those of this base class.
        /// </summary>
        public List<string> GetColumns(bool inherited = true)
        {
            var flags = BindingFlags.Public | BindingFlags.Instance | (inherited ? 0 : BindingFlags.DeclaredOnly);
            return GetType().GetProperties(flags).Select(p => p.Name).ToList();
        }

        public object GetValue(string name, bool emptyIfNull = false)
        {
            PropertyInfo p = GetType().GetProperty(name, BindingFlags.Public | BindingFlags.Instance | BindingFlags.IgnoreCase);
            object v = p?.GetValue(this, null);
            return v == null && emptyIfNull ? "" : v;
        }

        public void SetValue(string name, object value)
        {
            Guodao.Database.ORM.SetProperty(this, name, value);
        }

        /// <summary>Also records the edit: the event's name and the fields it changed.</summary>
        public void SetValue(string name, object value, string eventName, string fields)
        {
            SetValue(name, value);
            if (!string.IsNullOrEmpty(eventName)) __event_name = eventName;
            if (!string.IsNullOrEmpty(fields)) __event_fields.Add(fields);
        }

        public void SetStatusUpdate(string statusField)
        {
            SetValue(statusField, "改");
        }

        /// <summary>Called after a successful write: keeps its values and clears the pending edit.</summary>
        public void SaveSnapshot(string eventName, List<string> fields = null)
        {
            var values = GetColumns().Where(c => !c.StartsWith("_")).ToDictionary(c => c, c => GetValue(c));
            Snapshots.Add(Tuple.Create(eventName, fields == null ? new List<string>() : new List<string>(fields), values));
            __event_name = null;
            __event_fields = new List<string>();
        }
    }

    public class DataResult
    {
        public int currentPage;
        public int currentPageSize;
        public int totalCount;
        public int totalPage;
        public List<Resource> DataList;
    }

    public class GDUser
    {
        public string userId;
    }

    public class DataConnection
    {
        public string name;
        public Cara.InterfaceConnection conn;
        public bool proxy;

        public DataConnection(string name, Cara.InterfaceConnection conn, bool proxy)
        {
            this.name = name;
            this.conn = conn;
            this.proxy = proxy;
        }
    }
}
