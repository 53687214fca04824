/*
 * Static helpers for a DevExpress XRTable that write text into a cell by index, remove rows from
 * the bottom down to a header count, and append a row of empty cells. They hold no state.
 */
using System;
using DevExpress.XtraReports.UI;

namespace PU.Reporting
{
    public static class ReportHelpers
    {
        public static void SetCellContent(XRTable table, int row, int col, string value)
        {
            if (table == null) return;
            // Negative or too-large indices are ignored here instead of throwing; a null value
            // becomes an empty string.
            if (row < 0 || row >= table.Rows.Count) return;
            if (col < 0 || col >= table.Rows[row].Cells.Count) return;

            table.Rows[row].Cells[col].Text = value ?? "";
        }

        public static void ClearDataRows(XRTable table, int headerRowCount = 1)
        {
            if (table is null) return;
            // Removes from the bottom and keeps the first headerRowCount rows. 0 removes every
            // row.
            while (table.Rows.Count > headerRowCount)
            {
                table.Rows.RemoveAt(table.Rows.Count - 1);
            }
        }

        /// <summary>
        /// Appends to the end of table.Rows and returns the new row. A cellCount of 0 or less adds
        /// a row with no cells, and a heightF of 0 or less keeps the default height.
        /// </summary>
        public static XRTableRow AddEmptyRow(XRTable table, int cellCount, float heightF = 0)
        {
            var row = new XRTableRow();
            if (heightF > 0) row.HeightF = heightF;
            for (int j = 0; j < cellCount; j++)
            {
                row.Cells.Add(new XRTableCell { Text = "" });
            }
            table.Rows.Add(row);
            return row;
        }
    }
}
