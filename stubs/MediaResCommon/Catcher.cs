// Stand-in for the host program's plug-in SDK MediaResCommon: the interfaces and the base class
// that the plug-ins implement, with only the members they call.
using System;
using System.Collections.Generic;
using System.Windows.Forms;
using MediaResCommon.Events;
using MediaResCommon.Model;

namespace MediaResCommon
{
    /// <summary>What the host calls a plug-in through.</summary>
    public interface ICatcher
    {
        event EventHandler<StatusMessageEventArgs> StatusMessage;
        event EventHandler<SaveEventArgs> Edit;

        DataResult GetAllResource();
        string GetRefPageFieldName();
        string GetSourceFieldName();
        string GetValidDuplicateFieldName();
        string GetTitleFieldName();
        string GetName();
        string GetNameCn();
        string GetParentIdName();
        object GetParentIdValue();
        List<string> GetShowFields();
        string GetStatusField();
        void SetParentIdValue(object value);
        string GetPrimaryName();
        Resource GetRecord(object primaryKey);
        bool ValidDuplicate(string val);
        string Save(Resource res);
        Resource NewRecord();
        string Update(Resource res);
        string Delete(Resource res);
        List<ToolStripMenuItem> GetCustomContextMenu();
        void BindContextMenuEvent();
        void SetUser(GDUser user);
        string GetVersion();
        string GetRecordPkName();
        List<string> GetNoEditFieldNames();
        void SetCookieUserAgent(string cookie, string userAgent);
        void SetDbConnectionAgent(bool use);
        string GetParentName();
        void SetWorkSpace(string path);
        void SetRunMode(string mode);
        void SwitchDataConnection(string name);
        List<DataConnection> GetDataConnections();
    }

    /// <summary>What each plug-in's DB.mysql does.</summary>
    public interface IDB
    {
        DataResult GetData(object parentId, int page, int size = 500);
        bool ValidDuplicate(string val);
        Resource GetRecord(object primaryValue);
        string SaveResource(Resource res);
        string UpdateResource(Resource res);
        string DeleteResource(Resource res);
        bool HasDownloaded(Resource res);
    }

    /// <summary>Base class of a plug-in: the events the host listens to.</summary>
    public class Catcher
    {
        public event EventHandler<StatusMessageEventArgs> StatusMessage;
        public event EventHandler<SaveEventArgs> Edit;

        protected virtual void OnStatusMessage(StatusMessageEventArgs e)
        {
            StatusMessage?.Invoke(this, e);
        }

        protected virtual void OnEdit(Resource res)
        {
            Edit?.Invoke(this, new SaveEventArgs(res));
        }
    }
}

namespace MediaResCommon.Events
{
    public class SaveEventArgs : EventArgs
    {
        public Resource res;

        public SaveEventArgs(Resource res)
        {
            this.res = res;
        }
    }

    public class StatusMessageEventArgs : EventArgs
    {
        public string message;

        public StatusMessageEventArgs(string message)
        {
            this.message = message;
        }
    }
}
