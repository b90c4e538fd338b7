<%@ Page Language="C#" AutoEventWireup="true" CodeBehind="BidCheckSearch.aspx.cs" Inherits="Web.m.cg.bid.BidCheckSearch" %>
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
    <asp:BulletedList ID="blFangan" runat="server" />
    <asp:Label ID="lbBidagent" runat="server" />
    <asp:Label ID="lbContacts" runat="server" />
    <asp:Label ID="lbBidagenttel" runat="server" />
    <asp:Label ID="lbBidagentemail" runat="server" />
    <asp:Label ID="lbBidnoticeid" runat="server" />
    <asp:BulletedList ID="blFujian" runat="server" OnClick="BlFujianClick" />
    <asp:HyperLink ID="hlBidWeb" runat="server" />
    <asp:Label ID="lbBiddatestar" runat="server" />
    <asp:Label ID="lbBidopendate" runat="server" />
    <asp:Label ID="lbWinbider" runat="server" />
    <asp:Label ID="lbWinbidprice" runat="server" />
    <asp:BulletedList ID="blWinbidnotice" runat="server" />
    <asp:Label ID="lbState" runat="server" />
    <asp:Label ID="lbManager" runat="server" />
    <asp:Label ID="lbManagername" runat="server" />
    <asp:Label ID="lbManagertime" runat="server" />
    <asp:Label ID="lbCheckTitle" runat="server" />
    <asp:Label ID="lbCheckerCount" runat="server" />
    <asp:DataList ID="dlCheck" runat="server" OnItemDataBound="DlCheckItemDataBound"><ItemTemplate><%# Container.DataItem %></ItemTemplate></asp:DataList>
    <asp:Button ID="btBack" runat="server" Text="btBack" OnClick="BtBackClick" />
</form>
</body>
</html>
