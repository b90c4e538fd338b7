<%@ Page Language="C#" AutoEventWireup="true" CodeBehind="ContractView.aspx.cs" Inherits="Web.cg.show.contract.ContractView" %>
<!DOCTYPE html>
<html>
<head id="Head1" runat="server"><meta charset="utf-8" /><title>合同信息</title><link rel="stylesheet" href="/css/site.css" /></head>
<body>
<form id="fom" runat="server">
    <table>
        <tr><td colspan="2"><b><asp:Label ID="lbTitle1" runat="server" /></b></td></tr>
        <tr><td>编号</td><td><asp:Label ID="lbid" runat="server" />　合同编号：<asp:Label ID="lbOtherid" runat="server" /></td></tr>
        <tr><td>合同名称</td><td><asp:Label ID="lbTitle" runat="server" /></td></tr>
        <tr><td>合同草案</td><td><asp:BulletedList ID="blPlan" runat="server" DisplayMode="LinkButton" OnClick="BlFujianClick" /></td></tr>
        <tr><td>供应商</td><td><asp:Label ID="lbCompany" runat="server" />　执照：<asp:Label ID="lbBusinesslicense" runat="server" />　签字人：<asp:Label ID="lbConsigner" runat="server" /></td></tr>
        <tr><td>联系</td><td><asp:Label ID="lbLiaison" runat="server" />　电话：<asp:Label ID="lbTel" runat="server" />　邮箱：<asp:Label ID="lbEmail" runat="server" />　地址：<asp:Label ID="lbAddress" runat="server" /></td></tr>
        <tr><td>银行</td><td><asp:Label ID="lbDepositbank" runat="server" />　<asp:Label ID="lbBankaccount" runat="server" /></td></tr>
        <tr><td>合同文本</td><td><asp:BulletedList ID="blFujian" runat="server" DisplayMode="LinkButton" OnClick="BlFujianClick" /></td></tr>
        <tr><td>金额</td><td><asp:Label ID="lbPrice" runat="server" /> 元（<asp:Label ID="lbNumChinese" runat="server" />）</td></tr>
        <tr><td>签订</td><td><asp:Label ID="lbSignname" runat="server" />　<asp:Label ID="lbSigndate" runat="server" /> 至 <asp:Label ID="lbEnddate" runat="server" /></td></tr>
        <tr><td>验收/审计</td><td><asp:Label ID="lbCheckState" runat="server" /> / <asp:Label ID="LbAudit" runat="server" /></td></tr>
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
