<%@ Page Language="C#" AutoEventWireup="true" CodeBehind="SearchQuotaProject.aspx.cs" Inherits="Web.zb.show.search.SearchQuotaProject" %>
<!DOCTYPE html>
<html>
<head id="Head1" runat="server"><meta charset="utf-8" /><title></title><link rel="stylesheet" href="/css/site.css" /></head>
<body>
<form id="fom" runat="server">
    <asp:DropDownList ID="ddlYears" runat="server" OnSelectedIndexChanged="DdlYearsSelectedIndexChanged" AutoPostBack="true" />
    <div id="divSearch" runat="server"></div>
    <asp:TextBox ID="tbSearch" runat="server" />
    <asp:Button ID="btSearch" runat="server" Text="btSearch" OnClick="BtSearchClick" />
    <asp:GridView ID="GridView1" runat="server" OnRowDataBound="GridView1RowDataBound" OnRowCreated="GridView1RowCreated" OnSelectedIndexChanging="GridView1SelectedIndexChanging" />
    <asp:Button ID="BtExcel" runat="server" Text="BtExcel" OnClick="BtExcelClick" />
</form>
</body>
</html>
