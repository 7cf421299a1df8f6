/*
 * Tests Dbs on fresh temporary database files. They cover creating and opening a file, running
 * SQL, listing only user tables and their fields, and reporting bad SQL through MessageBox instead
 * of exceptions. All tests use the single Dbs instance. newDatabase closes whatever connection is
 * open before switching to a new file, so each test sees only the tables it makes itself.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.IO;
using System.Windows;
using AccessDBDesigner;
using Xunit;

// Dbs is one shared instance, so its tests run one after another in this class.
public class DbsTests
{
    Dbs dbs = Dbs.getDbsInstance();

    private String newDatabase()
    {
        // A Guid in the name keeps the files of different tests and runs apart.
        String file = Path.Combine(Path.GetTempPath(), Guid.NewGuid() + ".mdb");
        dbs.createDatabase(file);
        // close must come before setDbs, because setDbs replaces conn without closing the old
        // connection.
        dbs.close();
        dbs.setDbs(file);
        return file;
    }

    [Fact]
    public void NewCreatesAnEmptyDatabase()
    {
        String file = newDatabase();
        Assert.True(File.Exists(file));
        Assert.Empty(dbs.getTables());
    }

    [Fact]
    public void RunsSqlAndListsTablesAndFields()
    {
        newDatabase();
        dbs.changeDBS("CREATE TABLE Kunden (Nr INTEGER PRIMARY KEY, Name TEXT(50))");
        dbs.changeDBS("CREATE TABLE Artikel (Bezeichnung TEXT(50), Preis DOUBLE)");
        dbs.changeDBS("INSERT INTO Kunden (Nr, Name) VALUES (1, 'Müller')");
        dbs.changeDBS("INSERT INTO Kunden (Nr, Name) VALUES (2, 'Meier')");
        dbs.changeDBS("INSERT INTO Artikel VALUES ('Stift', 1.5)");
        // A query is no table.
        dbs.changeDBS("CREATE VIEW Namen AS SELECT Name FROM Kunden");

        // The view Namen is left out because its type is not TABLE, and the expected list is in
        // alphabetical order.
        Assert.Equal(new List<String> { "Artikel", "Kunden" }, dbs.getTables());
        // GetFields takes the types from an empty result, so the INTEGER key shows as Int64 and
        // the TEXT column as String.
        Assert.Equal(new List<String> { "Nr (Int64)", "Name (String)" }, dbs.GetFields("Kunden"));

        DataTable dt = dbs.selectDBS("SELECT Nr, Name FROM Kunden ORDER BY Nr");
        Assert.Equal(2, dt.Rows.Count);
        Assert.Equal("Müller", dt.Rows[0]["Name"]);
        Assert.Equal("Meier", dt.Rows[1]["Name"]);

        // A join repeats a table's key, which must not count as a broken constraint.
        Assert.Equal(4, dbs.selectDBS("SELECT k.Nr FROM Kunden AS k, Kunden AS k2").Rows.Count);
    }

    [Fact]
    public void OpenShowsOnlyTheOtherFilesTables()
    {
        newDatabase();
        dbs.changeDBS("CREATE TABLE Alt (Nr INTEGER)");
        newDatabase();
        dbs.changeDBS("CREATE TABLE Neu (Nr INTEGER)");
        Assert.Equal(new List<String> { "Neu" }, dbs.getTables());
    }

    [Fact]
    public void ReportsErrorsWithoutThrowing()
    {
        // With conn null, selectDBS fails inside its try, puts the message in MessageBox.LastText
        // and returns null instead of throwing.
        dbs.close();
        // LastText is cleared before each call, so each check sees only that call's message.
        MessageBox.LastText = null;
        Assert.Null(dbs.selectDBS("SELECT * FROM Kunden"));
        Assert.NotNull(MessageBox.LastText);

        newDatabase();
        MessageBox.LastText = null;
        Assert.Null(dbs.selectDBS("SELECT * FROM Fehlt"));
        Assert.NotNull(MessageBox.LastText);

        MessageBox.LastText = null;
        // changeDBS returns nothing, so the misspelled keyword shows up only through the message.
        dbs.changeDBS("CREATE TABEL Falsch (Nr INTEGER)");
        Assert.NotNull(MessageBox.LastText);
    }
}
