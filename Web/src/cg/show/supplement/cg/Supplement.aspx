<%@ Page Language="C#" AutoEventWireup="true" CodeBehind="Supplement.aspx.cs" Inherits="Web.cg.show.supplement.cg.Supplement" %>
<!DOCTYPE html>
<html>
<head id="Head1" runat="server"><meta charset="utf-8" /><title>采购补录</title><link rel="stylesheet" href="/css/site.css" /></head>
<body>
<form id="fom" runat="server">
<div id="zong" runat="server">
    <div><asp:LinkButton ID="linklist" runat="server" Text="补录查询" OnClick="LinkListAddClick" CausesValidation="false" /></div>
    <h3>采购补录</h3>
    <table>
        <tr><td>采购日期</td><td><asp:TextBox ID="tbAppDate" runat="server" /><asp:RegularExpressionValidator ID="RegularExpressionValidator5" runat="server" ControlToValidate="tbAppDate" ValidationGroup="add" ValidationExpression="^\d{4}-\d{1,2}-\d{1,2}$" Display="Dynamic" ErrorMessage="日期格式为 2024-01-31" /></td></tr>
        <tr><td>采购部门</td><td><asp:DropDownList ID="DdlDepartment" runat="server" /></td></tr>
        <tr><td>项目名称</td><td><asp:TextBox ID="tbTitle" runat="server" Width="300" /><asp:RequiredFieldValidator ID="RequiredFieldValidator9" runat="server" ControlToValidate="tbTitle" ValidationGroup="add" Display="Dynamic" ErrorMessage="请填写项目名称" /></td></tr>
        <tr><td></td><td><asp:Button ID="btAddList" runat="server" Text="下一步" OnClick="BtAddListClick" ValidationGroup="add" /></td></tr>
    </table>
</div>
</form>
</body>
</html>
