/*
 * Applies batch edits chosen from a list view's context menu to the media records stored in each
 * row's Tag. Most handlers climb from the clicked item through its owning drop-down to the parent
 * menu item, whose Tag holds the ListView; the ListView's own Tag holds the index of the column
 * that was clicked. Each changed record gets its field written, its status field flagged, and
 * menuEditEvent raised so a subscriber can save it. Other handlers number records, derive file
 * names and types, write a link page, copy local files under the work path, or hand the selection
 * to NameStandard for renaming.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using System.IO;
using System.Threading;
using System.Windows.Forms;
using System.Text.RegularExpressions;
using System.Diagnostics;
using Guodao;
using MediaResCommon.Fun;
using MediaResCommon.Events;
using NorvoLix.Misc;

namespace NorvoLix.EventHandler
{
    public class ContextMenuHandler : MediaResCommon.Catcher
    {
        /// <summary>
        /// Raised once for each record a handler has just changed, carrying that record, so the
        /// subscriber can persist or refresh it; when nobody subscribes, the edits stay only in
        /// memory.
        /// </summary>
        public event MenuEditEventHandle menuEditEvent;
        /// <summary>
        /// Raised only by Main_Res_Click, with a status line that describes the chosen settings.
        /// </summary>
        public event MessageEventHandle messageEvent;
        /// <summary>
        /// 中英文
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        public void Cn2En_Click(object sender, EventArgs e)
        {
            // The sender must be a submenu item: its Owner is the drop-down, and the drop-down's
            // OwnerItem is the parent item whose Tag was set to the ListView. A different menu
            // shape makes these casts throw.
            ToolStripMenuItem tsmi = (ToolStripMenuItem)sender;
            ToolStripDropDownMenu tsddm = (ToolStripDropDownMenu)tsmi.Owner;
            ToolStripMenuItem fatherMenu = (ToolStripMenuItem)tsddm.OwnerItem;

            ListView lv = fatherMenu.Tag as ListView;
            ListView.SelectedListViewItemCollection selectedItems = lv.SelectedItems;
            // The ListView's Tag must hold the clicked column index as a boxed int; that column's
            // header text is then used as the field name when writing back.
            int colIndex = (int)lv.Tag;
            string colName = lv.Columns[colIndex].Text;
            for (int i = 0; i < selectedItems.Count; i++)
            {
                ListViewItem item = selectedItems[i];
                MediaResCommon.Model.Resource res = (selectedItems[i].Tag as MediaResCommon.Model.Resource);
                // The old value is read from the displayed cell text rather than from the record,
                // so the visible text decides both what is converted and whether anything changed.
                string oldvalue = item.SubItems[colIndex].Text;
                string newValue = oldvalue;
                // Each full-width punctuation mark is swapped for its ASCII counterpart. For
                // example "a，b：c" becomes "a,b:c"; the ideographic enumeration comma becomes a
                // backslash.
                newValue = newValue.Replace("，", ",");
                newValue = newValue.Replace("；", ";");
                newValue = newValue.Replace("“", "\"");
                newValue = newValue.Replace("”", "\"");
                newValue = newValue.Replace("。", ".");
                newValue = newValue.Replace("《", "<");
                newValue = newValue.Replace("》", ">");
                newValue = newValue.Replace("【", "[");
                newValue = newValue.Replace("】", "]");
                newValue = newValue.Replace("？", "?");
                newValue = newValue.Replace("－", "-");
                newValue = newValue.Replace("、", "\\");
                newValue = newValue.Replace("：", ":");
                // Records whose text has no such characters are skipped, so no event is raised for
                // them. Unlike the sibling cleaners, this call passes an empty fourth argument to
                // SetValue.
                if (newValue != oldvalue)
                {
                    res.SetValue(colName, newValue, "清理字符-中文变英文", "");
                    res.SetStatusUpdate(Config.StatusField);
                    if (menuEditEvent != null) menuEditEvent(this, new SaveEventArgs(res));
                }
            }
        }
        /// <summary>
        /// 自动清理字符
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        public void CleanCharAuto_Click(object sender, EventArgs e)
        {
            ToolStripMenuItem tsmi = (ToolStripMenuItem)sender;
            ToolStripDropDownMenu tsddm = (ToolStripDropDownMenu)tsmi.Owner;
            ToolStripMenuItem fatherMenu = (ToolStripMenuItem)tsddm.OwnerItem;

            ListView lv = fatherMenu.Tag as ListView;
            ListView.SelectedListViewItemCollection selectedItems = lv.SelectedItems;
            int colIndex = (int)lv.Tag;
            string colName = lv.Columns[colIndex].Text;
            for (int i = 0; i < selectedItems.Count; i++)
            {
                ListViewItem item = selectedItems[i];
                MediaResCommon.Model.Resource res = (selectedItems[i].Tag as MediaResCommon.Model.Resource);
                string oldvalue = item.SubItems[colIndex].Text;
                // Only trailing characters are removed: periods, semicolons, commas, spaces, tabs
                // and carriage returns, in any mix. For example "note.; " becomes "note", while
                // leading and inner ones are kept.
                string newValue = oldvalue.TrimEnd(new char[] { '.', ';', ',', ' ', '\t', '\r' });
                if (newValue != oldvalue)
                {
                    res.SetValue(colName, newValue, "清理字符-去结尾符号", colName);
                    res.SetStatusUpdate(Config.StatusField);
                    if (menuEditEvent != null) menuEditEvent(this, new SaveEventArgs(res));
                }
            }
        }
        /// <summary>
        /// 自动清理字符
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        public void CleanFileExtName_Click(object sender, EventArgs e)
        {
            ToolStripMenuItem tsmi = (ToolStripMenuItem)sender;
            ToolStripDropDownMenu tsddm = (ToolStripDropDownMenu)tsmi.Owner;
            ToolStripMenuItem fatherMenu = (ToolStripMenuItem)tsddm.OwnerItem;

            ListView lv = fatherMenu.Tag as ListView;
            ListView.SelectedListViewItemCollection selectedItems = lv.SelectedItems;
            int colIndex = (int)lv.Tag;
            string colName = lv.Columns[colIndex].Text;
            for (int i = 0; i < selectedItems.Count; i++)
            {
                ListViewItem item = selectedItems[i];
                MediaResCommon.Model.Resource res = (selectedItems[i].Tag as MediaResCommon.Model.Resource);
                string oldvalue = item.SubItems[colIndex].Text;
                // Values with no period are left alone. Otherwise everything from the last period
                // onward is cut, so "a.b.mp4" becomes "a.b" and ".mp4" becomes an empty string.
                if (!oldvalue.Contains(".")) continue;
                string newValue = oldvalue.Substring(0, oldvalue.LastIndexOf("."));
                if(oldvalue != newValue)
                {
                    res.SetValue(colName, newValue, "清理字符-去掉文件扩展名", colName);
                    res.SetStatusUpdate(Config.StatusField);
                    if (menuEditEvent != null) menuEditEvent(this, new SaveEventArgs(res));
                }
            }
        }
        /// <summary>
        /// 标题等级转换
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        public void Title_Level_Click(object sender, EventArgs e)
        {
            ToolStripMenuItem tsmi = (ToolStripMenuItem)sender;
            ToolStripDropDownMenu tsddm = (ToolStripDropDownMenu)tsmi.Owner;
            ToolStripMenuItem fatherMenu = (ToolStripMenuItem)tsddm.OwnerItem;

            ListView lv = fatherMenu.Tag as ListView;
            ListView.SelectedListViewItemCollection selectedItems = lv.SelectedItems;
            int colIndex = (int)lv.Tag;
            string colName = lv.Columns[colIndex].Text;
            for (int i = 0; i < selectedItems.Count; i++)
            {
                MediaResCommon.Model.Resource res = (selectedItems[i].Tag as MediaResCommon.Model.Resource);
                // The clicked item's Tag is a two-character code of source level then target
                // level. Level 1 is title, 2 is sectitle and 3 is paratitle. The source value is
                // copied over the target and the source is then cleared, so any earlier target
                // text is lost.
                switch (tsmi.Tag.ToString())
                {
                    case "12":
                        // The copy carries an empty label and the clearing call carries the
                        // operation label, so the label is recorded once per move.
                        res.SetValue("sectitle", res.GetValue("title", true), "", "");
                        res.SetValue("title", "", "标题转换-一级降二级", "");
                        break;
                    case "13":
                        res.SetValue("paratitle", res.GetValue("title", true), "", "");
                        res.SetValue("title", "", "标题转换-一级降三级", "");
                        break;
                    case "23":
                        res.SetValue("paratitle", res.GetValue("sectitle", true), "", "");
                        res.SetValue("sectitle", "", "标题转换-二级降三级", "");
                        break;
                    case "31":
                        res.SetValue("title", res.GetValue("paratitle", true), "", "");
                        res.SetValue("paratitle", "", "标题转换-三级升一级", "");
                        break;
                    case "32":
                        res.SetValue("sectitle", res.GetValue("paratitle", true), "", "");
                        res.SetValue("paratitle", "", "标题转换-三级升二级", "");
                        break;
                    case "21":
                        res.SetValue("title", res.GetValue("sectitle", true), "", "");
                        res.SetValue("sectitle", "", "标题转换-二级升一级", "");
                        break;
                }
                // This runs even when the Tag matches no case, so every selected record is flagged
                // and announced whether or not a field changed.
                res.SetStatusUpdate(Config.StatusField); 
                if (menuEditEvent != null) menuEditEvent(this, new SaveEventArgs(res));
            }
        }
        /// <summary>
        /// 修改媒资类型
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        public void DocType_Change_Click(object sender, EventArgs e)
        {
            // This item sits one menu level deeper than the other column handlers, so the walk
            // climbs two OwnerItem steps to reach the item whose Tag holds the ListView.
            ToolStripMenuItem tsmi = (ToolStripMenuItem)sender;
            ToolStripDropDownMenu tsddm = (ToolStripDropDownMenu)tsmi.Owner;
            ToolStripItem parent = tsddm.OwnerItem;
            ToolStripDropDownMenu parentddm = (ToolStripDropDownMenu)parent.Owner;
            ToolStripMenuItem fatherMenu = (ToolStripMenuItem)parentddm.OwnerItem;
            ListView lv = fatherMenu.Tag as ListView;
            ListView.SelectedListViewItemCollection selectedItems = lv.SelectedItems;
            // The column index and name are read here but not used below; doctype is always the
            // field written.
            int colIndex = (int)lv.Tag;
            string colName = lv.Columns[colIndex].Text;
            for (int i = 0; i < selectedItems.Count; i++)
            {
                MediaResCommon.Model.Resource res = (selectedItems[i].Tag as MediaResCommon.Model.Resource);
                // The new doctype is the clicked item's Tag text, and it is applied to every
                // selected record.
                res.SetValue("doctype", tsmi.Tag.ToString(), "修改字段", "doctype");
                res.SetStatusUpdate(Config.StatusField); 
                if (menuEditEvent != null) menuEditEvent(this, new SaveEventArgs(res));           
            }
        }
        /// <summary>
        /// 生成文件名
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        public void GenerateFileName_Click(object sender, EventArgs e)
        {
            View.frmFileType frm = new View.frmFileType();
            string fileType = "";
            // Cancelling the dialog returns before anything is touched, including the batch
            // counter.
            if (frm.ShowDialog() == System.Windows.Forms.DialogResult.OK)
            {
                fileType = frm.FileType;
            }
            else return;
            ToolStripMenuItem tsmi = (ToolStripMenuItem)sender;
            // This handler is attached to a top-level item, so the ListView comes straight from
            // the sender's Tag and no column is involved.
            ListView lv = tsmi.Tag as ListView;            
            int i = 0;
            ListView.SelectedListViewItemCollection selectedItems = lv.SelectedItems;
            // Runtime.sn is a batch counter shared with GenerateFileType_Click. It moves up once
            // per use and wraps from 256 back to 1, keeping it within 1 to 255 so it always
            // formats as two hex digits in GenName.
            Runtime.sn++;
            if (Runtime.sn >= 256) Runtime.sn = 1;
            foreach (ListViewItem item in selectedItems)
            {
                MediaResCommon.Model.Resource res = item.Tag as MediaResCommon.Model.Resource;
                // The pre-increment numbers the selected rows 1, 2, 3 and so on, in selection
                // order, inside one batch.
                res.SetValue("filename", this.GenName(Runtime.sn, ++i, fileType),"修改字段","filename");
                res.SetStatusUpdate(Config.StatusField);
                if (menuEditEvent != null) menuEditEvent(this, new SaveEventArgs(res));
            }
        }
        /// <summary>
        /// 生成文件名
        /// </summary>
        /// <param name="batch"></param>
        /// <param name="sn"></param>
        /// <param name="ext"></param>
        /// <returns></returns>
        private string GenName(int batch, int sn, string ext)
        {
            // n stays 0 if there is no network card, if the MAC text is not hex, or if the lookup
            // throws; the empty catch keeps name generation from failing in those cases.
            int n = 0;
            try
            {
                string mac = Guodao.Hardware.NetCard.GetMacAndIP()[0].mac;
                // Only the last five characters of the first card's MAC are kept and separators
                // are removed. For example "00-1A-2B-3C-4D-5E" gives "4D-5E", then "4D5E", which
                // parses as hex 19806. A MAC of five characters or fewer is used as it is.
                if (mac.Length > 5)
                {
                    mac = mac.Substring(mac.Length - 5);
                    mac = mac.Replace("-", "").Replace(":", "");
                }
                if (mac != "") n = Convert.ToInt32(mac, 16);
            }
            catch
            {
            }
            // The name is a twelve-digit local timestamp, then n in decimal, then the batch as two
            // lowercase hex digits, then the sequence number in decimal, then the extension. For
            // example n 19806, batch 10, sn 3 and "mp4" give the timestamp followed by
            // "198060a3.mp4". n and sn are not padded, so name lengths vary.
            return string.Format("{0}{1}{2}{3}.{4}", DateTime.Now.ToString("yyMMddHHmmss"), n, string.Format("{0:x2}", batch), sn, ext);

        }
        /// <summary>
        /// 生成类型
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        public void GenerateFileType_Click(object sender, EventArgs e)
        {
            ToolStripMenuItem tsmi = (ToolStripMenuItem)sender;
            ListView lv = tsmi.Tag as ListView;
            ListView.SelectedListViewItemCollection selectedItems = lv.SelectedItems;
            // The same shared batch counter as in GenerateFileName_Click, advanced and wrapped in
            // the same way.
            Runtime.sn = Runtime.sn + 1;
            if (Runtime.sn >= 256) Runtime.sn = 1;
            // This counter is also captured by the worker thread below, so records resolved later
            // keep numbering after those resolved here.
            int i = 0;
            Queue<MediaResCommon.Model.Resource> q = new Queue<MediaResCommon.Model.Resource>();
            foreach (ListViewItem item in selectedItems)
            {
                MediaResCommon.Model.Resource res = item.Tag as MediaResCommon.Model.Resource;
                string link = res?.GetValue("source", true)?.ToString();
                // The first pass guesses the type from the link text alone. An empty result sends
                // the record to the queue for a slower lookup over the web.
                string ext = MediaResCommon.Fun.FileType.GuessFileTypeFromLink(link);
                if (ext != "")
                {
                    string fn = res.GetValue("filename", true)?.ToString();
                    // A missing file name gets a generated one with the guessed extension; an
                    // existing one keeps its base name and has only its extension replaced.
                    if (fn.IsEmpty())
                    {
                        fn = GenName(Runtime.sn, ++i, ext);
                    }
                    else
                    {
                        fn = FileName.ChangeFileExtName(fn, ext);
                    }
                    // The stored filetype is the translated form of the extension, while the file
                    // name uses the raw extension.
                    res.SetValue("filetype", MediaResCommon.Fun.FileType.TranslateFileType(ext), "修改字段", "filetype");
                    res.SetValue("filename", fn, "修改字段", "filename");
                    res.SetStatusUpdate(Config.StatusField);
                    menuEditEvent?.Invoke(this, new SaveEventArgs(res));
                }
                else
                {
                    // Queued records get a marker written straight into the status field and are
                    // announced at once, so the list can show them as pending before the worker
                    // runs.
                    q.Enqueue(res);
                    res.SetValue(Config.StatusField, "测", "", "");
                    menuEditEvent?.Invoke(this, new SaveEventArgs(res));
                }
            }
            if (q.Count > 0)
            {
                // Web lookups run on one background thread, so the menu click returns at once.
                // Records are processed one after another in selection order, and their edits and
                // events happen on that thread, not on the UI thread.
                Thread t1 = new Thread(inParam =>
                {
                    Queue<MediaResCommon.Model.Resource> ps = inParam as Queue<MediaResCommon.Model.Resource>;
                    while (ps.Count > 0)
                    {
                        MediaResCommon.Model.Resource res = ps.Dequeue();
                        string link = res.GetValue("source", true)?.ToString();
                        // The lookup sends the runtime cookie and user agent, for sites that need
                        // them when the link is fetched.
                        string ext = MediaResCommon.Fun.FileType.GuessFileTypeFromWeb(link, Runtime.Cookie, Runtime.UserAgent);
                        if (ext.IsNotEmpty())
                        {
                            res.SetValue("filetype", MediaResCommon.Fun.FileType.TranslateFileType(ext), "修改字段", "filetype");
                            string fn = res.GetValue("filename", true)?.ToString();
                            if (fn.IsEmpty())
                            {
                                fn = GenName(Runtime.sn, ++i, ext);
                            }
                            else
                            {
                                fn = FileName.ChangeFileExtName(fn, ext);
                            }
                            res.SetValue("filename", fn, "修改字段", "filename");
                            res.SetStatusUpdate(Config.StatusField);
                            menuEditEvent?.Invoke(this, new SaveEventArgs(res));
                        }
                        else
                        {
                            // When the web lookup also finds nothing, a second, different marker
                            // replaces the pending one and the filename is left as it was.
                            res.SetValue(Config.StatusField, "无", "", "");
                            menuEditEvent?.Invoke(this, new SaveEventArgs(res));
                        }
                    }
                });
                // The queue is passed as the thread's start argument and is drained only by this
                // worker after the loop has finished filling it.
                t1.Start(q);
            }
        }
        /// <summary>
        /// 主干资源
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        public void Main_Res_Click(object sender, EventArgs e)
        {
            View.frmMainRes frm = new View.frmMainRes();
            // Nothing is stored and no message is sent unless the dialog closes with OK.
            if (frm.ShowDialog() == System.Windows.Forms.DialogResult.OK)
            {
                // The chosen type and count are passed on as they are, and the status message
                // echoes both values.
                IxneRenCatcher.db.SetMainRes(frm.type, frm.count);
                if (messageEvent != null) messageEvent(this, new MediaResCommon.Events.StatusMessageEventArgs($"主干资源={frm.type}, 数量={frm.count}"));
            }
        }
        /// <summary>
        /// 自动编号
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        public void Auto_No_Click(object sender, EventArgs e)
        {
            ToolStripMenuItem tsmi = (ToolStripMenuItem)sender;
            ToolStripDropDownMenu tsddm = (ToolStripDropDownMenu)tsmi.Owner;
            ToolStripMenuItem fatherMenu = (ToolStripMenuItem)tsddm.OwnerItem;

            ListView lv = fatherMenu.Tag as ListView;
            int colIndex = (int)lv.Tag;
            string colName = lv.Columns[colIndex].Text;
            // Record-id and primary fields, and any column whose name occurs inside the
            // NoEditFields text, all compared case-insensitively, are never renumbered. The last
            // test is a substring match on the whole list text.
            if (colName.ToLower() == Config.RecordIdField.ToLower() ||
                colName.ToLower() == Config.PrimaryField.ToLower() ||
                Config.NoEditFields.ToLower().Contains(colName.ToLower()))
                return;
            ListView.SelectedListViewItemCollection selectedItems = lv.SelectedItems;
            int a = 1;
            string v = "";
            // Only the first selected record decides the start number and the prefix; the rest are
            // overwritten in sequence.
            if (selectedItems.Count > 0)
            {
                MediaResCommon.Model.Resource rr = selectedItems[0].Tag as MediaResCommon.Model.Resource;
                string s = rr.GetValue(colName, true)?.ToString();
                Regex reg = new Regex(@"\d+$");
                // The trailing digit run sets the start. When there is none, Match yields an empty
                // string, the parse fails and numbering starts at 1. For example "ch12" starts at
                // 12, while "abc" starts at 1.
                if (!int.TryParse(reg.Match(s).Value, out a))
                {
                    a = 1;
                }
                v = "";
                // The prefix is everything before the last place the start number appears in the
                // value, so "v2-2" numbers as "v2-2", "v2-3", and so on.
                if (s.Contains(a.ToString()))
                {
                    v = s.Substring(0, s.LastIndexOf(a.ToString()));
                }
            }
            // A prefix that is only a hyphen is dropped, so a first value of "-5" numbers as "5",
            // "6" and so on.
            if (v == "-") v = "";
            for (int i = 0; i < selectedItems.Count; i++)
            {
                MediaResCommon.Model.Resource res = (selectedItems[i].Tag as MediaResCommon.Model.Resource);
                // The first selected record is written too, with the start number itself, so
                // "ch12" stays "ch12" and the next rows become "ch13", "ch14" and so on.
                res.SetValue(colName, $"{v}{a++}", "自动编号", colName);
                res.SetStatusUpdate(Config.StatusField);
                if (menuEditEvent != null) menuEditEvent(this, new SaveEventArgs(res));
            }
        }
        /// <summary>
        /// 智能编号
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        public void AI_No_Click(object sender, EventArgs e)
        {
            ToolStripMenuItem tsmi = (ToolStripMenuItem)sender;
            ToolStripDropDownMenu tsddm = (ToolStripDropDownMenu)tsmi.Owner;
            ToolStripMenuItem fatherMenu = (ToolStripMenuItem)tsddm.OwnerItem;

            ListView lv = fatherMenu.Tag as ListView;
            int colIndex = (int)lv.Tag;
            string colName = lv.Columns[colIndex].Text;
            if (colName.ToLower() == Config.RecordIdField.ToLower() ||
                colName.ToLower() == Config.PrimaryField.ToLower() ||
                Config.NoEditFields.ToLower().Contains(colName.ToLower()))
                return;
            ListView.SelectedListViewItemCollection selectedItems = lv.SelectedItems;
            foreach (ListViewItem item in selectedItems)
            {
                MediaResCommon.Model.Resource res = (item.Tag as MediaResCommon.Model.Resource);
                string title = res.GetValue("title", true)?.ToString();
                // These three patterns look for a run of digits, periods, hyphens and underscores
                // that leads the title and is followed by a space, sits between spaces, or ends
                // the title after a space. They are tried in that order and the first that matches
                // wins.
                Regex reg1 = new Regex(@"^[\d\.\-_]+\x20");
                Regex reg2 = new Regex(@"\x20[\d\.\-_]+\x20");
                Regex reg3 = new Regex(@"\x20[\d\.\-_]+$");
                string val = "";
                if (reg1.IsMatch(title))
                {
                    val = reg1.Match(title).Value;
                }
                else if (reg2.IsMatch(title))
                {
                    val = reg2.Match(title).Value;
                }
                else if (reg3.IsMatch(title))
                {
                    val = reg3.Match(title).Value;
                }
                // Titles with no such run are skipped and the target column is left unchanged.
                if (val != "")
                {
                    // Splitting on the separators leaves pieces that int.TryParse may accept with
                    // surrounding spaces. Empty or non-numeric pieces are dropped instead of
                    // failing the record.
                    string[] arr = val.Split(new char[] { '.', '-', '_' });
                    List<int> ns = new List<int>();
                    arr.ForEach(z =>
                    {
                        int ii = 0;
                        if (int.TryParse(z, out ii))
                        {
                            ns.Add(ii);
                        }
                    });
                    int n = 0;
                    for (int i = 0; i < ns.Count; i++)
                    {
                        // The parts are packed as base-100 digits, most significant first. For
                        // example "1.2.3 Intro" gives [1, 2, 3], then 10000 + 200 + 3 = 10203, and
                        // "2-15" gives 215. A part of 100 or more runs into the next position.
                        n += (int)(Math.Pow(10, (ns.Count - i - 1) * 2) * ns[i]);
                    }
                    // The result is written as an int, not a string, into whatever column was
                    // clicked.
                    res.SetValue(colName, n, "智能编号", colName);
                    res.SetStatusUpdate(Config.StatusField);
                    if (menuEditEvent != null) menuEditEvent(this, new SaveEventArgs(res));
                }
            }
        }
        /// <summary>
        /// 编号加100
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        public void NoPlus100_Click(object sender, EventArgs e)
        {
            ToolStripMenuItem tsmi = (ToolStripMenuItem)sender;
            ToolStripDropDownMenu tsddm = (ToolStripDropDownMenu)tsmi.Owner;
            ToolStripMenuItem fatherMenu = (ToolStripMenuItem)tsddm.OwnerItem;

            ListView lv = fatherMenu.Tag as ListView;
            int colIndex = (int)lv.Tag;
            string colName = lv.Columns[colIndex].Text;
            if (colName.ToLower() == Config.RecordIdField.ToLower() ||
                colName.ToLower() == Config.PrimaryField.ToLower() ||
                Config.NoEditFields.ToLower().Contains(colName.ToLower()))
                return;
            ListView.SelectedListViewItemCollection selectedItems = lv.SelectedItems;
            foreach (ListViewItem item in selectedItems)
            {
                MediaResCommon.Model.Resource res = (item.Tag as MediaResCommon.Model.Resource);
                try
                {
                    // A value that is missing or not an integer makes Parse throw. The empty catch
                    // then skips that record silently, with no edit and no event.
                    int no = int.Parse(res.GetValue(colName, true)?.ToString());
                    no += 100;
                    res.SetValue(colName, no, "编号加100", colName);
                    res.SetStatusUpdate(Config.StatusField);
                    if (menuEditEvent != null) menuEditEvent(this, new SaveEventArgs(res));
                }
                catch { }
            }
        }
        /// <summary>
        /// 编号加10
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        public void NoPlus10_Click(object sender, EventArgs e)
        {
            ToolStripMenuItem tsmi = (ToolStripMenuItem)sender;
            ToolStripDropDownMenu tsddm = (ToolStripDropDownMenu)tsmi.Owner;
            ToolStripMenuItem fatherMenu = (ToolStripMenuItem)tsddm.OwnerItem;

            ListView lv = fatherMenu.Tag as ListView;
            int colIndex = (int)lv.Tag;
            string colName = lv.Columns[colIndex].Text;
            if (colName.ToLower() == Config.RecordIdField.ToLower() ||
                colName.ToLower() == Config.PrimaryField.ToLower() ||
                Config.NoEditFields.ToLower().Contains(colName.ToLower()))
                return;
            ListView.SelectedListViewItemCollection selectedItems = lv.SelectedItems;
            foreach (ListViewItem item in selectedItems)
            {
                MediaResCommon.Model.Resource res = (item.Tag as MediaResCommon.Model.Resource);
                try
                {
                    int no = int.Parse(res.GetValue(colName, true)?.ToString());
                    no += 10;
                    res.SetValue(colName, no, "编号加10", colName);
                    res.SetStatusUpdate(Config.StatusField);
                    if (menuEditEvent != null) menuEditEvent(this, new SaveEventArgs(res));
                }
                catch { }
            }
        }
        /// <summary>
        /// 编号减100
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        public void NoMinus100_Click(object sender, EventArgs e)
        {
            ToolStripMenuItem tsmi = (ToolStripMenuItem)sender;
            ToolStripDropDownMenu tsddm = (ToolStripDropDownMenu)tsmi.Owner;
            ToolStripMenuItem fatherMenu = (ToolStripMenuItem)tsddm.OwnerItem;

            ListView lv = fatherMenu.Tag as ListView;
            int colIndex = (int)lv.Tag;
            string colName = lv.Columns[colIndex].Text;
            if (colName.ToLower() == Config.RecordIdField.ToLower() ||
                colName.ToLower() == Config.PrimaryField.ToLower() ||
                Config.NoEditFields.ToLower().Contains(colName.ToLower()))
                return;
            ListView.SelectedListViewItemCollection selectedItems = lv.SelectedItems;
            foreach (ListViewItem item in selectedItems)
            {
                MediaResCommon.Model.Resource res = (item.Tag as MediaResCommon.Model.Resource);
                try
                {
                    int no = int.Parse(res.GetValue(colName, true)?.ToString());
                    // Values of 100 or less stay as they are but are still written, flagged and
                    // announced. For example 150 becomes 50, while 100 and 80 are unchanged.
                    if (no > 100)
                    {
                        no -= 100;
                    }

                    res.SetValue(colName, no, "编号减100", colName);
                    res.SetStatusUpdate(Config.StatusField);
                    if (menuEditEvent != null) menuEditEvent(this, new SaveEventArgs(res));
                }
                catch { }
            }
        }
        /// <summary>
        /// 编号减10
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        public void NoMinus10_Click(object sender, EventArgs e)
        {
            ToolStripMenuItem tsmi = (ToolStripMenuItem)sender;
            ToolStripDropDownMenu tsddm = (ToolStripDropDownMenu)tsmi.Owner;
            ToolStripMenuItem fatherMenu = (ToolStripMenuItem)tsddm.OwnerItem;

            ListView lv = fatherMenu.Tag as ListView;
            int colIndex = (int)lv.Tag;
            string colName = lv.Columns[colIndex].Text;
            if (colName.ToLower() == Config.RecordIdField.ToLower() ||
                colName.ToLower() == Config.PrimaryField.ToLower() ||
                Config.NoEditFields.ToLower().Contains(colName.ToLower()))
                return;
            ListView.SelectedListViewItemCollection selectedItems = lv.SelectedItems;
            foreach (ListViewItem item in selectedItems)
            {
                MediaResCommon.Model.Resource res = (item.Tag as MediaResCommon.Model.Resource);
                try
                {
                    int no = int.Parse(res.GetValue(colName, true)?.ToString());
                    // Same rule at 10: 25 becomes 15, while 10 and 7 are written back unchanged
                    // and still raise the event.
                    if (no > 10)
                    {
                        no -= 10;
                    }
                    res.SetValue(colName, no, "编号减10", colName);
                    res.SetStatusUpdate(Config.StatusField);
                    if (menuEditEvent != null) menuEditEvent(this, new SaveEventArgs(res));
                }
                catch { }
            }
        }
        /// <summary>
        /// 下载网页
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        public void DownLoadPage_Click(object sender, EventArgs e)
        {
            ToolStripMenuItem tsmi = (ToolStripMenuItem)sender;
            ListView lv = tsmi.Tag as ListView;
            StringBuilder sb = new StringBuilder();
            int n = 0;
            // This pass covers every row in the list, not only the selected ones.
            for (int i = 0; i < lv.Items.Count; i++)
            {
                MediaResCommon.Model.Resource res = lv.Items[i].Tag as MediaResCommon.Model.Resource;
                string filename = res.GetValue("filename", true)?.ToString();
                string source = res.GetValue("source", true)?.ToString();
                // haspublished is read as a bool. Only unpublished rows that have both a source
                // and a filename get a link, with the source as href and the filename as link
                // text.
                bool send = (bool)res.GetValue("haspublished", false);
                if (!send && source.IsNotEmpty() && filename.IsNotEmpty())
                {
                    // Both values are HTML-encoded so characters such as ampersands or quotes in a
                    // URL or name do not break the markup.
                    sb.Append(string.Format("<div><a href=\"{0}\">{1}</a></div>\r\n", System.Net.WebUtility.HtmlEncode(source), System.Net.WebUtility.HtmlEncode(filename)));
                    n++;
                }
            }
            if (n == 0)
            {
                MessageBox.Show("没有能下载的记录行(有filename, source字段内容, haspublished=false)");
            }
            else
            {
                // temp.html in the application folder is overwritten on each run and then opened
                // with the system's default handler for .html files, so the links can be fetched
                // from the browser.
                string fn = Application.StartupPath + "\\temp.html";
                StreamWriter sw = new StreamWriter(fn, false);
                sw.Write(sb.ToString());
                sw.Flush();
                sw.Close();
                Process.Start(fn);
            }
        }
        /// <summary>
        /// 重命名本地文件
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        public void MiRenameLocalFile_Click(object sender, EventArgs e)
        {
            // Copying needs a work folder, so without one the user is told and nothing else
            // happens.
            if (Runtime.WorkPath.IsEmpty())
            {
                MessageBox.Show("请先设置工作目录");
                Log.Write("没有工作目录, 无法做重命名工作");
                return;
            }
            ToolStripMenuItem tsmi = (ToolStripMenuItem)sender;
            ListView lv = tsmi.Tag as ListView;
            // Every row is visited, selected or not. Each outcome is logged per record and no
            // record is edited or announced.
            for (int i = 0; i < lv.Items.Count; i++)
            {
                MediaResCommon.Model.Resource res = lv.Items[i].Tag as MediaResCommon.Model.Resource;
                string abPath = res.GetValue("source", true).ToString();
                // Sources that begin with "http", compared case-insensitively, are skipped without
                // a log entry; only local paths are handled.
                if (abPath.ToLower().StartsWith("http")) continue;
                if (System.IO.File.Exists(abPath))
                {
                    string fn = res.GetValue("filename", true).ToString();
                    if (fn.IsNotEmpty())
                    {
                        var sep = System.IO.Path.DirectorySeparatorChar;
                        // The target is the work path, then Config.Name, then Runtime.ParentId,
                        // then the record's filename. Trailing separators are trimmed first so the
                        // joined path never doubles one.
                        string fp = $"{Runtime.WorkPath.TrimEnd(sep)}{sep}{Config.Name}{sep}{Runtime.ParentId}{sep}{fn}";
                        // An existing target is never overwritten; the case is logged instead. The
                        // source file stays in place because it is copied, not moved.
                        if (!System.IO.File.Exists(fp))
                        {
                            try
                            {
                                // Missing folders along the target path are created before the
                                // copy. Any failure in either step is logged and the loop goes on
                                // with the next row.
                                Guodao.IO.File.CreateFileDirectory(fp);
                                System.IO.File.Copy(abPath, fp);
                            }
                            catch (Exception ex)
                            {
                                Log.Write($"重命名失败:{ex.Message}");
                            }
                        }
                        else
                        {
                            Log.Write($"目标文件已存在({fp}),不能重命名");
                        }
                    }
                    else
                    {
                        Log.Write("没有文件名, 不能做重命名工作");
                    }
                }
                else
                {
                    Log.Write($"文件不存在({abPath})");
                }
            }
        }
        /// <summary>
        /// mi更名视频字幕
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        public void MiMp4_Srt_Name_Click(object sender, EventArgs e)
        {

            List<Model.ThreeName> l = new List<Model.ThreeName>();
            ToolStripMenuItem tsmi = (ToolStripMenuItem)sender;
            ListView lv = tsmi.Tag as ListView;
            List<Model.Resource> rList = new List<Model.Resource>();
            foreach (ListViewItem item in lv.SelectedItems)
            {
                MediaResCommon.Model.Resource res = item.Tag as MediaResCommon.Model.Resource;
                // An empty subtitle field counts as 0. A non-empty value, and the id, must parse
                // as integers or the whole handler throws before any change is made.
                string subtitle = res.GetValue(Model.NameStandard.subtitleStr, true).ToString();
                var t = new Model.ThreeName()
                {
                    doctype = res.GetValue(Model.NameStandard.doctypeStr, true).ToString(),
                    filename = res.GetValue(Model.NameStandard.filenameStr, true).ToString(),
                    id = int.Parse(res.GetValue(Model.NameStandard.idStr, true).ToString()),
                    paratitle = res.GetValue(Model.NameStandard.paratitleStr, true).ToString(),
                    sectitle = res.GetValue(Model.NameStandard.sectitleStr, true).ToString(),
                    title = res.GetValue(Model.NameStandard.titleStr, true).ToString(),
                    rowIndex = item.Index,
                    subtitle = Convert.ToInt32(string.IsNullOrEmpty(subtitle) ? "0" : subtitle)
                };
                if (t != null)
                {
                    // rList keeps the records in step with l, so proposed changes can later be
                    // matched back to their records by id.
                    rList.Add((Model.Resource)res);
                    l.Add(t);
                }

            }
            var n = new Model.NameStandard(l);
            // NameStandard reports row ids through this callback, and SetBackColor highlights
            // those rows in the list.
            n.idColorCallback = (x) =>
            {
                SetBackColor(x, lv);
            };
            string message = string.Empty;
            List<Model.ThreeName> altering = n.GetAltering(out message);
            // Any non-blank message is shown and stops the run with no changes applied. Renames
            // are only written when GetAltering returns no message.
            if (!string.IsNullOrEmpty(message.Trim())) MessageBox.Show(message); else
            {
                if (altering != null && altering.Count > 0)
                {
                    altering.ForEach(x =>
                    {
                        // Each proposed change is matched to its record by id; entries with no
                        // matching record are ignored.
                        Model.Resource rr = rList.FirstOrDefault(y => y.id == x.id);
                        if (rr != null)
                        {
                            // An entry whose subtitle is 1 updates only the subtitle field; every
                            // other entry updates only the filename.
                            if (x.subtitle != 1)
                            {
                                rr.SetValue(Model.NameStandard.filenameStr, x.filename, "修改字段", Model.NameStandard.filenameStr);
                            }
                            else
                            {
                                rr.SetValue(Model.NameStandard.subtitleStr, x.subtitle, "修改字段", Model.NameStandard.subtitleStr);
                            }
                            rr.SetStatusUpdate(Config.StatusField);
                            if (menuEditEvent != null) menuEditEvent(this, new SaveEventArgs(rr));
                        }
                    });
                }

            }
        }
        /// <summary>
        /// Highlights the rows whose id cell text is in x, or clears all highlighting when x is
        /// null. Rows are matched by text in the column whose header equals the id field name; with
        /// no such column the method does nothing.
        /// </summary>
        private void SetBackColor(List<string> x, ListView lv)
        {
            int idColIndex = -1;
            foreach (ColumnHeader i in lv.Columns)
            {
                if (i.Text == Model.NameStandard.idStr) idColIndex = i.Index;
            }
            if (idColIndex > -1)
            {
                // BeginUpdate and EndUpdate wrap the loop so the list repaints once rather than
                // once per row.
                lv.BeginUpdate();
                var backColor = lv.BackColor;
                foreach (ListViewItem item in lv.Items)
                {
                    if (x == null)
                    {
                        // On a null list each row only gets its background back and keeps its
                        // selection, because the continue skips the deselect below.
                        item.BackColor = backColor;
                        continue;
                    }
                    string sid = item.SubItems[idColIndex].Text;
                    if (x.Contains(sid))
                        item.BackColor = System.Drawing.Color.LightPink;
                    else
                        item.BackColor = backColor;
                    // Every row is deselected when a list is given, so the pink highlight is not
                    // covered by the selection colour.
                    item.Selected = false;
                }
                lv.EndUpdate();
            }
        }

        /// <summary>
        /// Signature for menuEditEvent; the args carry the record that was just changed.
        /// </summary>
        public delegate void MenuEditEventHandle(object sender, SaveEventArgs e);
        /// <summary>
        /// Signature for messageEvent, which carries a status text.
        /// </summary>
        public delegate void MessageEventHandle(object sender, MediaResCommon.Events.StatusMessageEventArgs e);
    }
}
