<%@ Page Language="C#" AutoEventWireup="true" CodeBehind="BidView.aspx.cs" Inherits="Web.cg.show.bid.BidView" %>
<!DOCTYPE html>
<html>
<head id="Head1" runat="server"><meta charset="utf-8" /><title>竞争性采购信息</title><link rel="stylesheet" href="/css/site.css" /></head>
<body>
<form id="fom" runat="server">
    <table id="table_NoticeView" runat="server">
        <tr><td colspan="2"><b><asp:Label ID="lbTitle1" runat="server" /></b></td></tr>
        <tr><td>编号</td><td><asp:Label ID="lbBidid" runat="server" /></td></tr>
        <tr><td>项目名称</td><td><asp:Label ID="lbTitle" runat="server" /></td></tr>
        <tr><td>采购方案</td><td><asp:BulletedList ID="blFangan" runat="server" DisplayMode="LinkButton" OnClick="BlFujianClick" /></td></tr>
        <tr><td>代理机构</td><td><asp:Label ID="lbBidagent" runat="server" />　联系人：<asp:Label ID="lbContacts" runat="server" />　电话：<asp:Label ID="lbBidagenttel" runat="server" />　邮箱：<asp:Label ID="lbBidagentemail" runat="server" /></td></tr>
        <tr><td>公告文号</td><td><asp:Label ID="lbBidnoticeid" runat="server" /> <asp:HyperLink ID="hlBidWeb" runat="server" Text="公告网址" Target="_blank" /></td></tr>
        <tr><td>公告附件</td><td><asp:BulletedList ID="blFujian" runat="server" DisplayMode="LinkButton" OnClick="BlFujianClick" /></td></tr>
        <tr><td>公告日期</td><td><asp:Label ID="lbBiddatestar" runat="server" />　评审日期：<asp:Label ID="lbBidopendate" runat="server" /></td></tr>
        <tr><td>中标单位</td><td><asp:Label ID="lbWinbider" runat="server" /></td></tr>
        <tr><td>中标价</td><td><asp:Label ID="lbWinbidprice" runat="server" /> 元（<asp:Label ID="lbNumChinese" runat="server" />）</td></tr>
        <tr><td>中标通知</td><td><asp:BulletedList ID="blWinbidnotice" runat="server" DisplayMode="LinkButton" OnClick="BlFujianClick" /></td></tr>
        <tr><td>状态</td><td><asp:Label ID="lbState" runat="server" /></td></tr>
        <tr><td>采购人</td><td><asp:Label ID="lbManager" runat="server" /> <asp:Label ID="lbManagername" runat="server" />　<asp:Label ID="lbManagertime" runat="server" /></td></tr>
        <tr><td><asp:Label ID="lbCheckTitle" runat="server" Text="审核流程" /></td><td><asp:Label ID="lbCheckerCount" runat="server" Text="0" Style="display:none" />
<asp:DataList ID="dlCheck" runat="server" OnItemDataBound="DlCheckItemDataBound">
    <ItemTemplate>
        <asp:Image ID="Image1" runat="server" ImageUrl="~/images/blank.gif" />
        <asp:Label ID="lbcheckername" runat="server" Text='<%# Eval("checkername") %>' Visible="false" />
        <asp:Label ID="lbcheckdecided" runat="server" Text='<%# Eval("checkdecided") %>' Visible="false" />
        <asp:Label ID="lbchecknote" runat="server" Text='<%# Eval("checknote") %>' Visible="false" />
        <asp:Label ID="lbchecktime" runat="server" Text='<%# Eval("checktime") %>' Visible="false" />
        <asp:Label ID="lbShow" runat="server" />
        <asp:Image ID="Image2" runat="server" ImageUrl="~/images/blank.gif" />
        <asp:Panel ID="plCheckOver" runat="server" Visible="false">审核结束</asp:Panel>
    </ItemTemplate>
</asp:DataList>
        </td></tr>
    </table>
</form>
</body>
</html>
