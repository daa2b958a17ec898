/*
 * Loads one product level's ID and name by ID into the fields of a ProductLevel instance, over an
 * open MySQL connection.
 */
using MySql.Data.MySqlClient;

namespace InventoryStockCount
{
    public class ProductLevel
    {
        public int ProductLevelId;
        public string ProductLevelName;

        #region Load
        public void GetProductLevel(MySqlConnection conn, int productLevelId)
        {
            MySqlCommand command = new MySqlCommand("SELECT ProductLevelID, ProductLevelName FROM ProductLevel WHERE ProductLevelID=@productLevelId", conn);
            command.Parameters.AddWithValue("@productLevelId", productLevelId);
            using (MySqlDataReader rdr = command.ExecuteReader())
            {
                // With no matching row, the fields keep their previous values, so a fresh object
                // stays at 0 and null.
                if (rdr.Read())
                {
                    ProductLevelId = rdr.GetInt32(0);
                    ProductLevelName = rdr.GetString(1);
                }
            }
        }
        #endregion
    }
}
