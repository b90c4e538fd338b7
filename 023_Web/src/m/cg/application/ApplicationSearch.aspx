<%@ Page Language="C#" AutoEventWireup="true" CodeBehind="ApplicationSearch.aspx.cs" Inherits="Web.m.cg.application.ApplicationSearch" %>
<!DOCTYPE html>
<html>
<head id="Head1" runat="server"><meta charset="utf-8" /><title></title><link rel="stylesheet" href="/css/site.css" /></head>
<body>
<form id="fom" runat="server">
    <asp:HyperLink ID="HyperLink3" runat="server" />
    <asp:DataList ID="dlShow" runat="server" OnItemCommand="DlShowItemCommand"><ItemTemplate><%# Container.DataItem %></ItemTemplate></asp:DataList>
    <asp:Panel ID="plList" runat="server" />
    <asp:Label ID="lbAppiouid" runat="server" />
    <asp:Label ID="lbTitle" runat="server" />
    <asp:Label ID="lbBudget" runat="server" />
    <asp:Label ID="lbStaffid" runat="server" />
    <asp:Label ID="lbStaff" runat="server" />
    <asp:Label ID="lbApplicationdate" runat="server" />
    <asp:Label ID="lbState" runat="server" />
    <asp:Label ID="lbFujian" runat="server" />
    <asp:BulletedList ID="BulletedList1" runat="server" OnClick="BulletedList1Click" />
    <asp:DataList ID="dlList" runat="server"><ItemTemplate><%# Container.DataItem %></ItemTemplate></asp:DataList>
    <asp:Label ID="lbCheckTitle" runat="server" />
    <asp:Label ID="lbCheckerCount" runat="server" />
    <asp:DataList ID="dlCheck" runat="server" OnItemDataBound="DlCheckItemDataBound"><ItemTemplate><%# Container.DataItem %></ItemTemplate></asp:DataList>
    <asp:Button ID="btDel" runat="server" Text="btDel" OnClick="BtDelClick" />
    <asp:Button ID="btEdit" runat="server" Text="btEdit" OnClick="BtEditClick" />
    <asp:Button ID="btBack" runat="server" Text="btBack" OnClick="BtBackClick" />
    <asp:ImageButton ID="imgBHome" runat="server" ImageUrl="/images/blank.gif" AlternateText="imgBHome" OnClick="ImgBHomeClick" />
    <asp:ImageButton ID="imgBExit" runat="server" ImageUrl="/images/blank.gif" AlternateText="imgBExit" OnClick="ImgBExitClick" />
</form>
</body>
</html>
