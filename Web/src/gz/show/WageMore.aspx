<%@ Page Language="C#" AutoEventWireup="true" CodeBehind="WageMore.aspx.cs" Inherits="Web.gz.show.WageMore" %>
<!DOCTYPE html>
<html>
<head id="Head1" runat="server"><meta charset="utf-8" /><title>工资明细查询</title></head>
<body>
<form id="fom" runat="server">
<div><asp:Button ID="btjinqi" runat="server" Text="近期工资条" OnClick="BtJinqiClick" CausesValidation="false" /></div>
<div>工资类别：<asp:RadioButtonList ID="rblProjectA" runat="server" RepeatDirection="Horizontal" AutoPostBack="true" OnSelectedIndexChanged="RblProjectASelectedIndexChanged" CausesValidation="false" /></div>
<asp:Panel ID="pnSearch" runat="server">
    日期 <asp:TextBox ID="date1" runat="server" Width="90" /><asp:RequiredFieldValidator ID="RequiredFieldValidator1" runat="server" ControlToValidate="date1" Display="Dynamic" ErrorMessage="请输入日期" /><asp:RegularExpressionValidator ID="RegularExpressionValidator1" runat="server" ControlToValidate="date1" ValidationExpression="^\d{4}-\d{2}-\d{2}$" Display="Dynamic" ErrorMessage="日期格式：2024-01-31" />
    至 <asp:TextBox ID="date2" runat="server" Width="90" /><asp:RequiredFieldValidator ID="RequiredFieldValidator2" runat="server" ControlToValidate="date2" Display="Dynamic" ErrorMessage="请输入日期" /><asp:RegularExpressionValidator ID="RegularExpressionValidator2" runat="server" ControlToValidate="date2" ValidationExpression="^\d{4}-\d{2}-\d{2}$" Display="Dynamic" ErrorMessage="日期格式：2024-01-31" />
    <asp:Button ID="tijiao" runat="server" Text="查询" OnClick="TijiaoClick" />
    <asp:Label ID="lbMessage" runat="server" />
</asp:Panel>
<asp:Panel ID="pnBefore" runat="server" Visible="false">
    <h4 style="text-align:center"><asp:Label ID="lbbiaoti" runat="server" /></h4>
    <asp:GridView ID="GridView2" runat="server" AutoGenerateColumns="true" OnRowDataBound="GridView1RowDataBound" OnRowCreated="GridView1RowCreated" />
    <asp:Button ID="btPrintViewAll" runat="server" Text="打印预览" OnClick="BtPrintViewAllClick" CausesValidation="false" />
    <asp:Button ID="btexcel" runat="server" Text="导出Excel" OnClick="BtExcelClick" CausesValidation="false" />
</asp:Panel>
</form>
</body>
</html>
