<%@ Page Language="C#" AutoEventWireup="true" CodeBehind="BidView.aspx.cs" Inherits="Web.cg.show.bid.BidView" %>
<!DOCTYPE html>
<html>
<head id="Head1" runat="server"><meta charset="utf-8" /><title></title><link rel="stylesheet" href="/css/site.css" /></head>
<body>
<form id="fom" runat="server">
    <table id="table_NoticeView" runat="server"><tr><td></td></tr></table>
    <asp:Label ID="lbTitle1" runat="server" />
    <asp:Label ID="lbBidid" runat="server" />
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
    <asp:Label ID="lbNumChinese" runat="server" />
    <asp:BulletedList ID="blWinbidnotice" runat="server" />
    <asp:Label ID="lbState" runat="server" />
    <asp:Label ID="lbManager" runat="server" />
    <asp:Label ID="lbManagername" runat="server" />
    <asp:Label ID="lbManagertime" runat="server" />
    <asp:Label ID="lbCheckTitle" runat="server" />
    <asp:Label ID="lbCheckerCount" runat="server" />
    <asp:DataList ID="dlCheck" runat="server" OnItemDataBound="DlCheckItemDataBound"><ItemTemplate><%# Container.DataItem %></ItemTemplate></asp:DataList>
</form>
</body>
</html>
