using System;
using System.IO;
using QuariRen.Plugins.HVACSizingReport;
using QuariRen.Utility.ReportGeneration.TabularData;
using QuariRen.Utility.ReportGeneration.TabularReport;
using QuariRen.Utility.RPLicenceManager;

namespace QuariRen.Example
{
    /// <summary>
    /// Uses the library as the plug-in that holds it would: the licence, the report settings, then a
    /// table of the input file saved as CSV and HTML reports. Arguments: input file, output folder.
    /// </summary>
    internal static class Program
    {
        private const string Secret = "the example's own secret";

        [STAThread]
        private static void Main(string[] args)
        {
            string input = args[0], folder = args[1];
            string licencePath = Path.Combine(folder, "licence.txt");
            if (!File.Exists(licencePath))
            {
                // As an installer would: the first-use file, which the first load turns into a demo licence.
                new LicenceManager(licencePath, "Example", Secret, immediate_load: false).WriteChecksummedLicence("000000", DateTime.Now, -9);
            }
            var licence = new LicenceManager(licencePath, "Example", Secret);
            Console.WriteLine(licence.LicenceText());
            if (licence.Current_LicenceState != LicenceManager.LicenceState.Demo
                && licence.Current_LicenceState != LicenceManager.LicenceState.Activated) { return; }

            ReportOutputSettings settings = new frmReportOutputSettings().UpdateReportOptions(new ReportOutputSettings());
            Console.WriteLine("Sort order: {0}, show outside air settings: {1}, show zone gains: {2}",
                settings.ZT_SortOrder, settings.ShowOutsideAirSettings, settings.ShowZoneGains);

            string[] lines = File.ReadAllLines(input);
            string[] header = lines[0].Split(',');
            var table = new TabularData(lines.Length - 1, header.Length) { TableTitle = Path.GetFileName(input) };
            for (int col = 1; col <= header.Length; col++) { table.SetHeaderCell(col, header[col - 1]); }
            for (int row = 1; row < lines.Length; row++) { table.SetTableRow(row, lines[row].Split(',')); }

            Save(new CSVReport(table.GetTableAsCSV(), "Zone loads"), Path.Combine(folder, "report.csv"));
            Save(new HTMLReport(table.GetTableAsHTML(), "Zone loads"), Path.Combine(folder, "report.html"));
        }

        private static void Save(TabularReport report, string file)
        {
            Console.WriteLine(report.SaveReport(file) ? "Saved " + file : "Not saved: " + file);
        }
    }
}
