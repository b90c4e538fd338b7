<%@ Page Language="C#" AutoEventWireup="true" CodeBehind="AttendanceList.aspx.cs" Inherits="Web.kq.show.AttendanceList" %>
<!DOCTYPE html>
<html>
<head id="Head1" runat="server"><meta charset="utf-8" /><title>我的考勤统计</title></head>
<body>
<form id="fom" runat="server">
<h4>我的考勤统计</h4>
日期 <asp:TextBox ID="date1" runat="server" Width="90" />
至 <asp:TextBox ID="date2" runat="server" Width="90" />
<asp:Button ID="tijiao" runat="server" Text="查询" OnClick="TijiaoClick" />
<asp:RequiredFieldValidator ID="RequiredFieldValidator1" runat="server" ControlToValidate="date1" Display="Dynamic" ErrorMessage="必填" />
<asp:RequiredFieldValidator ID="RequiredFieldValidator2" runat="server" ControlToValidate="date2" Display="Dynamic" ErrorMessage="必填" />
<asp:RegularExpressionValidator ID="RegularExpressionValidator1" runat="server" ControlToValidate="date1" ValidationExpression="^\d{4}-\d{2}-\d{2}$" Display="Dynamic" ErrorMessage="日期格式：2024-01-31" />
<asp:RegularExpressionValidator ID="RegularExpressionValidator2" runat="server" ControlToValidate="date2" ValidationExpression="^\d{4}-\d{2}-\d{2}$" Display="Dynamic" ErrorMessage="日期格式：2024-01-31" />
<div><asp:GridView ID="GridView2" runat="server" AutoGenerateColumns="true" OnRowDataBound="GridView2RowDataBound" OnRowCreated="GridView2RowCreated" Visible="false" /></div>
<asp:Button ID="btPrintViewAll" runat="server" Text="打印预览" OnClick="BtPrintViewAllClick" Visible="false" CausesValidation="false" />
<asp:Button ID="btexcel" runat="server" Text="导出Excel" OnClick="BtExcelClick" Visible="false" CausesValidation="false" />
<asp:Label ID="lbMessage" runat="server" />
</form>
</body>
</html>
