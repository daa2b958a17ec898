/*
 * Builds a per-material stock report for one shop as of a date. StockCountColumn fetches the
 * document types that move stock, and that table must be passed to DailyStockCountViewDetail,
 * which turns each of its rows into one summed amount column next to a signed Summary total.
 * ConvertMaterialAmountInStockCountToStockCountUnit then divides any amount cell of that result by
 * the row's StockCountUnitRatio.
 */
using System;
using System.Data;
using System.Text;
using MySql.Data.MySqlClient;
using POSMySQL.POSControl;

namespace POSInventoryStockCardModule
{
    public static class StockCardModule
    {
        #region Stock count view
        // One row per kind of stock movement (a document type that moves stock): its id and name.
        public static DataTable StockCountColumn(CDBUtil dbUtil, MySqlConnection conn)
        {
            MySqlDataAdapter adapter = new MySqlDataAdapter(@"SELECT DocumentTypeID, DocumentTypeName 
                                                              FROM DocumentType WHERE MovementInStock<>0 
                                                              ORDER BY DocumentTypeID", conn);
            DataTable dt = new DataTable();
            adapter.Fill(dt);
            return dt;
        }

        // One row per material: an amount column per movement kind and Summary, the stock on hand
        // of the inventory at the end of the day in the base unit. The trailing options are not used here.
        public static DataTable DailyStockCountViewDetail(CDBUtil dbUtil, MySqlConnection conn, DataTable dtColumn, int shopId, DateTime date,
            int option1, int option2, int option3, int option4, string option5)
        {
            StringBuilder amounts = new StringBuilder();
            foreach (DataRow column in dtColumn.Rows)
            {
                // Each document-type row adds one pivot column, e.g. the row (3, Receive) adds
                // SUM(IF(a.DocumentTypeID=3, b.ProductAmount, 0)) AS `Receive`.
                amounts.AppendFormat(", SUM(IF(a.DocumentTypeID={0}, b.ProductAmount, 0)) AS `{1}`", column["DocumentTypeID"], column["DocumentTypeName"]);
            }
            // The shop and date conditions sit in the LEFT JOIN's ON clause, so a material with no
            // matching movements still gets a row, with 0 in each type column and 0 Summary via
            // IFNULL. MovementInStock sets the sign, e.g. a receipt of 10 with sign 1 and an issue
            // of 4 with sign -1 give Summary 6.
            MySqlDataAdapter adapter = new MySqlDataAdapter(String.Format(@"SELECT c.MaterialCode, c.MaterialName, c.StockCountUnitName, c.StockCountUnitRatio{0}, 
                                                                            IFNULL(SUM(b.ProductAmount * t.MovementInStock), 0) AS Summary 
                                                                            FROM Materials c 
                                                                            LEFT JOIN (DocDetail b 
                                                                            INNER JOIN Document a ON a.DocumentID=b.DocumentID AND a.ShopID=b.ShopID 
                                                                            INNER JOIN DocumentType t ON a.DocumentTypeID=t.DocumentTypeID) 
                                                                            ON b.ProductID=c.MaterialID AND a.ShopID=@shopId AND a.DocumentDate<=@date 
                                                                            GROUP BY c.MaterialID 
                                                                            ORDER BY c.MaterialCode", amounts), conn);
            adapter.SelectCommand.Parameters.AddWithValue("@shopId", shopId);
            // The time of day is dropped from the upper bound.
            adapter.SelectCommand.Parameters.AddWithValue("@date", date.Date);
            DataTable dt = new DataTable();
            adapter.Fill(dt);
            return dt;
        }

        public static decimal ConvertMaterialAmountInStockCountToStockCountUnit(DataTable dt, int row, string column)
        {
            // Divides by the ratio, e.g. 24 with ratio 12 gives 2. A zero ratio throws
            // DivideByZeroException, and a DBNull cell makes Convert throw.
            return Convert.ToDecimal(dt.Rows[row][column]) / Convert.ToDecimal(dt.Rows[row]["StockCountUnitRatio"]);
        }
        #endregion
    }
}
