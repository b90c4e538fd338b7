<%@ Page Language="C#" AutoEventWireup="true" CodeBehind="LStorageEditSearch.aspx.cs" Inherits="Web.sb.admin.LStorageEditSearch" %>
<!DOCTYPE html>
<html>
<head id="Head1" runat="server"><meta charset="utf-8" /><title>库存变更记录</title><link rel="stylesheet" href="/css/site.css" /></head>
<body>
<form id="form1" runat="server">
<h4>库存变更记录</h4>
<div>
    <asp:RadioButtonList ID="rbl1" runat="server" RepeatDirection="Horizontal" RepeatLayout="Flow">
        <asp:ListItem Value="未审核">未审核</asp:ListItem>
        <asp:ListItem Value="审核通过" Selected="True">审核通过</asp:ListItem>
        <asp:ListItem Value="未通过">审核未通过</asp:ListItem>
    </asp:RadioButtonList>
    提交人 <asp:DropDownList ID="ddlManager" runat="server" />
    审核人 <asp:DropDownList ID="ddlChecder" runat="server" />
    设备编号 <asp:TextBox ID="tbDevicenumber" runat="server" />
    <asp:RegularExpressionValidator ID="RegularExpressionValidator2" runat="server" ControlToValidate="tbDevicenumber" Display="Dynamic" ValidationExpression="^[^'&quot;&lt;&gt;]{0,200}$" ErrorMessage="不能含引号和尖括号" />
    时间 <asp:TextBox ID="date1" runat="server" Width="90" />
    <asp:RequiredFieldValidator ID="RequiredFieldValidator4" runat="server" ControlToValidate="date1" Display="Dynamic" ErrorMessage="请输入日期" />
    <asp:RegularExpressionValidator ID="RegularExpressionValidator5" runat="server" ControlToValidate="date1" Display="Dynamic" ValidationExpression="^\d{4}-\d{1,2}-\d{1,2}$" ErrorMessage="格式：yyyy-MM-dd" />
    至 <asp:TextBox ID="date2" runat="server" Width="90" />
    <asp:RequiredFieldValidator ID="RequiredFieldValidator5" runat="server" ControlToValidate="date2" Display="Dynamic" ErrorMessage="请输入日期" />
    <asp:RegularExpressionValidator ID="RegularExpressionValidator6" runat="server" ControlToValidate="date2" Display="Dynamic" ValidationExpression="^\d{4}-\d{1,2}-\d{1,2}$" ErrorMessage="格式：yyyy-MM-dd" />
    <asp:Button ID="Button1" runat="server" Text="查询" OnClick="BtnQueryClick" />
</div>
<div id="divSearch" runat="server" visible="false">在结果中搜索 <asp:TextBox ID="tbSearch" runat="server" /> <asp:Button ID="btSearch" runat="server" Text="搜索" OnClick="BtSearchClick" CausesValidation="false" /></div>
<asp:GridView ID="GridView1" runat="server" AutoGenerateColumns="true" OnRowCreated="GridView1RowCreated" OnRowDataBound="GridView1RowDataBound" />
<asp:Button ID="btExcel" runat="server" Text="导出Excel" OnClick="BtExcelClick" Visible="false" CausesValidation="false" />
</form>
</body>
</html>
