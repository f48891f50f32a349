/*
 * Checks ExcelParser.GetExcelView against a workbook written by hand as an xlsx zip in a fresh
 * temp file. The test expects the view to keep only rows marked CS in column B that have a name in
 * column D, in sheet order, with column E as the Length text.
 */
using System.IO;
using System.IO.Compression;
using System.Linq;
using Cutscene_Tracker;
using Xunit;

public class ExcelParserTests
{
    private const string m_Relationships = "http://schemas.openxmlformats.org/officeDocument/2006/relationships";

    /// <summary>
    /// Writes the smallest workbook that a reader opens: one sheet, the given cells as inline
    /// strings.
    /// </summary>
    private static void WriteWorkbook(string path, string cells)
    {
        // An xlsx is a zip package: the package relationships point to the workbook, the workbook
        // lists one sheet by rId1, and the workbook's relationships map rId1 to the sheet part.
        using (ZipArchive zip = ZipFile.Open(path, ZipArchiveMode.Create))
        {
            WriteEntry(zip, "_rels/.rels", "<Relationships xmlns=\"http://schemas.openxmlformats.org/package/2006/relationships\"><Relationship Id=\"rId1\" Type=\"" + m_Relationships + "/officeDocument\" Target=\"xl/workbook.xml\"/></Relationships>");
            WriteEntry(zip, "xl/workbook.xml", "<workbook xmlns=\"http://schemas.openxmlformats.org/spreadsheetml/2006/main\" xmlns:r=\"" + m_Relationships + "\"><sheets><sheet name=\"Cuts\" sheetId=\"1\" r:id=\"rId1\"/></sheets></workbook>");
            WriteEntry(zip, "xl/_rels/workbook.xml.rels", "<Relationships xmlns=\"http://schemas.openxmlformats.org/package/2006/relationships\"><Relationship Id=\"rId1\" Type=\"" + m_Relationships + "/worksheet\" Target=\"worksheets/sheet1.xml\"/></Relationships>");
            WriteEntry(zip, "xl/worksheets/sheet1.xml", "<worksheet xmlns=\"http://schemas.openxmlformats.org/spreadsheetml/2006/main\"><sheetData>" + cells + "</sheetData></worksheet>");
        }
    }

    private static void WriteEntry(ZipArchive zip, string name, string text)
    {
        // Disposing the writer closes the entry, which a zip in Create mode needs before it can
        // open the next one.
        using (StreamWriter writer = new StreamWriter(zip.CreateEntry(name).Open()))
        {
            writer.Write(text);
        }
    }

    private static string Cell(string reference, string text)
    {
        // Inline strings keep the text in the cell itself, so no shared strings part is needed.
        return string.Format("<c r=\"{0}\" t=\"inlineStr\"><is><t>{1}</t></is></c>", reference, text);
    }

    [Fact]
    public void GetExcelViewKeepsNamedCsRowsInSheetOrder()
    {
        Settings.xcelPath = Path.Combine(Path.GetTempPath(), Path.GetRandomFileName() + ".xlsx");
        // Row 9 is not CS and row 10 has no name, so only rows 8 and 11 should remain. E8 is a
        // plain number and E11 is absent.
        WriteWorkbook(Settings.xcelPath,
            "<row r=\"8\">" + Cell("B8", "CS") + Cell("D8", "Outro") + "<c r=\"E8\"><v>120</v></c></row>" +
            "<row r=\"9\">" + Cell("B9", "MO") + Cell("D9", "Mocap") + "</row>" +
            "<row r=\"10\">" + Cell("B10", "CS") + Cell("E10", "90") + "</row>" +
            "<row r=\"11\">" + Cell("B11", "CS") + Cell("D11", "Intro") + "</row>");

        ExcelParser parser = new ExcelParser();
        parser.GetExcelView();
        Assert.Equal(new[] { "Outro", "Intro" }, parser.dv.Cast<System.Data.DataRowView>().Select(row => (string)row["CutName"]));
        // The number 120 is expected back as text, and the missing E11 as an empty string.
        Assert.Equal(new[] { "120", "" }, parser.dv.Cast<System.Data.DataRowView>().Select(row => (string)row["Length"]));
    }
}
