<%@ Page Language="C#" AutoEventWireup="true" CodeBehind="DepartmentKh.aspx.cs" Inherits="Web.kh.show.DepartmentKh" %>
<%@ Register Assembly="System.Web.DataVisualization" Namespace="System.Web.UI.DataVisualization.Charting" TagPrefix="asp" %>
<!DOCTYPE html>
<html>
<head id="Head1" runat="server"><meta charset="utf-8" /><title>部门考核结果</title></head>
<body>
<form id="fom" runat="server">
<h4>部门考核结果</h4>
结果类别 <asp:RadioButtonList ID="RadioButtonList1" runat="server" RepeatDirection="Horizontal" RepeatLayout="Flow"><asp:ListItem Value="0" Selected="True">最终结果</asp:ListItem><asp:ListItem Value="1">考核得分</asp:ListItem><asp:ListItem Value="2">评价汇总</asp:ListItem><asp:ListItem Value="-1">评价明细</asp:ListItem></asp:RadioButtonList>
考核周期 <asp:DropDownList ID="ddlYear1" runat="server" />
至 <asp:DropDownList ID="ddlYear2" runat="server" />
所属机构 <asp:DropDownList ID="ddlDepartment" runat="server" />
人员编号/姓名 <asp:TextBox ID="tbStaff" runat="server" />
<asp:Button ID="tijiao" runat="server" Text="查询" OnClick="TijiaoClick" />
<asp:Label ID="lbRowscountview" runat="server" />
<asp:RequiredFieldValidator ID="RequiredFieldValidator1" runat="server" ControlToValidate="tbNum" Display="Dynamic" ErrorMessage="必填" />
<asp:RegularExpressionValidator ID="RegularExpressionValidator1" runat="server" ControlToValidate="tbNum" ValidationExpression="^[1-9]\d{0,3}$" Display="Dynamic" ErrorMessage="格式不正确" />
每页行数 <asp:TextBox ID="tbNum" runat="server" Width="40" Text="20" />
<asp:Button ID="btnQuery" runat="server" Text="查询" OnClick="TijiaoClick" />
<asp:Panel ID="Panel1" runat="server">
    <div><asp:GridView ID="GridView1" runat="server" AutoGenerateColumns="true" OnRowDataBound="GridView1RowDataBound" OnRowCreated="GridView1RowCreated" /></div>
</asp:Panel>
<table><tr><td id="allowpage" runat="server">
</td></tr></table>
<asp:Panel ID="plOutput" runat="server" Visible="false">
    <asp:Button ID="btPrintView" runat="server" Text="打印预览" OnClick="BtPrintViewClick" CausesValidation="false" />
    <asp:Button ID="btToExcel" runat="server" Text="导出Excel" OnClick="BtToExcelClick" CausesValidation="false" />
</asp:Panel>
<div id="tongji" runat="server" visible="false"><table><tr><td id="rank" runat="server"></td><td><asp:Chart ID="Chart1" runat="server" /></td></tr></table></div>
</form>
</body>
</html>
