<%@ Page Language="C#" AutoEventWireup="true" CodeFile="DailyStock.aspx.cs" Inherits="Inventory_DailyStock" %>
<!DOCTYPE html>
<html>
<head runat="server">
    <title>Daily stock</title>
</head>
<body>
    <form id="form1" runat="server">
        <asp:Literal ID="Require_Var" runat="server" />
        <h1><asp:Label ID="lbl_1_1" runat="server" Text="Daily stock" /></h1>
        <asp:Label ID="lblMonthCount" runat="server" />
        <asp:Label ID="lbl_3_28" runat="server" Text="Today is the monthly stock count day" Visible="false" />
        <p>
            <asp:TextBox ID="txtLastCountDate" runat="server" />
            <asp:DropDownList ID="ddlInv" runat="server" />
            <asp:HiddenField ID="DocumentID" runat="server" Value="0" />
            <asp:Button ID="ExportStockExcel" runat="server" Text="CSV" OnClick="ExportStockExcel_Click" />
        </p>
        <p>
            <asp:DropDownList ID="ddlInvHistory" runat="server" />
            <asp:DropDownList ID="ddlDateFrom" runat="server" />
            <asp:DropDownList ID="ddlMonthFrom" runat="server" />
            <asp:DropDownList ID="ddlYearFrom" runat="server" />
            <asp:DropDownList ID="ddlDateTo" runat="server" />
            <asp:DropDownList ID="ddlMonthTo" runat="server" />
            <asp:DropDownList ID="ddlYearTo" runat="server" />
        </p>
        <table>
            <tr>
                <th><asp:Label ID="lbl_4_1" runat="server" Text="No." /></th>
                <th><asp:Label ID="lbl_4_2" runat="server" Text="Code" /></th>
                <th><asp:Label ID="lbl_4_3" runat="server" Text="Material" /></th>
                <th><asp:Label ID="lbl_4_4" runat="server" Text="Stock" /></th>
                <th><asp:Label ID="lbl_4_5" runat="server" Text="Counted" /></th>
                <th><asp:Label ID="lbl_4_6" runat="server" Text="Difference" /></th>
                <th><asp:Label ID="lbl_4_7" runat="server" Text="Unit" /></th>
            </tr>
        </table>
    </form>
</body>
</html>
