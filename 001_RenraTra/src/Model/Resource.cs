/*
 * Holds one row of the resource table as typed properties, filled from a DataRow through
 * Row2Entity, and exposes the values the base Resource type asks for.
 */
using System;
using System.Data;
using MediaResCommon.Model;

namespace RenraTra.Model
{
    public class Resource : MediaResCommon.Model.Resource
    {
		public string _status {get;set;}
		public int id {get;set;}
		public string gui {get;set;}
        public string meeting_id { get; set; }
		public string title {get;set;}
		public string source { get; set; }

        public string ref_page { get; set; }
        public string source_md5 {get;set;}
		public string file_name {get;set;}
		public int has_published {get;set;}


        public Resource() { }
        public Resource(DataRow dr)
        {
            Guodao.Database.ORM.Row2Entity(dr, this);
        }

        /// <summary>
        /// Returns zero for a record never loaded or saved, which DeleteResource treats as nothing
        /// to delete.
        /// </summary>
        public override int GetRecordId()
        {
            return this.id;
        }

        public override object GetValidDuplicateValue()
        {
            return this.GetValue(Config.SourceMd5Field, true);
        }

        public override string GetSource()
        {
            return this.GetValue(Config.SourceField, true)?.ToString();
        }

        public override void InitRow(DataRow dr)
        {
            Guodao.Database.ORM.Row2Entity(dr, this);
        }

        public override bool HasDownloaded()
        {
            // Any positive has_published counts as downloaded, and 0, the default, does not.
            return has_published > 0;
        }

        public override string GetFileName()
        {
            return file_name;
        }

        public override void CreatePrimaryKey()
        {
            // Sets gui to a fresh GUID string, replacing any existing value.
            this.gui = Guid.NewGuid().ToString();
        }
    }
}
