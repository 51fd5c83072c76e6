/*
 * Pins the exact CSV and HTML text a small zone-load table produces, then checks the files the two
 * report types save. ZoneTable builds the shared table with rows and columns counted from 1,
 * including a cell with quotes and angle brackets to exercise escaping.
 */
using System.IO;
using QuariRen.Utility.ReportGeneration.TabularData;
using QuariRen.Utility.ReportGeneration.TabularReport;
using Xunit;

namespace QuariRen.Tests
{
    public class ReportGenerationTests
    {
        private static TabularData ZoneTable()
        {
            var table = new TabularData(1, 3) { TableTitle = "Zone loads", BeforeTable = "Before", AfterTable = "After" };
            table.SetHeaderCell(1, "Zone");
            table.SetHeaderCell(2, "Cooling (kW)");
            table.SetHeaderCell(3, "Heating (kW)");
            table.SetTableRow(1, new[] { "Office", "12.5", "-3" });
            // The table was built with one row, so row 2 only exists after AddTableRow.
            table.AddTableRow();
            table.SetTableRow(2, new[] { "Lobby <\"B\">", "4", "1e3" });
            return table;
        }

        [Fact]
        public void TableToCsvQuotesTextAndLeavesNumbersBare()
        {
            // Text cells are quoted with inner quotes doubled, while 12.5, -3 and 1e3 stay bare.
            // The title, before and after text each take their own unquoted line, and every line
            // ends in a newline.
            Assert.Equal("Zone loads\nBefore\n\"Zone\",\"Cooling (kW)\",\"Heating (kW)\"\n\"Office\",12.5,-3\n\"Lobby <\"\"B\"\">\",4,1e3\nAfter\n",
                ZoneTable().GetTableAsCSV());
        }

        [Fact]
        public void CsvQuotesNumbersWrittenWithSeparators()
        {
            var table = ZoneTable();
            // 1,234 would split into two CSV fields, so it is quoted even though it reads as a
            // number.
            table.SetTableCell(1, 2, "1,234");
            Assert.Equal("\"Office\",\"1,234\",-3\n", table.GetTableCSVRow(1));
        }

        [Fact]
        public void TableToHtmlStylesColumnsAndRowsAndTakesACustomOpening()
        {
            var table = ZoneTable();
            table.SetTableColumnStyle(2, "text-align:right");
            table.SetTableRowStyle(0, "");
            table.SetTableRowStyle(2, "font-weight:bold");

            // Column 2's style lands on its th and every td. The header row has no style
            // attribute, the Office row has an empty one and Lobby is bold. Cell text is
            // HTML-escaped, and the argument styles the table tag.
            Assert.Equal("<h3>Zone loads</h3>\n<p>Before</p>\n<table style=\"width:50%\">"
                + "<tr><th>Zone</th><th style=\"text-align:right\">Cooling (kW)</th><th>Heating (kW)</th></tr>\n"
                + "<tr style=\"\"><td>Office</td><td style=\"text-align:right\">12.5</td><td>-3</td></tr>\n"
                + "<tr style=\"font-weight:bold\"><td>Lobby &lt;&quot;B&quot;&gt;</td><td style=\"text-align:right\">4</td><td>1e3</td></tr>\n"
                + "</table>\n<p>After</p>", table.GetTableAsHTML("width:50%"));

            // A second argument replaces the opening table tag and the header row, so the column
            // headers vanish and the data rows follow it directly.
            string custom = table.GetTableAsHTML("width:50%", "<table class=\"loads\"><tr><th colspan=\"3\">Loads</th></tr>");
            Assert.Contains("\n<table class=\"loads\"><tr><th colspan=\"3\">Loads</th></tr><tr style=\"\"><td>Office</td>", custom);
            Assert.DoesNotContain("Cooling (kW)", custom);
        }

        [Fact]
        public void ColumnStyleHoldsOnATableGrownFromNoRows()
        {
            var table = new TabularData(0, 2);
            // The style is set while the table has no rows and still reaches the row added
            // afterwards.
            table.SetTableColumnStyle(2, "color:red");
            table.AddTableRow();
            table.SetTableRow(1, new[] { "Office", "12.5" });
            Assert.Contains("<td>Office</td><td style=\"color:red\">12.5</td>", table.GetTableAsHTML());
        }

        [Fact]
        public void ReportsSaveHeadBodyAndTailAndOverwriteOnlyWhenAsked()
        {
            string folder = Path.Combine(Path.GetTempPath(), Path.GetRandomFileName());
            Directory.CreateDirectory(folder);
            string csvFile = Path.Combine(folder, "loads.csv"), htmlFile = Path.Combine(folder, "loads.html");

            Assert.True(new CSVReport("a,b\n", "Loads").SaveReport(csvFile));
            Assert.StartsWith("Loads\na,b\n\nReport generated on : ", File.ReadAllText(csvFile));
            Assert.True(new HTMLReport("<table></table>", "Loads").SaveReport(htmlFile));
            string html = File.ReadAllText(htmlFile);
            Assert.StartsWith("<!DOCTYPE html>", html);
            Assert.Contains("<h1>Loads</h1>\n<table></table>\nReport generated on : ", html);
            Assert.EndsWith("</body>\n</html>\n", html);

            // Without the overwrite flag, saving over an existing file returns false and leaves
            // the file as it was; OK answers any window this opens.
            using (Ui.Click("OK"))
            {
                Assert.False(new CSVReport("c,d\n", "Loads").SaveReport(csvFile));
            }
            Assert.StartsWith("Loads\na,b\n", File.ReadAllText(csvFile));
            Assert.True(new CSVReport("c,d\n", "Loads").SaveReport(csvFile, true));
            Assert.StartsWith("Loads\nc,d\n", File.ReadAllText(csvFile));

            string emptyFile = Path.Combine(folder, "empty.csv");
            // An empty body is not saved at all: the call returns false and no file is created.
            Assert.False(new CSVReport("", "Loads").SaveReport(emptyFile));
            Assert.False(File.Exists(emptyFile));
            Directory.Delete(folder, true);
        }
    }
}
