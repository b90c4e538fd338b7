<%@ Page Language="C#" AutoEventWireup="true" CodeBehind="QuotaContentAdd.aspx.cs" Inherits="Web.zb.show.quota.QuotaContentAdd" %>
<!DOCTYPE html>
<html>
<head id="Head1" runat="server"><meta charset="utf-8" /><title>分配指标</title><link rel="stylesheet" href="/css/site.css" />
</head>
<body>
<form id="fom" runat="server">
<h4>分配指标</h4>
<p><asp:LinkButton ID="linklist" runat="server" Text="返回指标分配" OnClick="LinkListAddClick" CausesValidation="false" /></p>
<p><asp:Label ID="LbYears" runat="server" />年 编号 <asp:Label ID="LbIouId" runat="server" /> <asp:Label ID="LbTitle" runat="server" />
   金额 <asp:Label ID="LbSum" runat="server" /> 已分配 <asp:Label ID="LbUsed" runat="server" /> 未分配 <asp:Label ID="LbRemain" runat="server" /></p>
<table class="form">
    <tr><td>预算单位</td><td><asp:DropDownList ID="DdlAgency" runat="server" /></td></tr>
    <tr><td>支付方式</td><td><asp:DropDownList ID="DdlDisburseType" runat="server" /></td></tr>
    <tr><td>经济分类</td><td><asp:DropDownList ID="DdlEconomicCategory" runat="server" /></td></tr>
    <tr><td>功能分类</td><td><asp:DropDownList ID="DdlFunctionalCategory" runat="server" /></td></tr>
    <tr><td>资金性质</td><td><asp:DropDownList ID="DdlFundCategory" runat="server" /></td></tr>
    <tr><td>金额（元）</td><td><asp:TextBox ID="TbMoney" runat="server" />
        <asp:RequiredFieldValidator ID="RequiredFieldValidator1" runat="server" ControlToValidate="TbMoney" Display="Dynamic" ErrorMessage="请填写金额" />
        <asp:RegularExpressionValidator ID="RegularExpressionValidator1" runat="server" ControlToValidate="TbMoney" ValidationExpression="^\d+(\.\d{1,2})?$" Display="Dynamic" ErrorMessage="请填写数字" /></td></tr>
    <tr><td>使用方向</td><td><asp:TextBox ID="TbNote" runat="server" Width="300" /></td></tr>
    <tr><td></td><td><asp:Button ID="btAdd" runat="server" Text="分配" OnClick="BtAddClick" /></td></tr>
</table>
<p><asp:Label ID="LbMessage" runat="server" /></p>
</form>
</body>
</html>
