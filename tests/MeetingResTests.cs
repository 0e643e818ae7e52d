/*
 * Checks the meeting plug-in's data calls against a MySQL database on the local machine, each test
 * under a random meeting id, so listings see only its own rows. NewRecord fills the parent, source
 * and title and also the source's md5, as the host's add line does; Add saves the record and
 * returns it without rereading it, and Row reads the stored row by gui. One test changes the
 * static Runtime paging settings and then restores them. The assembly attribute keeps tests from
 * running in parallel, so such static changes cannot reach another test while it runs.
 */
using System;
using System.Linq;
using Guodao;
using RenraTra;
using Xunit;
using Res = RenraTra.Model.Resource;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>The meeting plug-in as the host calls it, each test on a meeting id of its own.</summary>
public class MeetingResTests
{
    readonly MeetingRes catcher = new MeetingRes();
    readonly string meeting = Guid.NewGuid().ToString("N");
    static readonly Cara.InterfaceConnection db = Cara.ConnectionFactory.Create("", "127.0.0.1", "root", "", 3306, "veldera", "mysql", 10);

    public MeetingResTests()
    {
        catcher.SetParentIdValue(meeting);
    }

    Res NewRecord(string title, string source)
    {
        var res = (Res)catcher.NewRecord();
        res.CreatePrimaryKey();
        res.SetValue(catcher.GetParentIdName(), catcher.GetParentIdValue());
        res.SetValue(catcher.GetSourceFieldName(), source);
        res.SetValue(catcher.GetTitleFieldName(), title);
        res.SetValue(catcher.GetValidDuplicateFieldName(), source.md5());
        return res;
    }

    Res Add(string title, string source = null)
    {
        // The default source is a new URL each time, so the duplicate check never blocks Add.
        var res = NewRecord(title, source ?? "http://x/" + Guid.NewGuid());
        Assert.Equal("", catcher.Save(res));
        return res;
    }

    System.Data.DataRow Row(string gui)
    {
        return db.GetOne("select * from resource where gui=?g", gui);
    }

    [Fact]
    public void ListsOnlyTheMeetingsRows()
    {
        Add("a");
        Add("b");
        catcher.SetParentIdValue("other-" + meeting);
        Add("elsewhere");
        catcher.SetParentIdValue(meeting);

        var result = catcher.GetAllResource();

        // The titles are sorted before comparing, so the listing order is not what is tested.
        Assert.Equal(new[] { "a", "b" }, result.DataList.Cast<Res>().Select(r => r.title).OrderBy(t => t));
        Assert.Equal(2, result.totalCount);
        Assert.Equal(1, result.totalPage);

        Add("c");
        // CurrentPage starts at 0, so page 1 of size 2 over a, b, c holds only c, and there are 2
        // pages.
        Runtime.PageSize = 2;
        Runtime.CurrentPage = 1;
        try
        {
            var second = catcher.GetAllResource();
            Assert.Equal(new[] { "c" }, second.DataList.Cast<Res>().Select(r => r.title));
            Assert.Equal(2, second.totalPage);
        }
        finally
        {
            // Put back to 500 and 0, the settings the other tests use.
            Runtime.PageSize = 500;
            Runtime.CurrentPage = 0;
        }
    }

    [Fact]
    public void GetsOneRecordByGui()
    {
        var added = Add("one");

        var res = (Res)catcher.GetRecord(added.gui);

        Assert.Equal("库", res._status);
        Assert.Equal("one", res.title);
        Assert.True(res.id > 0);
        Assert.Null(catcher.GetRecord(Guid.NewGuid().ToString()));
    }

    [Fact]
    public void SaveInsertsARowAndLeavesEmptyFieldsOut()
    {
        var res = Add("new", "http://x/a.pdf");

        var row = Row(res.gui);
        Assert.Equal("new", row["title"]);
        Assert.Equal("http://x/a.pdf".md5(), row["source_md5"]);
        // An empty ref_page is left out of the insert and stored as NULL, and has_published
        // defaults to 0.
        Assert.Equal(DBNull.Value, row["ref_page"]);
        Assert.Equal(0, row["has_published"]);
        Assert.True((int)row["id"] > 0);
    }

