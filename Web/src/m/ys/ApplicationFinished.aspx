<%@ Page Language="C#" AutoEventWireup="true" CodeBehind="ApplicationFinished.aspx.cs" Inherits="Web.m.ys.ApplicationFinished" %>
<!DOCTYPE html>
<html>
<head id="Head1" runat="server"><meta charset="utf-8" /><meta name="viewport" content="width=device-width, initial-scale=1" /><title>已完成</title><link rel="stylesheet" href="/css/site.css" />
<style>.item { border-bottom: 1px solid #ccc; padding: 4px 0; }</style>
</head>
<body>
<form id="fom" runat="server">
<div>
    <asp:ImageButton ID="imgBHome" runat="server" ImageUrl="/images/blank.gif" AlternateText="主页" OnClick="ImgBHomeClick" CausesValidation="false" />
    <asp:Label ID="lbbiaoti" runat="server" />
    <asp:ImageButton ID="imgBExit" runat="server" ImageUrl="/images/blank.gif" AlternateText="退出" OnClick="ImgBExitClick" CausesValidation="false" />
</div>
<div><asp:HyperLink ID="HyperLink1" runat="server" NavigateUrl="~/m/ys/Application.aspx" Text="提交申请" /> | <asp:HyperLink ID="HyperLink2" runat="server" NavigateUrl="~/m/ys/ApplicationSearch.aspx" Text="我的申请" /> | <asp:HyperLink ID="HyperLink3" runat="server" NavigateUrl="~/m/ys/ApplicationFinished.aspx" Text="已完成" /></div>
<asp:Panel ID="Panelview" runat="server">
    <asp:DataList ID="DataList1" runat="server" OnItemCommand="DataList1ItemCommand">
        <ItemTemplate><div class="item">
            <asp:LinkButton ID="lbtView" runat="server" CommandName="view" CausesValidation="false"><%# HttpUtility.HtmlEncode(Convert.ToString(Eval("name"))) %></asp:LinkButton><br />
            编号 <asp:Label ID="Labela1" runat="server" Text='<%# Eval("id") %>' /> <%# Eval("staffname") %> <%# Eval("applicationtime") %>
            <%# Eval("pagetype") %> <%# Eval("pagedouble") %> <%# Eval("pagenumber") %>页 <%# Eval("state") %>
        </div></ItemTemplate>
    </asp:DataList>
</asp:Panel>
<asp:Panel ID="PanelEdit" runat="server" Visible="false">
    <p>编号 <asp:Label ID="lbId" runat="server" /> <asp:Label ID="lbState" runat="server" /></p>
    <p><asp:Label ID="lbName" runat="server" /></p>
    <asp:BulletedList ID="BulletedList1" runat="server" DisplayMode="LinkButton" OnClick="BulletedList1Click" />
    <p><asp:Label ID="lbPagetype" runat="server" /> <asp:Label ID="lbPagedouble" runat="server" />
       <asp:Label ID="lbEachnumber" runat="server" /> × <asp:Label ID="lbCopyiesnumber" runat="server" /> = <asp:Label ID="lbPagenumber" runat="server" />页</p>
    <asp:DataList ID="DataList2" runat="server">
        <ItemTemplate><div class="item"><%# Eval("operationtime") %> <%# Eval("staffname") %> <%# Eval("operation") %> <%# HttpUtility.HtmlEncode(Convert.ToString(Eval("remarks"))) %></div></ItemTemplate>
    </asp:DataList>
    <asp:Button ID="btBack" runat="server" Text="返回" OnClick="BtBackClick" CausesValidation="false" />
</asp:Panel>
</form>
</body>
</html>
