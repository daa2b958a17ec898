/*
 * A page that shows the daily stock count and exports it as a CSV table. OnInit reads LangID and
 * fills the labels through Translate. Page_Load then checks the staff and language parameters,
 * writes them to the client as a require_var script object, opens the MySQL connection and loads
 * the number and date formats; on the first request it fills the inventory and date pickers.
 * ExportStockExcel_Click calls GetStock, which reads either a saved document or the live daily
 * view, and turns the rows into the export table. Page_Unload closes the shared connection.
 */
using System;
using System.IO;
using System.Text;
using System.Collections.Generic;
using System.Globalization;
using POSMySQL.POSControl;
using ClsWebInventory;
using InventoryStockCount;
using System.Data;
using MySql.Data.MySqlClient;

public partial class Inventory_DailyStock : System.Web.UI.Page
{
    #region Property
    CDBUtil dbUtil = new CDBUtil();
    /// <summary>
    /// Replaced by the connection from EstablishConnection in Page_Load; GetStock, BindInv and the
    /// format lookup all run on it, and Page_Unload closes it.
    /// </summary>
    MySqlConnection conn = new MySqlConnection();
    private InventoryStockCount.ProductLevel productLevel = new InventoryStockCount.ProductLevel();
    /// <summary>
    /// Holds the DBShopID setting as text and goes into the script object unparsed, so it keeps "0"
    /// only when reading the setting throws.
    /// </summary>
    string dbShopId = "0";
    /// <summary>
    /// Starts at 2 but OnInit sets it from LangID, so Translate and the script object see the
    /// request's value.
    /// </summary>
    int langId = 2;
    string resultText = "";
    /// <summary>
    /// Used only for the year text in the year pickers, so those values do not depend on the
    /// display culture.
    /// </summary>
    IFormatProvider dateProvider = CultureInfo.InvariantCulture;
    private int staffRole;
    private POSMySQL.POSControl.FormatClass formatClass = new POSMySQL.POSControl.FormatClass();
    private POSMySQL.POSControl.UtilityFunction posUtil = new POSMySQL.POSControl.UtilityFunction();
    private POSInventoryPOROModule.POSInventoryPOROModule posInv;
    private int staffId;
    /// <summary>
    /// The parsed DBShopID; it stays 0 if the setting cannot be parsed, and BindInv selects it in
    /// both inventory lists.
    /// </summary>
    private int defaultInv;
    /// <summary>
    /// Built from the format settings' culture string and used for every quantity and date text on
    /// the page.
    /// </summary>
    private CultureInfo culture;

    #endregion

    #region Event handle
    /// <summary>
    /// Needs StaffID, StaffRoleID and LangID together; if any one is absent the response only
    /// closes the window.
    /// </summary>
    protected void Page_Load(object sender, EventArgs e)
    {
        if ((Request.Params.Get("StaffID") != null) && (Request.Params.Get("StaffRoleID") != null) && (Request.Params.Get("LangID") != null))
        {
            try
            {
                dbShopId = System.Configuration.ConfigurationSettings.AppSettings["DBShopID"];
                defaultInv = int.Parse(dbShopId);
            }
            catch (Exception)
            {
            }

            StringBuilder str = new StringBuilder();
            int number;
            str.Append("{");
            // Values that do not parse become 0 in the script object, so the client always gets a
            // number here; for example StaffID=abc gives "staffId":0.
            str.Append("\"staffId\":" + (int.TryParse(Request.Params.Get("StaffID"), out number) ? number : 0));
            str.Append(",\"staffRole\":" + (int.TryParse(Request.Params.Get("StaffRoleID"), out number) ? number : 0));
            str.Append(",\"langId\":" + langId);
            str.Append(",\"dbShopId\":" + dbShopId);
            str.Append(",\"docStatus\":0");
            str.Append("}");

            Require_Var.Text = ("<script type=\"text/javascript\"> require_var = " + str.ToString() + "</script>");

            try
            {
                // From here on, a failure in the connection, in the ID parsing or in the format
                // lookup is only logged under StockCountDaily and the page goes on loading.
                conn = dbUtil.EstablishConnection();

                staffRole = Convert.ToInt32(Request.Params.Get("StaffRoleID"));
                staffId = Convert.ToInt32(Request.Params.Get("StaffID"));
                langId = Convert.ToInt32(Request.Params.Get("LangID"));

                // Fills formatClass for the language; the culture string, the date format and the
                // quantity format used later all come from it.
                posUtil.FormatParam(ref formatClass,langId, conn);

                culture = new CultureInfo(formatClass.CultureString);
            }
            catch (Exception ex)
            {
                LoggingErrorMessage.LoggingErrorMessage.WriteErrorLog(Server.MapPath("../LogFiles") + Path.DirectorySeparatorChar, "StockCountDaily", "PageLoad", ex.ToString());
            }

            // The pickers are filled only on the first request; on postbacks they keep their items
            // and selections from view state.
            if (!IsPostBack)
            {
                BindInv();
                BindDateDropDownlist();

                GetStockCountDate();
            }
        }
        else
        {
            Response.Write("<script type=\"text/javascript\">window.close();</script>");
        }
    }

