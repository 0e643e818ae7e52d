/*
 * Drives the course plug-in's right-click menu through a real ListView on a shown form and checks
 * the result by reading each row back from the database. The constructor wires the events and
 * columns, so every menu action that raises Edit is written with Update and every status text
 * lands in messages. A test first stores rows with the CourseBase helpers and lists them with
 * Load, then calls Click with the column the click should act on and the menu path. An item that
 * opens a modal dialog needs Answer to be called before Click, because the click does not return
 * until the dialog closes.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Threading;
using System.Windows.Forms;
using Xunit;
using Res = NorvoLix.Model.Resource;

/// <summary>
/// The course plug-in's right-click menu, wired as the host wires it: each top-level item's Tag is
/// the ListView, the ListView's Tag the clicked column, each row's Tag its record, and every Edit
/// written back with Update.
/// </summary>
public class ContextMenuTests : CourseBase, IDisposable
{
    /// <summary>
    /// The ListView sits on a form that is shown, so it has a window handle while items are
    /// selected, coloured and clicked.
    /// </summary>
    readonly Form form = new Form();
    readonly ListView lv = new ListView { View = View.Details, MultiSelect = true, FullRowSelect = true };
    /// <summary>
    /// The catcher's top-level items, fetched once; Click finds the first step of a path among them
    /// by Text.
    /// </summary>
    readonly List<ToolStripMenuItem> menu;
    /// <summary>
    /// Every StatusMessage text in the order raised; the main-resource test reads the last one.
    /// </summary>
    readonly List<string> messages = new List<string>();

    public ContextMenuTests()
    {
        // Stored reads the database, so a change a menu item makes to a record is seen by the
        // assertions only once this handler has written it.
        catcher.Edit += (s, e) => catcher.Update(e.res);
        catcher.StatusMessage += (s, e) => messages.Add(e.message);
        // Columns follow GetShowFields order, so a field's index in that list is also its column
        // index, which Click puts in lv.Tag.
        catcher.GetShowFields().ForEach(c => lv.Columns.Add(c));
        form.Controls.Add(lv);
        form.Show();
        menu = catcher.GetCustomContextMenu();
        menu.ForEach(m => m.Tag = lv);
    }

    public void Dispose()
    {
        form.Dispose();
        catcher.SetWorkSpace("");
    }

    /// <summary>
    /// Lists the course's rows as the host does, all selected. The records passed in are those just
    /// added, named only so that a test reads in order; the list comes from GetAllResource.
    /// </summary>
    List<Res> Load(params Res[] added)
    {
        lv.Items.Clear();
        foreach (var res in catcher.GetAllResource().DataList)
        {
            string[] cells = catcher.GetShowFields().Select(c => res.GetValue(c, true).ToString()).ToArray();
            // Every listed row is selected, so items that act on the selection act on all of them
            // unless a test deselects one.
            lv.Items.Add(new ListViewItem(cells) { Tag = res, Selected = true });
        }
        // Tests index the result in the order they added rows, so they rely on GetAllResource
        // listing a course's rows in that order.
        return lv.Items.Cast<ListViewItem>().Select(i => (Res)i.Tag).ToList();
    }

    void Click(string column, params string[] path)
    {
        // For example, "title" gives 4 and "orderno" gives 8 in the field list CourseTests checks;
        // a name not in the list gives -1.
        lv.Tag = catcher.GetShowFields().IndexOf(column);
        // First throws when no item has the caption, which fails the test.
        ToolStripMenuItem item = menu.First(m => m.Text == path[0]);
        foreach (string text in path.Skip(1))
            item = item.DropDownItems.Cast<ToolStripMenuItem>().First(m => m.Text == text);
        // PerformClick runs the handler synchronously, so a modal dialog the item opens keeps this
        // call waiting until a timer from Answer closes or saves it.
        item.PerformClick();
    }

    /// <summary>Answers the next modal dialog from a timer, as a user would.</summary>
    static void Answer(Action<Form> answer)
    {
        // A Windows Forms timer ticks on the UI thread, and the modal dialog's own message loop
        // keeps delivering ticks while PerformClick waits.
        var timer = new System.Windows.Forms.Timer { Interval = 100 };
        timer.Tick += (s, e) =>
        {
            // Until the dialog opens no form is modal, because the test form is shown modeless;
            // the tick then returns and polls again 100 ms later.
            Form dialog = Application.OpenForms.Cast<Form>().LastOrDefault(f => f.Modal);
            if (dialog == null) return;
            // The timer stops before answering, so one Answer handles a single dialog and each
            // click that opens a dialog needs its own.
            timer.Stop();
            answer(dialog);
        };
        timer.Start();
    }

    static T Control<T>(Form form, string name) where T : Control
    {
        // Find with true also searches nested containers; indexing [0] throws when no control has
        // that name.
        return (T)form.Controls.Find(name, true)[0];
    }

    static object Stored(Res res, string column)
    {
        // Reads the stored row, not the in-memory record, so it shows only what Save or Update
        // wrote; a null column comes back as DBNull.Value.
        return Row(res.gui)[column];
    }

    [Fact]
    public void CleanCharItemsCleanTheClickedColumn()
    {
        Add("http://x/a", "标题，一；《二》。;, \t");
        foreach (string name in new[] { "a.tar.gz", "nodot" })
        {
            var res = NewRecord("http://x/" + name);
            res.filename = name;
            catcher.Save(res);
        }
        var rows = Load();

        // Stripping trailing symbols turns "标题，一；《二》。;, \t" into "标题，一；《二》。": the ASCII ";, " and
        // the tab go, the full-width "。" stays.
        Click("title", "清理字符", "去结尾符号");
        Assert.Equal("标题，一；《二》。", Stored(rows[0], "title"));
        Load();
        Click("title", "清理字符", "中文变英文");
        // Full-width punctuation maps to ASCII: "，" to ",", "；" to ";", "《》" to "<>", "。" to ".";
        // the second row's plain "t" is unchanged.
        Assert.Equal("标题,一;<二>.", Stored(rows[0], "title"));
        Assert.Equal("t", Stored(rows[1], "title"));
        rows = Load();
        Click("filename", "清理字符", "去掉文件扩展名");
        // Only the last extension is removed: "a.tar.gz" becomes "a.tar", and "nodot", with no
        // dot, stays as it is.
        Assert.Equal("a.tar", Stored(rows[1], "filename"));
        Assert.Equal("nodot", Stored(rows[2], "filename"));
        // The test takes the null edit_time on the unchanged record as proof that no write-back
        // happened for it.
        Assert.Null(rows[2].edit_time);
    }

    [Fact]
    public void TitleItemsMoveTheTitleBetweenLevels()
    {
        var res = Load(Add("http://x/a", "T"))[0];
        // The steps cycle through all six captions and end back at title, so each one starts from
        // the level the previous step left.
        var steps = new[] { ("一级降二级", "sectitle"), ("二级降三级", "paratitle"), ("三级升一级", "title"),
            ("一级降三级", "paratitle"), ("三级升二级", "sectitle"), ("二级升一级", "title") };
        foreach (var (caption, level) in steps)
        {
            Click("title", "标题转换", caption);
            var columns = new[] { "title", "sectitle", "paratitle" };
            // Exactly one of the three columns holds "T"; the as-string with ?? "" lets a DBNull
            // column count as empty.
            Assert.Equal(columns.Select(c => c == level ? "T" : ""), columns.Select(c => Stored(res, c) as string ?? ""));
        }
    }

    [Fact]
    public void DocTypeItemsSetTheCodeOfEachGroup()
    {
        var res = Load(Add("http://x/a"))[0];
        // Each path has three levels (group, caption, code), and the code expected in doctype is
        // the text before the caption's first space.
        foreach (var (group, caption, code) in new[] { ("课程信息类", "CV 教师简历", "CV"), ("课节内容常用类", "VI 教学视频(长)", "VI"), ("课节内容不常用类", "SU 字幕", "SU") })
        {
            Click("title", "修改文献类型", group, caption);
            Assert.Equal(code, Stored(res, "doctype"));
        }
    }

    [Fact]
    public void GenerateFileNameNamesEachSelectedRowOrDoesNothingWhenCancelled()
    {
        var rows = Load(Add("http://x/a"), Add("http://x/b"));

        // Closing the dialog without pressing btnsave counts as a cancel, so the filename column
        // stays null.
        Answer(f => f.Close());
        Click("title", "生成文件名");
        Assert.Equal(DBNull.Value, Stored(rows[0], "filename"));

        Answer(f => { Control<RadioButton>(f, "rbdoc").Checked = true; Control<Button>(f, "btnsave").PerformClick(); });
        Click("title", "生成文件名");
        string first = (string)Stored(rows[0], "filename"), second = (string)Stored(rows[1], "filename");
        // Twelve digits, at least one more digit, two hex characters, the row's sequence number 1
        // and ".doc".
        Assert.Matches(@"^\d{12}\d+[0-9a-f]{2}1\.doc$", first);
        // Dropping the last five characters "1.doc" from the first name and appending "2.doc" must
        // give the second name, so the two differ only in the sequence number.
        Assert.Equal(first.Substring(0, first.Length - 5) + "2.doc", second);
    }

    [Fact]
    public void GenerateFileTypeUsesTheLinkOrAsksTheWeb()
    {
        // Listening on port 0 lets the system pick a free loopback port; the listener is stopped
        // so HttpListener can bind that port.
        var listener = new TcpListener(IPAddress.Loopback, 0);
        listener.Start();
        int port = ((IPEndPoint)listener.LocalEndpoint).Port;
        listener.Stop();
        var http = new HttpListener();
        http.Prefixes.Add($"http://127.0.0.1:{port}/");
        http.Start();
        // Every request gets an empty reply whose Content-Type is application/pdf for /paper and
        // text/html otherwise; after http.Close in the finally block GetContext throws, and the
        // empty catch lets the background thread end.
        new Thread(() =>
        {
            try
            {
                while (true)
                {
                    var context = http.GetContext();
                    context.Response.ContentType = context.Request.Url.AbsolutePath == "/paper" ? "application/pdf" : "text/html";
                    context.Response.Close();
                }
            }
            catch (Exception) { }
        }) { IsBackground = true }.Start();
        try
        {
            // The four rows: an upper-case extension with a query string, a record that already
            // has a filename, and two links without an extension that can only be typed by asking
            // the server.
            Add("http://x/a.PDF?x=1");
            var named = NewRecord("http://x/b.mp4");
            named.filename = "old.txt";
            catcher.Save(named);
            Add($"http://127.0.0.1:{port}/paper");
            Add($"http://127.0.0.1:{port}/page");
            var rows = Load();

            Click("title", "生成文件类型");

            Assert.Equal("文档", Stored(rows[0], "filetype"));
            // ".PDF?x=1" yields a lower-case ".pdf", with the query dropped, after at least
            // fourteen digits and the sequence number 1.
            Assert.Matches(@"^\d{14,}1\.pdf$", (string)Stored(rows[0], "filename"));
            Assert.Equal("视频", Stored(rows[1], "filetype"));
            // An existing filename keeps its stem and only its extension changes: "old.txt"
            // becomes "old.mp4".
            Assert.Equal("old.mp4", Stored(rows[1], "filename"));
            // Polls at most 100 times at 100 ms, about ten seconds, while the last row's in-memory
            // _status is still "测", so the server lookups have time to finish.
            for (int i = 0; i < 100 && rows[3]._status == "测"; i++) Thread.Sleep(100);
            Assert.Equal("文档", Stored(rows[2], "filetype"));
            // The server-typed row gets sequence 2: only generated names are counted, so the row
            // that kept "old" takes no number.
            Assert.EndsWith("2.pdf", (string)Stored(rows[2], "filename"));
            // A text/html answer marks the row "无" and leaves filetype null.
            Assert.Equal("无", rows[3]._status);
            Assert.Equal(DBNull.Value, Stored(rows[3], "filetype"));
        }
        finally
        {
            http.Close();
        }
    }

    [Fact]
    public void AutoNumberItemsRenumberTheClickedColumn()
    {
        // The titles feed the title-based numbering; "plain" has no digits. The first orderno is
        // set only in memory, and the items read it from the row's Tag record.
        var rows = Load(Add("http://x/a", "1.2.3 intro"), Add("http://x/b", "x 4-5 y"), Add("http://x/c", "7 intro"), Add("http://x/d", "plain"));
        rows[0].orderno = "ep7";

        Click("orderno", "自动编号", "字段内自动编号");
        // Counting continues from the first row's value and keeps its prefix: ep7, ep8, ep9, ep10.
        Assert.Equal(new[] { "ep7", "ep8", "ep9", "ep10" }, rows.Select(r => Stored(r, "orderno")));
        Click("orderno", "自动编号", "根据title智能编号");
        // Each number found after the first is padded to two digits: "1.2.3" gives 1,02,03, that
        // is 10203, "4-5" gives 405, "7" gives 7, and "plain" keeps ep10.
        Assert.Equal(new[] { "10203", "405", "7", "ep10" }, rows.Select(r => Stored(r, "orderno")));
        // Worked for the third row: 7 to 107, 117, 17, 7; then minus 100 and minus 10 would go
        // below zero, so it stays 7, while 405 goes on to 305 and 295. The non-numeric ep10 never
        // changes.
        var steps = new[] { ("编号加100", "10303 505 107"), ("编号加10", "10313 515 117"), ("编号减100", "10213 415 17"),
            ("编号减10", "10203 405 7"), ("编号减100", "10103 305 7"), ("编号减10", "10093 295 7") };
        foreach (var (caption, expected) in steps)
        {
            Click("orderno", "自动编号", caption);
            Assert.Equal(expected + " ep10", string.Join(" ", rows.Select(r => Stored(r, "orderno"))));
        }
        Click("id", "自动编号", "编号加100");
        Click("cb_user", "自动编号", "字段内自动编号");
        // Numbering the id and cb_user columns changes neither: id stays as stored and cb_user
        // stays "tester".
        Assert.Equal(rows[0].id, Stored(rows[0], "id"));
        Assert.Equal("tester", Stored(rows[1], "cb_user"));
        rows[0].orderno = "v2-2";
        Click("orderno", "自动编号", "字段内自动编号");
        // The counter is the trailing number: "v2-2" continues as v2-3, v2-4, v2-5.
        Assert.Equal(new[] { "v2-2", "v2-3", "v2-4", "v2-5" }, rows.Select(r => Stored(r, "orderno")));
    }

    [Fact]
    public void MainResItemStoresTheCoursesMainResource()
    {
        // Gives the course its own row in the course table; the test then reads mainrestype and
        // mainrescount from it.
        CourseTests.db.Update("insert into course set rno=?r", rno);
        Load(Add("http://x/a"));

        Answer(f => { Control<TextBox>(f, "tbtype").Text = "VI"; Control<NumericUpDown>(f, "nudcount").Value = 5; Control<Button>(f, "btnsave").PerformClick(); });
        Click("title", "主干资源");

        var course = CourseTests.db.GetOne("select * from course where rno=?r", rno);
        Assert.Equal("VI", course["mainrestype"]);
        Assert.Equal(5, course["mainrescount"]);
        // The saved values are also reported as a status message in the same form GetAllResource
        // uses.
        Assert.Equal("主干资源=VI, 数量=5", messages.Last());
    }

    [Fact]
    public void DownloadPageListsTheUnpublishedRowsWithFileNames()
    {
        // The page is deleted first, so the first assertion shows that a cancelled dialog writes
        // nothing.
        string page = Path.Combine(Application.StartupPath, "temp.html");
        File.Delete(page);
        var rows = Load(Add("http://x/a?b=1&c=2"), Add("http://x/b"));

        Answer(f => f.Close());
        Click("title", "生成下载列表页面");
        Assert.False(File.Exists(page));

        rows[0].filename = "<a>.pdf";
        rows[1].filename = "b.pdf";
        rows[1].haspublished = true;
        // Record.Exception keeps anything the click throws from failing the test; only the written
        // page is checked.
        Record.Exception(() => Click("title", "生成下载列表页面"));
        // Only the unpublished row is listed, one div per row ending in CRLF, with "&" in the link
        // and "<>" in the name HTML-encoded.
        Assert.Equal("<div><a href=\"http://x/a?b=1&amp;c=2\">&lt;a&gt;.pdf</a></div>\r\n", File.ReadAllText(page));
    }

    [Fact]
    public void RenameLocalFileCopiesSourcesIntoTheWorkspace()
    {
        string work = Path.Combine(Path.GetTempPath(), Guid.NewGuid().ToString("N"));
        string source = Path.Combine(work, "in.bin"), kept = Path.Combine(work, "kept.bin");
        Directory.CreateDirectory(work);
        File.WriteAllText(source, "data");
        File.WriteAllText(kept, "new");
        var rows = Load(Add(source), Add(kept), Add(Path.Combine(work, "missing.bin")));
        // Each filename is the source's name relative to work plus ".out"; for example "in.bin"
        // becomes "in.bin.out", and the Trim removes the leading separator.
        rows.ForEach(r => r.filename = r.source.Replace(work, "").Trim('/', '\\') + ".out");
        // Files go under the workspace, in IxneRenResCatcher and then a folder named after the
        // course id.
        string target = Path.Combine(work, "IxneRenResCatcher", rno);

        Answer(f => f.Close());
        Click("title", "重命名本地文件");
        Assert.False(Directory.Exists(target));

        catcher.SetWorkSpace(work);
        Directory.CreateDirectory(target);
        File.WriteAllText(Path.Combine(target, "kept.bin.out"), "old");
        Click("title", "重命名本地文件");
        Assert.Equal("data", File.ReadAllText(Path.Combine(target, "in.bin.out")));
        // A target that already exists is not overwritten ("old" stays), and the missing source is
        // skipped, which leaves two files.
        Assert.Equal("old", File.ReadAllText(Path.Combine(target, "kept.bin.out")));
        Assert.Equal(2, Directory.GetFiles(target).Length);
    }

    [Fact]
    public void Mp4SrtItemNamesTheSubtitleOrMarksAProblemGroup()
    {
        var rows = Load(Add("http://x/1", "L1"), Add("http://x/2", "L1"), Add("http://x/3", "L2"));
        rows[0].filename = "v1.mp4";
        rows[1].filename = "sub.srt";
        rows[2].filename = "lonely.srt";

        // With the third row deselected only the L1 pair is processed: the subtitle takes the
        // video's stem and the video's subtitle column becomes 1.
        lv.Items[2].Selected = false;
        Click("title", "规整名称MP4--SRT");
        Assert.Equal("v1.srt", Stored(rows[1], "filename"));
        Assert.Equal(1, Stored(rows[0], "subtitle"));

        rows = Load();
        rows[1].filename = "x.srt";
        // The first pass skipped this row, so its filename was never stored and the fresh record
        // from Load needs it set again.
        rows[2].filename = "lonely.srt";
        Answer(f => f.Close());
        Click("title", "规整名称MP4--SRT");
        // The L2 group has a subtitle but no video, so its row is painted LightPink and the dialog
        // that reports it is closed.
        Assert.Equal(Color.LightPink, lv.Items[2].BackColor);
        Assert.NotEqual(Color.LightPink, lv.Items[0].BackColor);
        Assert.Equal("v1.srt", Stored(rows[1], "filename"));
    }
}
