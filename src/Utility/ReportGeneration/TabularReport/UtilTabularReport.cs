/*
 * Writes report text to disk by wrapping a prepared body between a head and a tail. TabularReport
 * holds the body and does the saving; CSVReport and HTMLReport differ only in the head and tail
 * their constructors set. Each one stamps the generation time when it is constructed, not when it
 * is saved.
 */
using System;
using System.Linq;
using System.Text;
using System.Windows.Forms;
using System.IO;

namespace QuariRen.Utility.ReportGeneration.TabularReport
{
    /// <summary>
    /// Head and Tail are left null here; a null part adds nothing when appended, so a base instance
    /// saves just the body.
    /// </summary>
    public class TabularReport
    {
        public string Head { get; set; }
        public string Tail { get; set; }
        private string body;
        public string Title { get; }

        public TabularReport(string thisbody, string thistitle)
        {
            body = thisbody;
            Title = thistitle;
        }

        /// <summary>
        /// Saves current report head, body and tail to a file
        /// </summary>
        /// <returns>
        /// True if saved successfully, False if there was a problem.
        /// </returns>
        private bool dosave(string filename)
        {
            // Head, body and tail are joined in that order and written with File.WriteAllText,
            // which replaces any existing file; any exception becomes false.
            StringBuilder sb = new StringBuilder();
            try
            {
                sb.Append(Head);
                sb.Append(body);
                sb.Append(Tail);
                System.IO.File.WriteAllText(filename, sb.ToString());
                return true;
            }
            catch (Exception)
            {
                return false;
            }
        }

        /// <summary>
        /// An empty body is refused before any file check. A new path is written directly; an
        /// existing file is replaced only when overwrite_existing is true, otherwise the user is
        /// told and false is returned.
        /// </summary>
        public bool SaveReport(string filename, bool overwrite_existing = false, string message_title = "Replace existing report?")
        {
            if (body.Length == 0) { return false; }

            if (!File.Exists(filename))
            {
                return dosave(filename);
            }

            if (overwrite_existing == false)
            {
                MessageBox.Show(string.Format(@"The report already exists here.  Delete, move or rename existing report ""{0}"" and try again, or choose a different save location.",
                    filename), message_title);
                return false;
            }
            return dosave(filename);
        }
    }

    public class CSVReport : TabularReport
    {

        public CSVReport(string csvbody, string csvtitle) : base(csvbody, csvtitle)
        {
            // The title becomes the first line of the CSV, above the body.
            Head = csvtitle + "\n";
            Tail = "\nReport generated on : " + System.DateTime.Now.ToString() + "\n";
        }

    }

    public class HTMLReport : TabularReport
    {

        public HTMLReport(string htmlbody, string htmltitle) : base(htmlbody, htmltitle)
        {
            // The title is inserted into the h1 element as given, without HTML encoding.
            Head = @"<!DOCTYPE html>
<html >
<head >
<meta charset=""UTF-8""> 
<style>

body {
font-family:sans-serif;
}

table {
width:100%;
table-layout:fixed;
}
table, th, td {
border: 1px solid black;
border-collapse: collapse;

}
th, td {
padding: 5px;
text-align:left;
font-size: 75%;
}

td {
overflow: hidden;
white-space: nowrap;
text-overflow: ellipsis;
}

h1 {
text-align:center;
}
</style>
</head>
<body>
<h1>" + htmltitle + @"</h1>
";
            // The tail closes the body and html elements opened in Head, after a timestamp in the
            // current culture's format.
            Tail = "\nReport generated on : " + System.DateTime.Now.ToString() + "\n</body>\n</html>\n";
        }

    }

}
