<%@ Page Language="C#" AutoEventWireup="true" CodeBehind="SearchQuotaUsed.aspx.cs" Inherits="Web.zb.show.search.SearchQuotaUsed" %>
<!DOCTYPE html>
<html>
<head id="Head1" runat="server"><meta charset="utf-8" /><title></title><link rel="stylesheet" href="/css/site.css" /></head>
<body>
<form id="fom" runat="server">
    <asp:LinkButton ID="linklist" runat="server" Text="linklist" OnClick="LinkListClick" />
    <div id="DivTitle" runat="server"></div>
    <asp:Label ID="LbIouId" runat="server" />
    <asp:Label ID="LbTitle" runat="server" />
    <asp:Label ID="LbNote" runat="server" />
    <asp:Label ID="LbQuotaId" runat="server" />
    <asp:Label ID="LbSum" runat="server" />
    <asp:Label ID="LbRemain" runat="server" />
    <div id="divSearch" runat="server"></div>
    <asp:TextBox ID="tbSearch" runat="server" />
    <asp:Button ID="btSearch" runat="server" Text="btSearch" OnClick="BtSearchClick" />
    <asp:GridView ID="GridView1" runat="server" OnRowDataBound="GridView1RowDataBound" OnRowCreated="GridView1RowCreated" />
    <asp:Button ID="BtExcel" runat="server" Text="BtExcel" OnClick="BtExcelClick" />
</form>
</body>
</html>
