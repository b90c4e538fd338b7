<%@ Page Language="C#" AutoEventWireup="true" CodeBehind="LEvaluate.aspx.cs" Inherits="Web.wx.admin.LEvaluate" %>
<%@ Register Assembly="System.Web.DataVisualization" Namespace="System.Web.UI.DataVisualization.Charting" TagPrefix="asp" %>
<!DOCTYPE html>
<html>
<head id="Head1" runat="server"><meta charset="utf-8" /><title>维修评价统计</title><link rel="stylesheet" href="/css/site.css" /></head>
<body>
<form id="form1" runat="server">
<h4>维修评价统计</h4>
<div>
    <asp:Button ID="btEvaluate" runat="server" Text="逾期未评价的自动好评" OnClick="BtEvaluateClick" CausesValidation="false" OnClientClick="return confirm('把超过规定天数未评价的完成报修设为好评？');" />
</div>
<div>
    维修人员 <asp:DropDownList ID="ddlRepairman" runat="server" />
    日期 <asp:TextBox ID="date1" runat="server" Width="90" />
    <asp:RequiredFieldValidator ID="RequiredFieldValidator4" runat="server" ControlToValidate="date1" Display="Dynamic" ErrorMessage="*" />
    <asp:RegularExpressionValidator ID="RegularExpressionValidator5" runat="server" ControlToValidate="date1" ValidationExpression="^\d{4}-\d{1,2}-\d{1,2}$" Display="Dynamic" ErrorMessage="日期格式 yyyy-MM-dd" />
    至 <asp:TextBox ID="date2" runat="server" Width="90" />
    <asp:RequiredFieldValidator ID="RequiredFieldValidator5" runat="server" ControlToValidate="date2" Display="Dynamic" ErrorMessage="*" />
    <asp:RegularExpressionValidator ID="RegularExpressionValidator6" runat="server" ControlToValidate="date2" ValidationExpression="^\d{4}-\d{1,2}-\d{1,2}$" Display="Dynamic" ErrorMessage="日期格式 yyyy-MM-dd" />
    <asp:Button ID="btQuery1" runat="server" Text="统计" OnClick="BtnQueryClick" />
</div>
<asp:GridView ID="GridView1" runat="server" AutoGenerateColumns="true" OnRowDataBound="GridView1RowDataBound" OnRowCreated="GridView1RowCreated" />
<table><tr><td id="rank" runat="server"><asp:Chart ID="Chart1" runat="server" /></td></tr></table>
<div>
    <asp:Button ID="btPrintView" runat="server" Text="打印预览" OnClick="BtPrintViewClick" Visible="false" />
    <asp:Button ID="btExcel" runat="server" Text="导出Excel" OnClick="BtExcelClick" Visible="false" />
</div>
</form>
</body>
</html>
