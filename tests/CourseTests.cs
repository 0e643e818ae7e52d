/*
 * Sets up the course plug-in the way the host does and checks its data calls against a MySQL
 * database on the local machine. CourseBase gives each test instance its own catcher, the user
 * "tester" and a random course id, so rows from different tests do not mix. NewRecord builds a
 * record the way the host's add line does, but without an md5, since Save fills that itself. Add
 * saves the record and reads it back through GetRecord, while Row reads the stored row by gui.
 * CourseTests covers record calls, paging, connection switching, version and field lists, and
 * NameStandard's grouping of videos and subtitles.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using Guodao;
using MediaResCommon.Model;
using NorvoLix;
using NorvoLix.Model;
using Xunit;
using Res = NorvoLix.Model.Resource;

/// <summary>The course plug-in as the host creates it, each test on a course of its own.</summary>
public class CourseBase
{
    /// <summary>
    /// One static connection is shared by every test, ContextMenuTests included, which reaches it
    /// through CourseTests.db.
    /// </summary>
    public static readonly Cara.InterfaceConnection db = Cara.ConnectionFactory.Create("", "127.0.0.1", "root", "", 3306, "ixneren2014", "mysql", 10);
    protected readonly IxneRenCatcher catcher = new IxneRenCatcher();
    /// <summary>
    /// The "N" format gives 32 hex digits without hyphens, so each test instance gets a course id
    /// no other test uses.
    /// </summary>
    protected readonly string rno = Guid.NewGuid().ToString("N");

    public CourseBase()
    {
        catcher.SetUser(new GDUser { userId = "tester" });
        catcher.SetParentIdValue(rno);
    }

    protected Res NewRecord(string source, string title = "t")
    {
        var res = (Res)catcher.NewRecord();
        res.CreatePrimaryKey();
        res.SetValue(catcher.GetParentIdName(), catcher.GetParentIdValue());
        res.SetValue(catcher.GetSourceFieldName(), source);
        res.SetValue(catcher.GetTitleFieldName(), title);
        return res;
    }

    /// <summary>
    /// An empty string from Save means success, here and in the other data calls. The record is
    /// reread so that fields filled by the database, such as id and _status "库", are present.
    /// </summary>
    protected Res Add(string source, string title = "t")
    {
        var res = NewRecord(source, title);
        Assert.Equal("", catcher.Save(res));
        return (Res)catcher.GetRecord(res.gui);
    }

    protected static DataRow Row(string gui)
    {
        // Gives null when no row has that gui, which the delete and failed-save checks rely on.
        return db.GetOne("select * from resource where gui=?g", gui);
    }
}

/// <summary>The course plug-in's data calls: records, connections, version and field lists.</summary>
public class CourseTests : CourseBase
{
    [Fact]
    public void ListsTheCoursesRowsWithItsMainResourceMessage()
    {
        var messages = new List<string>();
        catcher.StatusMessage += (s, e) => messages.Add(e.message);
        Add("http://x/a.mp4");
        // The second row goes to another course, so the listing below proves that it filters by
        // the parent id.
        catcher.SetParentIdValue("other-" + rno);
        Add("http://x/b.mp4");
        catcher.SetParentIdValue(rno);

        Assert.Equal(new[] { "http://x/a.mp4" }, catcher.GetAllResource().DataList.Select(r => r.GetSource()));
        // Without a row in the course table, the listing raises no status message.
        Assert.Empty(messages);

        db.Update("insert into course set rno=?r, mainrestype=?t, mainrescount=?c", rno, "VI", 12);
        Assert.Single(catcher.GetAllResource().DataList);
        Assert.Equal(new[] { "主干资源=VI, 数量=12" }, messages);

        Add("http://x/c.mp4");
        Add("http://x/d.mp4");
        // Pages start at 0 here: with a page size of 2, the rows a, c, d split into [a, c] and
        // [d], so page 1 holds only d and there are 2 pages.
        var second = new NorvoLix.DB.mysql().GetData(rno, 1, 2);
        Assert.Equal(new[] { "http://x/d.mp4" }, second.DataList.Select(r => r.GetSource()));
        Assert.Equal(2, second.totalPage);
    }

    [Fact]
    public void GetsOneRecordByGui()
    {
        var res = Add("http://x/one.pdf");

        Assert.Equal("库", res._status);
        Assert.Equal("http://x/one.pdf", res.source);
        Assert.Null(catcher.GetRecord(Guid.NewGuid().ToString()));
    }

    [Fact]
    public void SaveFillsMd5AndCreatorAndRefusesADuplicateInTheSameCourse()
    {
        var res = NewRecord("  HTTP://x/Same.pdf ");
        Assert.Equal("", catcher.Save(res));

        var row = Row(res.gui);
        Assert.Equal("http://x/same.pdf".md5(), row["sourcemd5"]);
        Assert.Equal("tester", row["cb_user"]);
        Assert.True((DateTime.Now - (DateTime)row["cb_time"]).TotalMinutes < 1);

        Assert.Equal("错误:重复数据", catcher.Save(NewRecord("http://x/same.pdf")));
        // A refused duplicate leaves the count at one; MySQL's count(*) comes back as a long,
        // hence 1L.
        Assert.Equal(1L, db.GetScalar("select count(*) from resource where rno=?r", rno));

        catcher.SetParentIdValue("other-" + rno);
        Assert.Equal("", catcher.Save(NewRecord("http://x/same.pdf")));
    }

    [Fact]
    public void UpdateSetsTheEditorAndWritesEveryColumn()
    {
        var res = Add("http://x/edit.pdf", "old");
        res.SetValue("title", "");
        res.SetValue("doctype", "CW");

        Assert.Equal("", catcher.Update(res));
        var row = Row(res.gui);
        // An empty title is written as "", not as null.
        Assert.Equal("", row["title"]);
        Assert.Equal("CW", row["doctype"]);
        Assert.Equal("tester", row["edit_user"]);
        Assert.IsType<DateTime>(row["edit_time"]);

        var fresh = NewRecord("http://x/fresh.pdf");
        // Update on a record that was never saved inserts it and fills the creator.
        Assert.Equal("", catcher.Update(fresh));
        Assert.Equal("tester", Row(fresh.gui)["cb_user"]);
    }

    [Fact]
    public void DeleteRemovesTheRowAndIgnoresARecordWithNoId()
    {
        var res = Add("http://x/gone.pdf");

        Assert.Equal("", catcher.Delete(res));
        Assert.Null(Row(res.gui));
        // A new record with no key deletes nothing and still reports success.
        Assert.Equal("", catcher.Delete(catcher.NewRecord()));
    }

    [Fact]
    public void ValidDuplicateLooksOnlyAtTheCurrentCourse()
    {
        Add("http://x/dup.pdf");
        string md5 = "http://x/dup.pdf".md5();

        Assert.True(catcher.ValidDuplicate(md5));
        catcher.SetParentIdValue("other-" + rno);
        Assert.False(catcher.ValidDuplicate(md5));
    }

    [Fact]
    public void SwitchesBetweenTheListedConnections()
    {
        List<DataConnection> conns = catcher.GetDataConnections();
        Assert.Equal(new[] { "默认", "142代理", "147代理", "41代理" }, conns.Select(c => c.name));
        Assert.Equal(new[] { false, true, true, true }, conns.Select(c => c.proxy));
        Add("http://x/conn.pdf");
        var proxy = conns[1].conn;
        try
        {
            // The proxy entry is pointed at a database that does not exist, so a query that fails
            // proves the switch picked that entry.
            conns[1].conn = Cara.ConnectionFactory.Create("", "127.0.0.1", "root", "", 3306, "no_such_db", "mysql", 10);
            catcher.SwitchDataConnection("142代理");
            Assert.ThrowsAny<Exception>(() => catcher.GetAllResource());
            catcher.SetDbConnectionAgent(true);
            // After SetDbConnectionAgent(true) the listing succeeds even though the entry still
            // holds the broken connection.
            Assert.Single(catcher.GetAllResource().DataList);
            catcher.SwitchDataConnection("142代理");
            catcher.SwitchDataConnection("no such connection");
            Assert.Single(catcher.GetAllResource().DataList);
        }
        finally
        {
            // The entry is changed in place, so it is put back and 默认 selected again before other
            // tests run.
            conns[1].conn = proxy;
            catcher.SwitchDataConnection("默认");
        }
    }

    [Fact]
    public void ReadsTheVersionBesideTheHostAndDescribesItsFields()
    {
        // The version file sits beside the test host; only its first line is used, trimmed, so "
        // 2.3.1 \nnotes\n" gives "2.3.1".
        File.WriteAllText(Path.Combine(Application.StartupPath, "version.txt"), " 2.3.1 \nnotes\n");

        Assert.Equal("2.3.1", catcher.GetVersion());
        Assert.Equal(new[] { "cb_time", "cb_user", "edit_user", "edit_time" }, catcher.GetNoEditFieldNames());
        Assert.Equal(new[] { "_status", "id", "gui", "rno", "title", "sectitle", "paratitle", "doctype", "orderno", "source", "refpage",
            "sourcemd5", "filename", "filetype", "subtitle", "haspublished", "cb_user", "cb_time", "edit_user", "edit_time" },
            catcher.GetShowFields());
    }

    [Fact]
    public void HasDownloadedReadsHaspublished()
    {
        var res = Add("http://x/pub.pdf");
        Assert.False(IxneRenCatcher.db.HasDownloaded(res));

        // The flag is set with plain SQL, so both the static db check and the reread record must
        // pick it up from the database.
        db.Update("update resource set haspublished=1 where gui=?g", res.gui);
        Assert.True(IxneRenCatcher.db.HasDownloaded(res));
        Assert.True(catcher.GetRecord(res.gui).HasDownloaded());
    }

    static ThreeName Row3(int id, string filename, string title = "L1", int subtitle = 0, string doctype = "VI")
    {
        // rowIndex is id - 1, so a row's id is also its one-based row number, as in the "第3行"
        // messages.
        return new ThreeName { id = id, title = title, sectitle = "s", paratitle = "p", filename = filename, subtitle = subtitle, doctype = doctype, rowIndex = id - 1 };
    }

    [Fact]
    public void NameStandardRenamesTheSubtitleAndFlagsTheVideo()
    {
        var marked = new List<List<string>>();
        // In L1, other.srt lacks the video's stem and the video lacks the subtitle flag; L2 is
        // already named and flagged.
        var n = new NameStandard(new List<ThreeName> { Row3(1, "v1.MP4"), Row3(2, "other.srt"), Row3(3, "notes.pdf"),
            Row3(4, "v2.mp4", "L2", 1), Row3(5, "v2.srt", "L2") });
        n.idColorCallback = ids => marked.Add(ids);

        var altering = n.GetAltering(out string message);

        Assert.Equal("", message);
        // The callback runs once, with null, since no row needs marking.
        Assert.Equal(new List<string>[] { null }, marked);
        // Only L1 changes: the subtitle becomes "v1.srt", taking the stem but keeping the
        // lower-case ".srt", and the video gets subtitle 1, in that order.
        Assert.Equal(new[] { "2:v1.srt:0", "1:v1.MP4:1" }, altering.Select(t => $"{t.id}:{t.filename}:{t.subtitle}"));
    }

    [Fact]
    public void NameStandardReportsAGroupWithoutOneVideoForItsSubtitle()
    {
        var marked = new List<List<string>>();
        // L1 on its own is fine, L2 holds only an SU row with no video, and L3 has two videos and
        // no subtitle.
        var n = new NameStandard(new List<ThreeName> { Row3(1, "a.mp4"), Row3(2, "a.srt"), Row3(3, "x.txt", "L2", 0, "SU"),
            Row3(4, "b.mp4", "L3"), Row3(5, "c.mp4", "L3") });
        n.idColorCallback = ids => marked.Add(ids);

        var altering = n.GetAltering(out string message);

        // Once any group is reported nothing is renamed, not even L1.
        Assert.Empty(altering);
        Assert.Contains("第3行 L2 / s / p", message);
        Assert.Contains("第5行 L3 / s / p", message);
        Assert.DoesNotContain("第1行", message);
        // The second callback call lists the ids of the L2 and L3 rows.
        Assert.Equal(new[] { "3", "4", "5" }, marked[1]);
    }
}