    [Fact]
    public void SaveReturnsTheDatabasesMessageWhenTheInsertFails()
    {
        // A 600-character title is too long to store, so Save returns the database's message,
        // which names the column, and no row is left behind.
        var res = NewRecord(new string('t', 600), "http://x/long");

        string message = catcher.Save(res);

        Assert.Contains("title", message);
        Assert.Null(Row(res.gui));
    }

    [Fact]
    public void UpdateChangesTheRowAndInsertsARecordWithNoId()
    {
        // The extra row lets the final listing show that Update changed a row rather than adding
        // one.
        Add("old");
        // Reread so the record has the id that Update needs to change the existing row.
        var res = (Res)catcher.GetRecord(Add("old").gui);
        res.SetValue("title", "new");
        res.SetValue("ref_page", "http://x/page");

        Assert.Equal("", catcher.Update(res));
        var row = Row(res.gui);
        Assert.Equal("new", row["title"]);
        Assert.Equal("http://x/page", row["ref_page"]);
        Assert.Equal(new[] { "new", "old" }, catcher.GetAllResource().DataList.Cast<Res>().Select(r => r.title).OrderBy(t => t));

        var fresh = NewRecord("fresh", "http://x/fresh");
        // A record that has no id is inserted by Update.
        Assert.Equal("", catcher.Update(fresh));
        Assert.Equal("fresh", Row(fresh.gui)["title"]);
    }

    [Fact]
    public void DeleteRemovesTheRowAndIgnoresARecordWithNoId()
    {
        var res = catcher.GetRecord(Add("gone").gui);

        Assert.Equal("", catcher.Delete(res));
        Assert.Null(Row(((Res)res).gui));
        Assert.Equal("", catcher.Delete(catcher.NewRecord()));
    }

    [Fact]
    public void ValidDuplicateFindsAStoredSourceMd5()
    {
        string source = "http://x/" + Guid.NewGuid();
        Add("dup", source);

        Assert.True(catcher.ValidDuplicate(source.md5()));
        Assert.False(catcher.ValidDuplicate((source + "2").md5()));
    }

    [Fact]
    public void DescribesItself()
    {
        Assert.Equal(new[] { "_status", "id", "gui", "meeting_id", "title", "source", "ref_page", "source_md5", "file_name", "has_published" },
            catcher.GetShowFields());
        Assert.Equal(new[] { "MeetingRes", "会议资源", "meeting_id", "gui", "id", "_status", "source", "title", "ref_page", "source_md5" },
            new[] { catcher.GetName(), catcher.GetNameCn(), catcher.GetParentIdName(), catcher.GetPrimaryName(), catcher.GetRecordPkName(),
                catcher.GetStatusField(), catcher.GetSourceFieldName(), catcher.GetTitleFieldName(), catcher.GetRefPageFieldName(),
                catcher.GetValidDuplicateFieldName() });
    }

    [Fact]
    public void RecordsReadColumnsWithConversionAndNamesIgnoringCase()
    {
        var added = Add("conv");
        // Written with plain SQL, so the record only sees it through GetRecord's conversion.
        db.Update("update resource set has_published=?p, file_name=?f where gui=?g", 1, "f.pdf", added.gui);

        var res = (Res)catcher.GetRecord(added.gui);

        Assert.True(res.HasDownloaded());
        Assert.Equal("f.pdf", res.GetValue("FILE_NAME"));
        Assert.Null(res.GetValue("ref_page"));
        // With true, a null column and an unknown column both give "", where the plain call gives
        // null.
        Assert.Equal("", res.GetValue("ref_page", true));
        Assert.Equal("", res.GetValue("no_such_column", true));
        // The string "0" is converted when read, so HasDownloaded turns false.
        res.SetValue("has_published", "0");
        Assert.False(res.HasDownloaded());
    }
}
