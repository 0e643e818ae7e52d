/*
 * Maps one NorvoLix resource row onto the host's record base class: its properties mirror the
 * table's columns and are filled from a DataRow in InitRow. The overrides give the host the
 * record's id, its duplicate-check and source values (read from the fields that Config names), its
 * published flag and its file name.
 */
using System;
using System.Data;

namespace NorvoLix.Model
{
    public class Resource : MediaResCommon.Model.Resource
    {
        public string _status { get; set; }
        public int id { get; set; }
        public string gui { get; set; }
        public string rno { get; set; }
        public string title { get; set; }
        public string sectitle { get; set; }
        public string paratitle { get; set; }
        public string doctype { get; set; }
        public string orderno { get; set; }
        public string source { get; set; }
        public string refpage { get; set; }
        public string sourcemd5 { get; set; }
        public string filename { get; set; }
        public string filetype { get; set; }
        public int subtitle { get; set; }
        public bool haspublished { get; set; }
        public string cb_user { get; set; }
        public DateTime? cb_time { get; set; }
        public string edit_user { get; set; }
        public DateTime? edit_time { get; set; }

        public override int GetRecordId()
        {
            return this.id;
        }

        public override object GetValidDuplicateValue()
        {
            // Which column is checked for duplicates is set by Config, not fixed here.
            return this.GetValue(Config.ValidDuplicateField, true);
        }

        public override string GetSource()
        {
            // The null-conditional call gives a null source instead of throwing when the value is
            // null.
            return this.GetValue(Config.SourceField, true)?.ToString();
        }

        public override void InitRow(DataRow dr)
        {
            Guodao.Database.ORM.Row2Entity(dr, this);
        }

        public override bool HasDownloaded()
        {
            // A record that is already published counts as downloaded.
            return haspublished;
        }

        public override string GetFileName()
        {
            return filename;
        }

        /// <summary>
        /// The key is the gui string, not the int id that GetRecordId returns, and each call
        /// replaces it with a new random Guid.
        /// </summary>
        public override void CreatePrimaryKey()
        {
            this.gui = Guid.NewGuid().ToString();
        }
    }
}
