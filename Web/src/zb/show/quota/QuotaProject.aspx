<%@ Page Language="C#" AutoEventWireup="true" CodeBehind="QuotaProject.aspx.cs" Inherits="Web.zb.show.quota.QuotaProject" %>
<!DOCTYPE html>
<html>
<head id="Head1" runat="server"><meta charset="utf-8" /><title>新建指标文件</title><link rel="stylesheet" href="/css/site.css" />
</head>
<body>
<form id="fom" runat="server">
<h4>新建指标文件</h4>
<p><asp:LinkButton ID="linklist" runat="server" Text="返回指标文件列表" OnClick="LinkListBackListClick" CausesValidation="false" /></p>
<table class="form">
    <tr><td>年度</td><td><div id="DivYears" runat="server"><asp:DropDownList ID="DdlYears" runat="server" /></div></td></tr>
    <tr><td>项目名称</td><td><asp:TextBox ID="tbTitle" runat="server" MaxLength="100" Width="300" />
        <asp:RequiredFieldValidator ID="RequiredFieldValidator2" runat="server" ControlToValidate="tbTitle" Display="Dynamic" ErrorMessage="请填写项目名称" /></td></tr>
    <tr><td>金额（元）</td><td><asp:TextBox ID="TbMoney" runat="server" />
        <asp:RequiredFieldValidator ID="RequiredFieldValidator1" runat="server" ControlToValidate="TbMoney" Display="Dynamic" ErrorMessage="请填写金额" />
        <asp:RegularExpressionValidator ID="RegularExpressionValidator1" runat="server" ControlToValidate="TbMoney" ValidationExpression="^\d+(\.\d{1,2})?$" Display="Dynamic" ErrorMessage="请填写数字" /></td></tr>
    <tr><td>备注</td><td><asp:TextBox ID="TbNote" runat="server" TextMode="MultiLine" Rows="3" Columns="50" /></td></tr>
    <tr><td></td><td><asp:Button ID="BtAdd" runat="server" Text="添加" OnClick="BtAddClick" /></td></tr>
</table>
<p><asp:Label ID="LbMessage" runat="server" /> <asp:Label ID="LbIouid" runat="server" />
    <asp:Button ID="SetQuota" runat="server" Text="分配指标" OnClick="SetQuota_Click" Visible="false" CausesValidation="false" /></p>
</form>
</body>
</html>
