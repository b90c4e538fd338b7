<%@ Page Language="C#" AutoEventWireup="true" CodeBehind="PaySearch.aspx.cs" Inherits="Web.cg.show.pay.PaySearch" %>
<!DOCTYPE html>
<html>
<head id="Head1" runat="server"><meta charset="utf-8" /><title></title><link rel="stylesheet" href="/css/site.css" /></head>
<body>
<form id="fom" runat="server">
    <asp:Panel ID="pnApp" runat="server" />
    <asp:DropDownList ID="DdlType" runat="server" />
    <asp:DropDownList ID="ddlFunds" runat="server" />
    <asp:DropDownList ID="DdlDepartment" runat="server" />
    <asp:DropDownList ID="ddlDate" runat="server" />
    <asp:TextBox ID="tbApp" runat="server" />
    <asp:TextBox ID="tbCompany" runat="server" />
    <asp:Button ID="btQuery2" runat="server" Text="btQuery2" />
    <asp:Label ID="lbbiaoti" runat="server" />
    <div id="divSearch" runat="server"></div>
    <asp:TextBox ID="tbSearch" runat="server" />
    <asp:Button ID="btSearch" runat="server" Text="btSearch" OnClick="BtSearchClick" />
    <asp:GridView ID="GridView1" runat="server" OnRowDataBound="GridView1RowDataBound" OnRowCreated="GridView1RowCreated" OnSelectedIndexChanging="GridView1SelectedIndexChanging" />
    <asp:Button ID="BtExcel" runat="server" Text="BtExcel" OnClick="BtExcelClick" />
    <div id="thisBG" runat="server"></div>
    <div id="showMask" runat="server"></div>
    <asp:Label ID="lbConId" runat="server" />
    <asp:Label ID="lbTiTle" runat="server" />
    <asp:Label ID="lbFundsview" runat="server" />
    <div id="divPlan" runat="server"></div>
    <asp:GridView ID="gvPayPlan" runat="server" />
    <asp:GridView ID="GridView2" runat="server" OnRowCreated="GridView2RowCreated" />
    <asp:Literal ID="Literal1" runat="server" />
</form>
</body>
</html>
