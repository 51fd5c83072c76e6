/*
 * Builds a fixed-width grid of strings, with a header row at index 0 and body rows below it, and
 * renders it as CSV or HTML. Callers set and read cells with a row index and a 1-based column
 * index, and CheckTableDim silently drops any write outside the grid. Per-column and per-row
 * inline styles are kept beside the grid and used only in the HTML output. AddTableRow grows the
 * grid one row at a time, and both renderers walk the rows in order through their row-level
 * methods.
 */
using System;
using System.Globalization;
using System.Linq;
using System.Net;
using System.Text;

namespace QuariRen.Utility.ReportGeneration.TabularData
{
    public class TabularData
    {
        /// <summary>
        /// Counts the header row too, so a table created with 3 body rows has NumRows 4 and grid
        /// rows 0..3.
        /// </summary>
        private int NumRows;
        private int NumCols;
        /// <summary>
        /// Row 0 holds header text and rows 1 onward hold the body; columns are stored 0-based,
        /// while the public methods take 1-based columns.
        /// </summary>
        private string[,] TableBody;
        private string[] ColumnStyles;
        /// <summary>
        /// Entries stay null until SetTableRowStyle sets them, unlike ColumnStyles, which the
        /// constructor fills with "" through SetHeaderCell.
        /// </summary>
        private string[] RowStyles;
        public string TableTitle { get; set; }
        public string BeforeTable { get; set; }
        public string AfterTable { get; set; }
        public TabularData(int rowcount, int colcount)
        {
            //New table object with number of rows and columns defined

            // Add header row
            NumRows = rowcount + 1;
            NumCols = colcount;
            TableTitle = "";
            BeforeTable = "";
            AfterTable = "";
            TableBody = new string[NumRows, NumCols];
            ColumnStyles = new string[NumCols];
            RowStyles = new string[NumRows];

            // Add default content
            for (int i = 1; i <= NumCols; i++)
            {
                // Each header starts as "Col 1", "Col 2" and so on, with an empty column style.
                SetHeaderCell(i, "Col " + i.ToString(), "");
            }
        }
        public int NumBodyRows { get { return NumRows - 1; } }
        private static Array ResizeArray(Array arr, int[] newSizes)
        {
            //Make arrays resizeable

            if (newSizes.Length != arr.Rank) throw new ArgumentException("arr must have the same number of dimensions as there are elements in newSizes", "newSizes");

            // ConstrainedCopy copies in flat row-major order, so cells keep their place only when
            // the column count is unchanged. Growing 3x2 to 4x2 copies the 6 values into rows 0..2
            // and leaves row 3 null, whereas a different column count would shift cells across
            // rows.
            var temp = Array.CreateInstance(arr.GetType().GetElementType(), newSizes);
            int length = arr.Length <= temp.Length ? arr.Length : temp.Length;
            Array.ConstrainedCopy(arr, 0, temp, 0, length);
            return temp;
        }
        public void AddTableRow()
        {
            //Add a new row
            int[] resizeto = new int[2] { NumRows + 1, NumCols };
            TableBody = (string[,])ResizeArray(TableBody, resizeto);
            RowStyles = (string[])ResizeArray(RowStyles, new int[1] { NumRows + 1 });
            // The new row's cells and style start as null.
            NumRows++;
        }
        private bool CheckTableDim(int row, int col)
        {
            //Allowable row or column indexes
            if (row >= 0 && row < NumRows && col >= 1 && col <= NumCols)
            {
                return true;
            }
            return false;
        }
        public void SetTableRow(int row, string[] rowvalues)
        {
            //Set an entire row of the body
            if ((row <= NumRows) && (rowvalues.Length <= NumCols))
            {
                for (int ic = 0; ic < rowvalues.Length; ic++)
                {
                    SetTableCell(row, ic + 1, rowvalues[ic]);
                }
            }
        }
        public void SetTableRowStyle(int row, string rowstyle)
        {
            //You can add inline style sheet definitions
            if (CheckTableDim(row, 1))
            {
                RowStyles[row] = rowstyle;
            }
        }
        public void SetTableColumnStyle(int col, string colstyle)
        {
            //You can add inline style sheet definitions
            //e.g. background-color:#336798;color:#fff;
            if (CheckTableDim(0, col))
            {
                // Column styles apply to every cell in the column, the header cell included.
                ColumnStyles[col - 1] = colstyle;
            }
        }
        public void SetTableCell(int row, int col, string value)
        {
            //Set a body cell
            if (CheckTableDim(row, col))
            {
                TableBody[row, col - 1] = value;
            }
        }
        public void SetHeaderCell(int col, string value, string colstyle = "")
        {
            //Set a header cell
            if (CheckTableDim(0, col))
            {
                TableBody[0, col - 1] = value;
                ColumnStyles[col - 1] = colstyle;
            }
        }
        public string GetTableCell(int row, int col)
        {
            //Returns a table cell
            if (CheckTableDim(row, col))
            {
                return TableBody[row, col - 1];
            }
            // Null means out of range, but a cell that was never set also returns null, so the two
            // cases look the same to a caller.
            return null;
        }
        public string[] GetTableRow(int row)
        {
            //Returns a table row array
            string[] retvalues = new string[NumCols];
            // An out-of-range row yields an array of NumCols nulls rather than an error.
            if (CheckTableDim(row, 1))
            {
                for (int ic = 0; ic < NumCols; ic++)
                {
                    retvalues[ic] = TableBody[row, ic];
                }
            }
            return retvalues;
        }
        public string GetTableCSVRow(int row)
        {
            //Returns a row as a single string separated by commas
            StringBuilder bld = new StringBuilder();
            string[] values = GetTableRow(row);
            for (int i = 0; i < values.Length; i++)
            {
                // Only a number in the invariant form counts, whatever the machine's locale, so no
                // separator inside a number splits the field. A null cell fails the parse and is written as "".
                if (double.TryParse(values[i], NumberStyles.AllowLeadingSign | NumberStyles.AllowDecimalPoint | NumberStyles.AllowExponent,
                    CultureInfo.InvariantCulture, out _))
                {
                    //Don't surround numbers with quotes
                    bld.Append(values[i]);
                }
                else
                {
                    //Surround everything else with quotes
                    bld.Append("\"");
                    // Inner quotes are doubled, so He said "hi" becomes "He said ""hi""".
                    bld.Append(values[i]?.Replace("\"", "\"\""));
                    bld.Append("\"");
                }
                if (i < values.Length - 1)
                {
                    //Separators
                    bld.Append(",");
                }
            }
            bld.Append("\n");
            return bld.ToString();
        }
        public string GetTableAsCSV()
        {
            //Return table as comma separated items
            StringBuilder bld = new StringBuilder();
            // The title and the before and after texts are written as they are, unquoted, each on
            // its own line. Reading Length requires them to be non-null; the constructor sets them
            // to "", but the setters accept anything.
            if (TableTitle.Length > 0)
            {
                bld.Append(TableTitle + "\n");
            }
            if (BeforeTable.Length > 0)
            {
                bld.Append(BeforeTable + "\n");
            }
            // Starting at row 0 makes the header line the first CSV record.
            for (int ir = 0; ir < NumRows; ir++)
            {
                bld.Append(GetTableCSVRow(ir));
            }
            if (AfterTable.Length > 0)
            {
                bld.Append(AfterTable + "\n");
            }
            return bld.ToString();
        }
        public string GetTableHTMLRow(int row)
        {
            //Return a table row as HTML
            StringBuilder bld = new StringBuilder();
            string cpre, cpost, tagname;
            string[] values = GetTableRow(row);
            // The row must be within 0..NumRows-1, because RowStyles is indexed directly. A style
            // that was never set is null, not "", and so takes the styled branch, giving an empty
            // style attribute.
            if (RowStyles[row] == "")
            {
                bld.Append("<tr>");
            }
            else
            {
                bld.Append("<tr style=\"" + RowStyles[row] + "\">");
            }
            for (int icol = 0; icol < values.Length; icol++)
            {
                // Only row 0 uses th cells; every other row uses td.
                if (row == 0)
                {
                    tagname = "th"; //table header
                }
                else
                {
                    tagname = "td"; //table data
                }
                if (ColumnStyles[icol].Length > 0)
                {
                    cpre = "<" + tagname + " style=\"" + ColumnStyles[icol] + "\">"; //<td style=" + ColumnStyles[icol] +">
                }
                else
                {
                    cpre = "<" + tagname + ">"; //<td>
                }

                cpost = "</" + tagname + ">"; //</td>
                bld.Append(cpre);
                // Only the cell text is HTML-encoded; the row and column styles go into the
                // attributes raw.
                bld.Append(WebUtility.HtmlEncode(values[icol]));
                bld.Append(cpost);
            }
            bld.Append("</tr>\n");
            return bld.ToString();
        }
        public string GetTableAsHTML(string tablestyle = "width:100%", string overwrite_tabledef = "")
        {
            //Return entire table but assumes table def overrides the columns that are defined
            StringBuilder bld = new StringBuilder();
            if (TableTitle.Length > 0)
            {
                // The title and the before and after texts are not encoded, so they can carry
                // markup.
                bld.Append("<h3>" + TableTitle + "</h3>\n");
            }
            if (BeforeTable.Length > 0)
            {
                bld.Append("<p>" + BeforeTable + "</p>");
            }
            int row_start;

            // A custom definition replaces both the opening table tag and the header row, so row 0
            // is skipped and the caller's string must supply its own header. The closing tag below
            // is still appended.
            if (overwrite_tabledef.Length > 0)
            {
                bld.Append("\n" + overwrite_tabledef);
                row_start = 1;
            }
            else
            {
                bld.Append("\n<table style=\"" + tablestyle + "\">");
                row_start = 0;
            }
            for (int ir = row_start; ir < NumRows; ir++)
            {
                bld.Append(GetTableHTMLRow(ir));
            }
            bld.Append("</table>\n");
            if (AfterTable.Length > 0)
            {
                bld.Append("<p>" + AfterTable + "</p>");
            }
            return bld.ToString();
        }

    }
}
