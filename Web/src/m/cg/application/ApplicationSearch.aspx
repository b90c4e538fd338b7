<%@ Page Language="C#" AutoEventWireup="true" CodeBehind="ApplicationSearch.aspx.cs" Inherits="Web.m.cg.application.ApplicationSearch" %>
<!DOCTYPE html>
<html>
<head id="Head1" runat="server"><meta charset="utf-8" /><title>我的申请</title><link rel="stylesheet" href="/css/site.css" /><meta name="viewport" content="width=device-width, initial-scale=1" /></head>
<body>
<form id="fom" runat="server">
    <div><asp:HyperLink ID="HyperLink3" runat="server" NavigateUrl="Application.aspx" Text="新的申请" /> <b>我的申请</b>
        <asp:ImageButton ID="imgBHome" runat="server" ImageUrl="~/images/blank.gif" AlternateText="首页" OnClick="ImgBHomeClick" />
        <asp:ImageButton ID="imgBExit" runat="server" ImageUrl="~/images/blank.gif" AlternateText="退出" OnClick="ImgBExitClick" /></div>
    <asp:DataList ID="dlShow" runat="server" OnItemCommand="DlShowItemCommand" Width="100%">
        <ItemTemplate>
            <div style="border-bottom:1px solid #ccc;padding:4px">
                <asp:Label ID="lbAppiouid" runat="server" Text='<%# Eval("appiouid") %>' />
                <asp:LinkButton ID="lbtShow" runat="server" CommandName="show" Text='<%# Eval("title") %>' CausesValidation="false" />
                <div><%# Eval("budget") %> <%# Eval("applicationdate") %> <%# Eval("state") %></div>
            </div>
        </ItemTemplate>
    </asp:DataList>
    <asp:Panel ID="plList" runat="server" Visible="false">
        <div>申请编号：<asp:Label ID="lbAppiouid" runat="server" /></div>
        <div>项目名称：<asp:Label ID="lbTitle" runat="server" /></div>
        <div>预估金额：<asp:Label ID="lbBudget" runat="server" /> 元</div>
        <div>申请人：<asp:Label ID="lbStaffid" runat="server" /> <asp:Label ID="lbStaff" runat="server" /></div>
        <div>申请时间：<asp:Label ID="lbApplicationdate" runat="server" /></div>
        <div>状态：<asp:Label ID="lbState" runat="server" /></div>
        <div><asp:Label ID="lbFujian" runat="server" Text="附件：" Visible="false" /><asp:BulletedList ID="BulletedList1" runat="server" DisplayMode="LinkButton" OnClick="BulletedList1Click" /></div>
        <div>采购清单：<asp:DataList ID="dlList" runat="server">
            <ItemTemplate><div><%# Eval("project") %> × <%# Eval("number") %> <%# Eval("unit") %>，单价 <%# Eval("price") %>，合计 <%# Eval("total") %></div></ItemTemplate>
        </asp:DataList></div>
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
        <div><asp:Button ID="btEdit" runat="server" Text="修改" OnClick="BtEditClick" Visible="false" /> <asp:Button ID="btDel" runat="server" Text="删除" OnClick="BtDelClick" Visible="false" OnClientClick="return confirm('删除该申请？');" /> <asp:Button ID="btBack" runat="server" Text="返回" OnClick="BtBackClick" /></div>
    </asp:Panel>
</form>
</body>
</html>
