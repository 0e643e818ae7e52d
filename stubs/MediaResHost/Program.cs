// Stand-in for the maker's desktop host program, which is not rebuilt: it loads one catcher
// plug-in and does the host's part (list, right-click menu, edits written back, adding a link).
//   mono MediaResHost.exe <plug-in dll> <parent id> [workspace]
using System;
using System.Drawing;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Windows.Forms;
using Guodao;
using MediaResCommon;
using MediaResCommon.Model;

namespace MediaResHost
{
    static class Program
    {
        [STAThread]
        static int Main(string[] args)
        {
            if (args.Length < 2)
            {
                Console.Error.WriteLine("usage: MediaResHost.exe <plug-in dll> <parent id> [workspace]");
                return 2;
            }
            Type type = Assembly.LoadFrom(Path.GetFullPath(args[0])).GetExportedTypes()
                .First(t => t.IsClass && !t.IsAbstract && typeof(ICatcher).IsAssignableFrom(t));
            var catcher = (ICatcher)Activator.CreateInstance(type);
            catcher.SetUser(new GDUser { userId = Environment.UserName });
            catcher.SetWorkSpace(args.Length > 2 ? args[2] : Environment.CurrentDirectory);
            catcher.SetParentIdValue(args[1]);
            Application.EnableVisualStyles();
            // As on .NET Framework, an exception from a menu item or other UI event is shown and the
            // program goes on; under Mono an unhandled one would end it.
            Application.SetUnhandledExceptionMode(UnhandledExceptionMode.CatchException);
            Application.ThreadException += (s, e) => MessageBox.Show(e.Exception.Message, e.Exception.GetType().Name);
            Application.Run(new HostForm(catcher, args[1]));
            return 0;
        }
    }

    class HostForm : Form
    {
        readonly ICatcher catcher;
        readonly string parentId;
        readonly ListView lv = new ListView { Dock = DockStyle.Fill, View = View.Details, FullRowSelect = true, MultiSelect = true };
        readonly ContextMenuStrip menu = new ContextMenuStrip();
        readonly ToolStripStatusLabel status = new ToolStripStatusLabel { Spring = true, TextAlign = ContentAlignment.MiddleLeft };
        readonly ToolStripStatusLabel count = new ToolStripStatusLabel();
        readonly TextBox tbSource = new TextBox { Width = 420 };
        readonly TextBox tbTitle = new TextBox { Width = 240 };

        public HostForm(ICatcher catcher, string parentId)
        {
            this.catcher = catcher;
            this.parentId = parentId;
            Text = $"{catcher.GetNameCn()} - {catcher.GetParentName()} {parentId}";
            Size = new Size(1200, 700);

            catcher.GetShowFields().ForEach(c => lv.Columns.Add(c, 100));
            foreach (ToolStripMenuItem item in catcher.GetCustomContextMenu())
            {
                item.Tag = lv;
                menu.Items.Add(item);
            }
            var delete = new ToolStripMenuItem("删除");
            delete.Click += (s, e) => DeleteSelected();
            menu.Items.Add(delete);
            lv.MouseUp += (s, e) =>
            {
                if (e.Button != MouseButtons.Right) return;
                var hit = lv.HitTest(e.Location);
                lv.Tag = hit.Item != null && hit.SubItem != null ? hit.Item.SubItems.IndexOf(hit.SubItem) : 0;
                menu.Show(lv, e.Location);
            };
            catcher.StatusMessage += (s, e) => OnUiThread(() => status.Text = e.message);
            catcher.Edit += (s, e) => OnUiThread(() => Edited(e.res));

            var add = new Button { Text = "添加", AutoSize = true };
            add.Click += (s, e) => AddRecord();
            var addLine = new FlowLayoutPanel { Dock = DockStyle.Top, AutoSize = true };
            addLine.Controls.AddRange(new Control[] { new Label { Text = "链接", AutoSize = true }, tbSource,
                new Label { Text = "标题", AutoSize = true }, tbTitle, add });
            var statusStrip = new StatusStrip();
            statusStrip.Items.AddRange(new ToolStripItem[] { status, count });
            Controls.Add(lv);
            Controls.Add(addLine);
            Controls.Add(statusStrip);
            Load += (s, e) => Reload();
        }

        void OnUiThread(Action action)
        {
            if (InvokeRequired) BeginInvoke(action); else action();
        }

        void Reload()
        {
            lv.BeginUpdate();
            lv.Items.Clear();
            foreach (var res in catcher.GetAllResource().DataList)
            {
                var item = new ListViewItem { Tag = res };
                Fill(item);
                lv.Items.Add(item);
            }
            lv.EndUpdate();
            count.Text = $"{lv.Items.Count} 条";
        }

        void Fill(ListViewItem item)
        {
            var res = (Resource)item.Tag;
            string[] cells = lv.Columns.Cast<ColumnHeader>().Select(c => res.GetValue(c.Text, true).ToString()).ToArray();
            item.SubItems.Clear();
            item.Text = cells[0];
            foreach (string cell in cells.Skip(1)) item.SubItems.Add(cell);
        }

        void Edited(Resource res)
        {
            string result = catcher.Update(res);
            var item = lv.Items.Cast<ListViewItem>().FirstOrDefault(i => i.Tag == res);
            if (item != null) Fill(item);
            status.Text = result == "" ? $"已保存: {res.GetValue(catcher.GetTitleFieldName(), true)}" : result;
        }

        void DeleteSelected()
        {
            foreach (ListViewItem item in lv.SelectedItems.Cast<ListViewItem>().ToList())
            {
                string result = catcher.Delete((Resource)item.Tag);
                if (result != "")
                {
                    status.Text = result;
                    return;
                }
                lv.Items.Remove(item);
            }
            count.Text = $"{lv.Items.Count} 条";
        }

        void AddRecord()
        {
            string link = tbSource.Text.Trim();
            string md5 = link.md5();
            Resource res = catcher.NewRecord();
            res.CreatePrimaryKey();
            res.SetValue(catcher.GetParentIdName(), parentId);
            res.SetValue(catcher.GetSourceFieldName(), link);
            res.SetValue(catcher.GetTitleFieldName(), tbTitle.Text.Trim());
            res.SetValue(catcher.GetValidDuplicateFieldName(), md5);
            if (catcher.ValidDuplicate(md5))
            {
                status.Text = $"已存在: {link}";
                return;
            }
            string result = catcher.Save(res);
            Reload();
            status.Text = result == "" ? $"已添加: {link}" : result;
        }
    }
}