    /// <summary>
    /// Column headers are the texts of lbl_4_1 to lbl_4_7, so the export is in the page's language.
    /// </summary>
    protected void ExportStockExcel_Click(object sender, EventArgs e)
    {
        DataTable dt = new DataTable();
        //Add columns name
        dt.Columns.Add(lbl_4_1.Text);
        dt.Columns.Add(lbl_4_2.Text);
        dt.Columns.Add(lbl_4_3.Text);
        dt.Columns.Add(lbl_4_4.Text);
        dt.Columns.Add(lbl_4_5.Text);
        dt.Columns.Add(lbl_4_6.Text);
        dt.Columns.Add(lbl_4_7.Text);

        DataTable dtStock = GetStock();
        if (dtStock != null)
        {
            // Only the live daily view has a Summary column; a saved document gives detail rows
            // instead.
            if (dtStock.Columns.Contains("Summary"))
            {
                for (int i = 0; i < dtStock.Rows.Count; i++)
                {
                    DataRow drStock = dtStock.Rows[i];
                    DataRow dr = dt.NewRow();
                    // The row number is the source index plus one.
                    dr[0] = (i + 1);
                    dr[1] = drStock["MaterialCode"].ToString();
                    dr[2] = drStock["MaterialName"].ToString();
                    dr[3] = POSInventoryStockCardModule.StockCardModule.ConvertMaterialAmountInStockCountToStockCountUnit(dtStock, i, "Summary").ToString(formatClass.MaterialQtyFormat, culture);
                    // The live view has no counted amount, so columns 4 and 5 are filled with
                    // zeros.
                    dr[4] = (0);
                    dr[5] = (0);
                    dr[6] = drStock["StockCountUnitName"];
                    dt.Rows.Add(dr);
                }
            }
            else
            {
                for (int i = 0; i < dtStock.Rows.Count; i++)
                {
                    DataRow drStock = dtStock.Rows[i];
                    // The left join yields one row with an empty ProductAmount when a document has
                    // no detail lines; such rows are skipped, and because the number comes from
                    // the source index, the numbering can skip values.
                    if (drStock.IsNull("ProductAmount"))
                    {
                        continue;
                    }
                    DataRow dr = dt.NewRow();

                    decimal discount = Convert.ToDecimal(drStock["ProductDiscount"]);
                    // An amount of -1 is taken as 0; for example ProductDiscount 5 with
                    // ProductAmount 8 gives a difference of 3, and with ProductAmount -1 it gives
                    // -5.
                    decimal totalQty = Convert.ToDecimal(drStock["ProductAmount"]) == -1 ? 0 : Convert.ToDecimal(drStock["ProductAmount"]);
                    decimal difference = totalQty - discount;

                    dr[0] = (i + 1);
                    dr[1] = drStock["MaterialCode"];
                    dr[2] = drStock["MaterialName"];
                    dr[3] = discount.ToString(formatClass.MaterialQtyFormat, culture);
                    dr[4] = totalQty.ToString(formatClass.MaterialQtyFormat, culture);
                    dr[5] = difference.ToString(formatClass.MaterialQtyFormat, culture);
                    dr[6] = drStock["UnitName"];
                    dt.Rows.Add(dr);
                }
            }
        }

        // The table goes out together with the text of lbl_1_1.
        ExportDataTableToCSV.ExportDataToCSV(dt, lbl_1_1.Text);
    }
    #endregion

