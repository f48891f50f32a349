// Stand-in for Excel's interop (Microsoft.Office.Interop.Excel). Excel itself is not run: the
// workbook is read with ExcelDataReader, every sheet from cell A1, and the calls that would
// drive Excel's window do nothing.
using System.Collections.Generic;
using System.IO;
using ExcelDataReader;

namespace Microsoft.Office.Interop.Excel
{
    public class Application
    {
        private bool m_Visible;
        public bool Visible
        {
            get { return m_Visible; }
            set { m_Visible = value; }
        }

        private bool m_DisplayAlerts;
        public bool DisplayAlerts
        {
            get { return m_DisplayAlerts; }
            set { m_DisplayAlerts = value; }
        }

        private Workbooks m_Workbooks = new Workbooks();
        public Workbooks Workbooks
        {
            get { return m_Workbooks; }
        }

        public void Quit()
        {
        }
    }

    public class Workbooks
    {
        /// <summary>
        /// Reads the whole workbook at once; the other arguments are Excel's options.
        /// </summary>
        public _Workbook Open(string path, params object[] options)
        {
            List<_Worksheet> sheets = new List<_Worksheet>();
            using (FileStream stream = File.OpenRead(path))
            using (IExcelDataReader reader = ExcelReaderFactory.CreateReader(stream))
            {
                do
                {
                    List<object[]> rows = new List<object[]>();
                    while (reader.Read())
                    {
                        object[] row = new object[reader.FieldCount];
                        for (int column = 0; column < row.Length; column++)
                        {
                            row[column] = reader.GetValue(column);
                        }
                        rows.Add(row);
                    }
                    sheets.Add(new _Worksheet(new Range(rows)));
                }
                while (reader.NextResult());
            }
            return new _Workbook(sheets);
        }
    }

    public class _Workbook
    {
        private Sheets m_Worksheets;
        public Sheets Worksheets
        {
            get { return m_Worksheets; }
        }

        public _Workbook(List<_Worksheet> sheets)
        {
            m_Worksheets = new Sheets(sheets);
        }

        public void Close(params object[] options)
        {
        }
    }

    public class Sheets
    {
        private List<_Worksheet> m_Sheets;

        public Sheets(List<_Worksheet> sheets)
        {
            m_Sheets = sheets;
        }

        /// <summary>
        /// Counts from 1, as Excel does.
        /// </summary>
        public _Worksheet this[int index]
        {
            get { return m_Sheets[index - 1]; }
        }
    }

    public class _Worksheet
    {
        private Range m_UsedRange;
        public Range UsedRange
        {
            get { return m_UsedRange; }
        }

        public _Worksheet(Range usedRange)
        {
            m_UsedRange = usedRange;
        }
    }

    /// <summary>
    /// A block of cells from A1. Rows and Columns give their counts, and Cells[row, column], from
    /// 1, gives one cell, whose Value is null when it is empty or outside the block.
    /// </summary>
    public class Range
    {
        private List<object[]> m_Rows;
        private int m_Count;
        private object m_Value;

        public Range(List<object[]> rows)
        {
            m_Rows = rows;
        }

        private Range(List<object[]> rows, int count, object value)
        {
            m_Rows = rows;
            m_Count = count;
            m_Value = value;
        }

        public int Count
        {
            get { return m_Count; }
        }

        public object Value
        {
            get { return m_Value; }
        }

        public Range Rows
        {
            get { return new Range(m_Rows, m_Rows.Count, null); }
        }

        public Range Columns
        {
            get { return new Range(m_Rows, m_Rows.Count > 0 ? m_Rows[0].Length : 0, null); }
        }

        public Range Cells
        {
            get { return this; }
        }

        public Range this[int row, int column]
        {
            get
            {
                object value = null;
                if (row <= m_Rows.Count && column <= m_Rows[row - 1].Length)
                {
                    value = m_Rows[row - 1][column - 1];
                }
                return new Range(m_Rows, 1, value);
            }
        }
    }
}
