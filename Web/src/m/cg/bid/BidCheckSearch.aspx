<%@ Page Language="C#" AutoEventWireup="true" CodeBehind="BidCheckSearch.aspx.cs" Inherits="Web.m.cg.bid.BidCheckSearch" %>
<!DOCTYPE html>
<html>
<head id="Head1" runat="server"><meta charset="utf-8" /><title>竞争性采购记录</title><link rel="stylesheet" href="/css/site.css" /><meta name="viewport" content="width=device-width, initial-scale=1" /></head>
<body>
<form id="fom" runat="server">
    <div><asp:HyperLink ID="HyperLink3" runat="server" NavigateUrl="/m/Main.aspx" Text="返回" /> <b>竞争性采购审核审批记录</b></div>
    <asp:DataList ID="dlShow" runat="server" OnItemCommand="DlShowItemCommand" Width="100%">
        <ItemTemplate>
            <div style="border-bottom:1px solid #ccc;padding:4px">
                <asp:Label ID="lbAppiouid" runat="server" Text='<%# Eval("bidid") %>' />
                <asp:LinkButton ID="lbtShow" runat="server" CommandName="show" Text='<%# Eval("bidnoticetitle") %>' CausesValidation="false" />
                <div><%# Eval("department") %> <%# Eval("managername") %> <%# Eval("state") %></div>
            </div>
        </ItemTemplate>
    </asp:DataList>
    <asp:Panel ID="plList" runat="server" Visible="false">
        <div>编号：<asp:Label ID="lbAppiouid" runat="server" /> <asp:Button ID="btBack" runat="server" Text="返回" OnClick="BtBackClick" /></div>
        <div>项目名称：<asp:Label ID="lbTitle" runat="server" /></div>
        <div>采购方案：<asp:BulletedList ID="blFangan" runat="server" DisplayMode="LinkButton" OnClick="BlFujianClick" /></div>
        <div>代理机构：<asp:Label ID="lbBidagent" runat="server" />　联系人：<asp:Label ID="lbContacts" runat="server" />　电话：<asp:Label ID="lbBidagenttel" runat="server" />　邮箱：<asp:Label ID="lbBidagentemail" runat="server" /></div>
        <div>公告编号：<asp:Label ID="lbBidnoticeid" runat="server" />　<asp:HyperLink ID="hlBidWeb" runat="server" Text="公告网址" Target="_blank" /></div>
        <div>公告附件：<asp:BulletedList ID="blFujian" runat="server" DisplayMode="LinkButton" OnClick="BlFujianClick" /></div>
        <div>公告日期：<asp:Label ID="lbBiddatestar" runat="server" />　开标日期：<asp:Label ID="lbBidopendate" runat="server" /></div>
        <div>中标单位：<asp:Label ID="lbWinbider" runat="server" />　中标价：<asp:Label ID="lbWinbidprice" runat="server" /></div>
        <div>中标通知：<asp:BulletedList ID="blWinbidnotice" runat="server" DisplayMode="LinkButton" OnClick="BlFujianClick" /></div>
        <div>状态：<asp:Label ID="lbState" runat="server" />　采购人：<asp:Label ID="lbManager" runat="server" /> <asp:Label ID="lbManagername" runat="server" />　<asp:Label ID="lbManagertime" runat="server" /></div>
        <div><asp:Label ID="lbCheckTitle" runat="server" Text="审核流程" /><asp:Label ID="lbCheckerCount" runat="server" Text="0" Style="display:none" />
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
        </div>
    </asp:Panel>
</form>
</body>
</html>
