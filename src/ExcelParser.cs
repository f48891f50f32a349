/*
 * Opens the spreadsheet at Settings.xcelPath in a hidden Excel instance and scans the first
 * worksheet's used range from row 8 down. Each row whose column 2 reads "CS" and has a value in
 * column 4 becomes a table row holding that cut name and the column 5 length. The workbook is then
 * closed without saving, and the table is wrapped in a DataView. Callers read data and dv only
 * after GetExcelView returns, and each call replaces both.
 */
using System;
using Microsoft.Office.Interop.Excel;
using System.Data;
namespace Cutscene_Tracker
{
    public class ExcelParser
    {
        public DataTable data;
        public DataView dv;
        public void GetExcelView()
        {
            data = new DataTable();
            data.Columns.Add("CutName");
            data.Columns.Add("Length");
            data.Columns.Add("Export Length");
            data.Columns.Add("Dif");
            data.Columns.Add("Is Concat");
            // Column index 4 is "Is Concat"; rows added below leave it DBNull, as they do "Export
            // Length" and "Dif".
            data.Columns[4].DataType = typeof(bool);
            String xlsxpath = Settings.xcelPath;
            Microsoft.Office.Interop.Excel.Application excelInstance = new Microsoft.Office.Interop.Excel.Application();
            excelInstance.Visible = false;
            // With alerts off, Excel prompts during open and close do not stop the automation.
            excelInstance.DisplayAlerts = false;
            _Workbook workbook = excelInstance.Workbooks.Open(xlsxpath, Type.Missing, Type.Missing, Type.Missing, Type.Missing, Type.Missing, Type.Missing, Type.Missing, Type.Missing, Type.Missing, Type.Missing, Type.Missing, Type.Missing, Type.Missing, Type.Missing);
        
            _Worksheet worksheet = workbook.Worksheets[1];
        
            // Cells on this range are relative to its top-left cell, so row 8 and column 2 below
            // match sheet row 8 and column B only when the used range starts at A1.
            Range range = worksheet.UsedRange;
            int rows = range.Rows.Count;
            int columns = range.Columns.Count;
            double steps = rows - 8;
            // A sheet that ends at row 8 has one data row, which counts as 0%.
            double percentPerRow = steps > 0 ? 100.0 / steps : 0;
            int progCount=0;
            int i = 8;
            while (i <= rows)
            {
                // With 18 used rows, steps is 10 and percentPerRow is 10, so row 8 gives 0% and
                // row 18 gives 100%.
                int percent = Convert.ToInt32(percentPerRow * progCount);
                progCount++;
                dynamic rowType = null;
                // A cell read that throws is treated as an empty type, and that row is skipped.
                try
                {
                    rowType = range.Cells[i, 2].Value;
                }
                catch
                { 
                    
                }

                if(rowType!=null)
                {
                 if (rowType.ToString() == "CS")
                {
                    dynamic cutName = range.Cells[i, 4].Value;
                    dynamic length = range.Cells[i, 5].Value;
                    // A missing length becomes an empty string, but a missing cut name drops the
                    // whole row.
                    if (length == null) length = "";
                    if(cutName!=null)
                    {
                        DataRow drow = data.NewRow();
                        drow[0] = cutName.ToString();
                        drow[1] = length.ToString();
                        data.Rows.Add(drow);
                    }
                }
                }
                i++;
            }
            // Passing false discards any changes, and Quit then closes the hidden Excel instance.
            workbook.Close(false, Type.Missing, Type.Missing);
            excelInstance.Quit();
            dv = new DataView(data);
        }
    }
}
