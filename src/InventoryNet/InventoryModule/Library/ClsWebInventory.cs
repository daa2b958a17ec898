/*
 * Reads, over an already-open MySQL connection, the product levels linked to one staff role
 * through StaffRoleInventory. It returns them as Shop_Data items ordered by ProductLevelID.
 */
using System.Collections.Generic;
using MySql.Data.MySqlClient;
using POSMySQL.POSControl;

namespace ClsWebInventory
{
    public class Shop_Data
    {
        public int ProductLevelID;
        public string ProductLevelName;
    }

    public static class Shops
    {
        #region Inventory
        /// <summary>
        /// dbUtil is not used. The connection must be open with no other reader active on it. A
        /// role with no StaffRoleInventory rows gives an empty list, and a level linked to the role
        /// twice appears twice.
        /// </summary>
        public static List<Shop_Data> GetInventoryViewForStock(CDBUtil dbUtil, MySqlConnection conn, int staffRoleId)
        {
            List<Shop_Data> list = new List<Shop_Data>();
            MySqlCommand command = new MySqlCommand(@"SELECT a.ProductLevelID, a.ProductLevelName 
                                                      FROM ProductLevel a 
                                                      INNER JOIN StaffRoleInventory b 
                                                      ON a.ProductLevelID=b.ProductLevelID 
                                                      WHERE b.StaffRoleID=@staffRoleId 
                                                      ORDER BY a.ProductLevelID", conn);
            command.Parameters.AddWithValue("@staffRoleId", staffRoleId);
            using (MySqlDataReader rdr = command.ExecuteReader())
            {
                while (rdr.Read())
                {
                    Shop_Data shop = new Shop_Data();
                    shop.ProductLevelID = rdr.GetInt32(0);
                    shop.ProductLevelName = rdr.GetString(1);
                    list.Add(shop);
                }
            }
            return list;
        }
        #endregion
    }
}
