<%@ Page Language="C#" AutoEventWireup="true" CodeBehind="BidCheck1.aspx.cs" Inherits="Web.m.cg.bid.BidCheck1" %>
<!DOCTYPE html>
<html>
<head id="Head1" runat="server"><meta charset="utf-8" /><title>竞争性采购审核</title><link rel="stylesheet" href="/css/site.css" /><meta name="viewport" content="width=device-width, initial-scale=1" /></head>
<body>
<form id="fom" runat="server">
    <div><asp:HyperLink ID="HyperLink3" runat="server" NavigateUrl="/m/Main.aspx" Text="返回首页" /> <b>竞争性采购审核</b></div>
    <div><a href="BidCheckSearch.aspx?t=1">审核记录</a></div>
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
        <div>编号：<asp:Label ID="lbAppiouid" runat="server" /> <asp:Button ID="btBack" runat="server" Text="返回" OnClick="BtBackClick" CausesValidation="false" /></div>
        <div>项目名称：<asp:Label ID="lbTitle" runat="server" />　部门：<asp:Label ID="lbDepartment" runat="server" /></div>
        <div><asp:Label ID="lbFujian" runat="server" Text="采购方案：" /><asp:BulletedList ID="BulletedList1" runat="server" DisplayMode="LinkButton" OnClick="BulletedList1Click" /></div>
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
        <table id="tableChecking" runat="server" visible="false">
            <tr><td>审核意见</td><td><asp:RadioButtonList ID="rblAudited" runat="server" RepeatDirection="Horizontal"><asp:ListItem Value="审核通过" Text="审核通过" Selected="True" /><asp:ListItem Value="审核未通过" Text="审核未通过" /></asp:RadioButtonList></td></tr>
            <tr><td>留言</td><td><asp:TextBox ID="tbChecknote" runat="server" TextMode="MultiLine" Rows="3" /></td></tr>
            <tr><td></td><td><asp:Button ID="btTijiao" runat="server" Text="提交" OnClick="BtTijiaoClick" /></td></tr>
        </table>
    </asp:Panel>
</form>
</body>
</html>
