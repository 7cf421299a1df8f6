/*
 * Writes text and number cells with Export2EXCEL, then reads the .xls back with ExcelDataReader.
 * It checks that each value lands at its column and row and that umlauts and ß survive the 1252
 * code page.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Text;
using AccessDBDesigner;
using ExcelDataReader;
using Xunit;

public class Export2EXCELTests
{
    [Fact]
    public void WritesTextAndNumbersAtColumnAndRow()
    {
        // Windows-1252 is not built into .NET Core, so without this provider Export2EXCEL's
        // encoding field cannot be created.
        Encoding.RegisterProvider(CodePagesEncodingProvider.Instance);
        String file = Path.Combine(Path.GetTempPath(), Guid.NewGuid() + ".xls");
        Export2EXCEL exp = new Export2EXCEL(file);
        exp.openFile();
        exp.Write(0, 1, "Müller");
        exp.Write(1, 1, 42);
        exp.Write(2, 1, 2.5);
        exp.Write(0, 2, "Groß");
        exp.Write(2, 3, -7);
        exp.closeFile();

        List<object[]> rows = new List<object[]>();
        using (FileStream stream = File.OpenRead(file))
        using (IExcelDataReader reader = ExcelReaderFactory.CreateBinaryReader(stream))
        {
            while (reader.Read())
            {
                object[] row = new object[reader.FieldCount];
                for (int i = 0; i < row.Length; i++) row[i] = reader.GetValue(i);
                rows.Add(row);
            }
        }
        // Rows 0 to 3 are read back. Row 0 was never written and comes back all null, and integers
        // return as doubles because they are stored in NUMBER records.
        Assert.Equal(4, rows.Count);
        Assert.All(rows[0], cell => Assert.Null(cell));
        Assert.Equal(new object[] { "Müller", 42.0, 2.5 }, rows[1]);
        Assert.Equal(new object[] { "Groß", null, null }, rows[2]);
        Assert.Equal(new object[] { null, null, -7.0 }, rows[3]);
    }
}
