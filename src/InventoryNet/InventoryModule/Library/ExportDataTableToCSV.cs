/*
 * Turns a DataTable into CSV text and sends it as a UTF-8 file download through the current HTTP
 * response, which is then ended. The text is a header of column names, then one line per row, with
 * CRLF line endings.
 */
using System;
using System.Data;
using System.Text;
using System.Web;

public static class ExportDataTableToCSV
{
    #region Export
    public static void ExportDataToCSV(DataTable dt, string fileName)
    {
        StringBuilder csv = new StringBuilder();
        for (int i = 0; i < dt.Columns.Count; i++)
        {
            csv.Append((i > 0 ? "," : "") + CsvField(dt.Columns[i].ColumnName));
        }
        csv.Append("\r\n");
        foreach (DataRow dr in dt.Rows)
        {
            for (int i = 0; i < dt.Columns.Count; i++)
            {
                csv.Append((i > 0 ? "," : "") + CsvField(dr[i].ToString()));
            }
            csv.Append("\r\n");
        }

        HttpResponse response = HttpContext.Current.Response;
        response.Clear();
        response.ContentType = "text/csv";
        response.ContentEncoding = Encoding.UTF8;
        response.AddHeader("Content-Disposition", "attachment; filename=" + Uri.EscapeDataString(fileName) + ".csv");
        // The UTF-8 byte order mark lets spreadsheet programs recognise the encoding.
        response.BinaryWrite(Encoding.UTF8.GetPreamble());
        response.Write(csv.ToString());
        // End stops the request here, so code after the caller's call does not run.
        response.End();
    }

    static string CsvField(string value)
    {
        // A field holding a comma, quote or line break is wrapped in quotes with inner quotes
        // doubled, e.g. say "5" becomes "say ""5""".
        if (value.IndexOfAny(new char[] { ',', '"', '\r', '\n' }) >= 0)
        {
            return "\"" + value.Replace("\"", "\"\"") + "\"";
        }
        return value;
    }
    #endregion
}
