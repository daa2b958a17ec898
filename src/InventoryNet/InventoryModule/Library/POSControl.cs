/*
 * MySQL helpers: CDBUtil opens a connection from the POSConnection setting, and UtilityFunction
 * fills a FormatClass with the culture and format strings stored for one language ID.
 */
using System.Configuration;
using MySql.Data.MySqlClient;

namespace POSMySQL.POSControl
{
    public class CDBUtil
    {
        #region Connection
        /// <summary>
        /// The caller owns the returned open connection and must close it.
        /// </summary>
        public MySqlConnection EstablishConnection()
        {
            MySqlConnection conn = new MySqlConnection(ConfigurationManager.ConnectionStrings["POSConnection"].ConnectionString);
            conn.Open();
            return conn;
        }
        #endregion
    }

    public class FormatClass
    {
        public string CultureString;
        public string FullDateFormat;
        public string MaterialQtyFormat;
    }

    public class UtilityFunction
    {
        #region Format
        public void FormatParam(ref FormatClass formatClass, int langId, MySqlConnection conn)
        {
            MySqlCommand command = new MySqlCommand("SELECT CultureString, FullDateFormat, MaterialQtyFormat FROM FormatParam WHERE LangID=@langId", conn);
            command.Parameters.AddWithValue("@langId", langId);
            using (MySqlDataReader rdr = command.ExecuteReader())
            {
                // Only the first matching row is read; with no row for langId, formatClass keeps
                // whatever values it already had.
                if (rdr.Read())
                {
                    formatClass.CultureString = rdr.GetString(0);
                    formatClass.FullDateFormat = rdr.GetString(1);
                    formatClass.MaterialQtyFormat = rdr.GetString(2);
                }
            }
        }
        #endregion
    }
}
