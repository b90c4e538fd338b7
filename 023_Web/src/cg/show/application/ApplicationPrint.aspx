<%@ Page Language="C#" AutoEventWireup="true" CodeBehind="ApplicationPrint.aspx.cs" Inherits="Web.cg.show.application.ApplicationPrint" %>
<!DOCTYPE html>
<html>
<head id="Head1" runat="server"><meta charset="utf-8" /><title></title><link rel="stylesheet" href="/css/site.css" /></head>
<body>
<form id="form1" runat="server">
    <asp:Label ID="lbTitle" runat="server" />
    <asp:Label ID="lbAppiouid" runat="server" />
    <asp:Label ID="lbBudget" runat="server" />
    <asp:Label ID="lbStaffid" runat="server" />
    <asp:Label ID="lbStaff" runat="server" />
    <asp:Label ID="lbApplicationdate" runat="server" />
    <asp:Label ID="lbState" runat="server" />
    <asp:Label ID="lbFujian" runat="server" />
    <asp:BulletedList ID="BulletedList1" runat="server" />
    <asp:GridView ID="gvAppList" runat="server" OnRowCreated="GvAppListRowCreated" />
    <asp:Label ID="lbCheckTitle" runat="server" />
    <asp:Label ID="lbCheckerCount" runat="server" />
    <asp:DataList ID="dlCheck" runat="server" OnItemDataBound="DlCheckItemDataBound"><ItemTemplate><%# Container.DataItem %></ItemTemplate></asp:DataList>
</form>
</body>
</html>
