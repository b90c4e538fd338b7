<%@ Page Language="C#" AutoEventWireup="true" CodeBehind="Notice.aspx.cs" Inherits="Web.m.Notice" %>
<!DOCTYPE html>
<html>
<head id="Head1" runat="server"><meta charset="utf-8" /><meta name="viewport" content="width=device-width, initial-scale=1" /><title>通知公告</title>
<link rel="stylesheet" href="/css/site.css" /></head>
<body>
<form id="fom" runat="server">
<h3><asp:Label ID="lbbiaoti" runat="server" Text="通知公告" /></h3>
<asp:ImageButton ID="imgBHome" runat="server" ImageUrl="/images/blank.gif" AlternateText="首页" OnClick="ImgBHomeClick" />
<asp:ImageButton ID="imgBExit" runat="server" ImageUrl="/images/blank.gif" AlternateText="退出" OnClick="ImgBExitClick" />
<asp:DataList ID="DataList1" runat="server" Width="100%" OnItemCommand="DataList1ItemCommand">
    <ItemTemplate>
        <asp:Label ID="id" runat="server" Text='<%# Eval("id") %>' style="display:none" />
        <asp:LinkButton ID="lbTitle" runat="server" CommandName="View" Text='<%# Eval("noticetitle") %>' />
        <span><%# Eval("noticedate") %></span>
    </ItemTemplate>
</asp:DataList>
<table id="view" runat="server" visible="false" style="width:100%">
    <tr><td><h3 id="viewbiaoti" runat="server"></h3></td></tr>
    <tr><td><div id="viewneirong" runat="server"></div></td></tr>
    <tr><td><asp:Label ID="lbFujian" runat="server" Text="附件：" />
        <asp:BulletedList ID="BulletedList1" runat="server" DisplayMode="LinkButton" OnClick="BulletedList1Click" /></td></tr>
    <tr><td><asp:Label ID="lbNoticemanages" runat="server" /> <asp:Label ID="lbNoticedate" runat="server" /></td></tr>
    <tr><td><asp:Button ID="btBack" runat="server" Text="返回" OnClick="BtBackClick" /></td></tr>
</table>
</form>
</body>
</html>