    #region Event handler
    /// <summary>
    /// Reads the shop from ddlInv and the document from the DocumentID hidden field; a document ID
    /// of 0 means the live count for today.
    /// </summary>
    DataTable GetStock()
    {
        DataTable dt = null;
        int shopId = int.Parse(ddlInv.SelectedValue);
        // A null hidden value is treated as "0"; text that is not a number throws here.
        int documentId = int.Parse((DocumentID.Value != null) ? DocumentID.Value : "0");

        if (documentId != 0)
        {
            bool isHistory = false;
            MySqlParameter shopIDParam = new MySqlParameter("@shopId", shopId);
            MySqlParameter docIDParam = new MySqlParameter("@documentId", documentId);
            //check whether docdetailtemp holds rows for this document
            MySqlCommand command = new MySqlCommand(String.Format(@" SELECT COUNT(*) FROM DocDetailTemp 
                                                                     WHERE DocumentID=@documentId 
                                                                     AND ShopID=@shopId"), conn);
            command.Parameters.Add(docIDParam);
            command.Parameters.Add(shopIDParam);
            MySqlDataReader rdr = command.ExecuteReader();
            while (rdr.Read())
            {
                if (rdr.GetInt32(0) > 0)
                {
                    isHistory = true;
                }
            }
            if (rdr != null)
            {
                rdr.Close();
            }
            //get data from docdetailtemp or docdetail
            command = new MySqlCommand(String.Format(@"SELECT a.DocumentStatus, b.ProductDiscount, b.ProductAmount, b.UnitName, c.MaterialCode, c.MaterialName 
                                                       FROM Document a 
                                                       LEFT JOIN {0} b 
                                                       ON a.DocumentID=b.DocumentID 
                                                       AND a.ShopID=b.ShopID 
                                                       LEFT JOIN Materials c 
                                                       ON b.ProductID=c.MaterialID 
                                                       WHERE a.DocumentID=@documentId 
                                                       AND a.ShopID=@shopId 
                                                       ORDER BY c.MaterialCode ASC, MaterialName ASC", isHistory ? " DocDetailTemp " : " DocDetail "), conn);
            // Both parameter objects are added again to the second command, so it filters on the
            // same document and shop as the count query.
            command.Parameters.Add(docIDParam);
            command.Parameters.Add(shopIDParam);
            rdr = command.ExecuteReader();
            dt = new DataTable();
            dt.Load(rdr);
            if (rdr != null)
            {
                rdr.Close();
            }
        }
        else
        {
            // Gets the stock count columns first, because the daily view is built from them for
            // the chosen shop at the current time.
            DataTable dtColumn = POSInventoryStockCardModule.StockCardModule.StockCountColumn(dbUtil, conn);
            dt = POSInventoryStockCardModule.StockCardModule.DailyStockCountViewDetail(dbUtil, conn, dtColumn, shopId, DateTime.Now, 1, 1, 1, 1, "1");
        }
        return dt;
    }

    /// <summary>
    /// Closes the connection that Page_Load opened, once per request.
    /// </summary>
    protected void Page_Unload(object sender, EventArgs e)
    {
        conn.Close();
    }

    /// <summary>
    /// Flags the last day of the month and sets the count date to the current time in the
    /// configured full date format.
    /// </summary>
    protected void GetStockCountDate()
    {
        int year, month, lastDayOfMonth;
        year = DateTime.Now.Year;
        month = DateTime.Now.Month;
        lastDayOfMonth = DateTime.DaysInMonth(year, month);

        // On the last day of the month (for example 30 April, where DaysInMonth gives 30), the
        // lbl_3_28 text is shown in an error-styled span; on any other day the label is cleared.
        if (DateTime.Today == new DateTime(year, month, lastDayOfMonth))
        {
            lblMonthCount.Text = "<span class=\"ui-state-error\" style=\"font-size:1.2em; padding:1%;\">" + lbl_3_28.Text + "</span>";
        }
        else
        {
            lblMonthCount.Text = "";
        }

        txtLastCountDate.Text = DateTime.Now.ToString(formatClass.FullDateFormat, culture);
    }

    /// <summary>
    /// Sets the date culture before building the lists, then by default selects day 1 through the
    /// last day of the current month, with both month and year set to the current ones.
    /// </summary>
    protected void BindDateDropDownlist()
    {
        DateDropdownItem.dateProvider = culture;

        DateDropdownItem.CreateDateDropdownList(ref ddlDateFrom);
        DateDropdownItem.CreateDateDropdownList(ref ddlDateTo);
        ddlDateFrom.SelectedValue = "1";
        // The day count is written without padding, for example "31", so it must match the day
        // items exactly.
        ddlDateTo.SelectedValue = String.Format("{0:0}", DateTime.DaysInMonth(DateTime.Now.Year, DateTime.Now.Month));

        DateDropdownItem.CreateMonthDropdownList(ref ddlMonthFrom);
        DateDropdownItem.CreateMonthDropdownList(ref ddlMonthTo);
        // Month values are unpadded numbers such as "3", so the month items must use the same
        // form.
        ddlMonthFrom.SelectedValue = DateTime.Now.Month.ToString();
        ddlMonthTo.SelectedValue = DateTime.Now.Month.ToString();

        DateDropdownItem.CreateYearDropdownList(ref ddlYearFrom);
        DateDropdownItem.CreateYearDropdownList(ref ddlYearTo);
        ddlYearFrom.SelectedValue = DateTime.Now.ToString("yyyy", dateProvider);
        ddlYearTo.SelectedValue = DateTime.Now.ToString("yyyy", dateProvider);
    }

    /// <summary>
    /// Fills the report and stock history inventory lists with the same entries and selects the
    /// configured shop in both.
    /// </summary>
    public void BindInv()
    {
        // Reads StaffRoleID straight from the request, so text that is not a number throws here
        // and not in the logged block of Page_Load.
        List<Shop_Data> inventories = ClsWebInventory.Shops.GetInventoryViewForStock(dbUtil, conn, int.Parse(Request.Params.Get("StaffRoleID")));
        if (inventories.Count > 0)
        {
            for (int i = 0; i <= inventories.Count - 1; i++)
            {
                // Report drop down 
                System.Web.UI.WebControls.ListItem item = new System.Web.UI.WebControls.ListItem();
                item.Text = inventories[i].ProductLevelName;
                item.Value = inventories[i].ProductLevelID.ToString();
                // The same ListItem object is added to both lists.
                ddlInv.Items.Add(item);

                // Stock History drop down 
                ddlInvHistory.Items.Add(item);
            }
        }
        else
        {
            // With no inventories for the role, the only entry is the product level of the
            // configured shop.
            ProductLevel product = new ProductLevel();
            product.GetProductLevel(conn, defaultInv);
            System.Web.UI.WebControls.ListItem item = new System.Web.UI.WebControls.ListItem();
            item.Text = product.ProductLevelName;
            item.Value = product.ProductLevelId.ToString();
            ddlInv.Items.Add(item);
            ddlInvHistory.Items.Add(item);
        }
        
        // Report DDL
        ddlInv.SelectedValue = defaultInv.ToString();
        
        // Stock History DDL
        ddlInvHistory.SelectedValue = defaultInv.ToString();
    }

    /// <summary>
    /// Runs before Page_Load, so langId and the label texts are ready before the script object and
    /// the export headers use them.
    /// </summary>
    protected override void OnInit(EventArgs e)
    {
        if (Request.Params.Get("LangID") != null)
        {
            langId = int.Parse(Request.Params.Get("LangID"));
        }
        Translate();
    }
    /// <summary>
    /// Fills the labels of groups 1 to 4 of screen 20005 from Language_03.xml under Resources in
    /// the application folder, the N-th text of group G going to lbl_G_N.
    /// </summary>
    protected void Translate()
    {
        string FileXML = "Language_03.xml";
        string pathPrefix = Request.PhysicalApplicationPath;
        FileXML = pathPrefix + Path.DirectorySeparatorChar + "Resources" + Path.DirectorySeparatorChar + FileXML;

        List<pRoMiSeLanguage.Language_Data> list = pRoMiSeLanguage.pRoMiSeLanguage.ListLangInfo(20005, 1, -1, langId, FileXML);
        int i = 1;
        foreach (pRoMiSeLanguage.Language_Data info in list)
        {
            try
            {
                System.Web.UI.WebControls.Label lblControl = (System.Web.UI.WebControls.Label)this.FindControl("lbl_1_" + i); 
                lblControl.Text = info.Lang;

                // i moves on only after an assignment succeeds, so if lbl_G_N does not exist or is
                // not a Label, that text and every later text of the group is left unused.
                i++;
            }
            catch
            {
                ;
            }
        }
        // Group 2 follows the same numbering from lbl_2_1.
        list = pRoMiSeLanguage.pRoMiSeLanguage.ListLangInfo(20005, 2, -1, langId, FileXML);
        i = 1;
        foreach (pRoMiSeLanguage.Language_Data info in list)
        {
            try
            {
                System.Web.UI.WebControls.Label lblControl = (System.Web.UI.WebControls.Label)this.FindControl("lbl_2_" + i);
                lblControl.Text = info.Lang;

                i++;
            }
            catch
            {
                ;
            }
        }
        list = pRoMiSeLanguage.pRoMiSeLanguage.ListLangInfo(20005, 3, -1, langId, FileXML);
        i = 1;
        foreach (pRoMiSeLanguage.Language_Data info in list)
        {
            try
            {
                System.Web.UI.WebControls.Label lblControl = (System.Web.UI.WebControls.Label)this.FindControl("lbl_3_" + i);
                lblControl.Text = info.Lang;
                i++;
            }
            catch
            {
                ;
            }
        }
        list = pRoMiSeLanguage.pRoMiSeLanguage.ListLangInfo(20005, 4, -1, langId, FileXML);
        i = 1;
        foreach (pRoMiSeLanguage.Language_Data info in list)
        {
            try
            {
                System.Web.UI.WebControls.Label lblControl = (System.Web.UI.WebControls.Label)this.FindControl("lbl_4_" + i);
                lblControl.Text = info.Lang;

                i++;
            }
            catch
            {
                ;
            }
        }
    }
    #endregion

}
