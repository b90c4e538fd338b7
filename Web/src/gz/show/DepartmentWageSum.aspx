<%@ Page Language="C#" AutoEventWireup="true" CodeBehind="DepartmentWageSum.aspx.cs" Inherits="Web.gz.show.DepartmentWageSum" %>
<!DOCTYPE html>
<html>
<head id="Head1" runat="server"><meta charset="utf-8" /><title>部门工资汇总</title></head>
<body>
<form id="fom" runat="server">
<h4>部门工资汇总</h4>
<div>工资类别：<asp:RadioButtonList ID="rblProjectA" runat="server" RepeatDirection="Horizontal" AutoPostBack="true" OnSelectedIndexChanged="RblProjectASelectedIndexChanged" CausesValidation="false" /></div>
<asp:Panel ID="pnAll" runat="server">
<div>统计方式：<asp:RadioButtonList ID="rbWageType" runat="server" RepeatDirection="Horizontal"><asp:ListItem Value="汇总查询" Selected="True">汇总查询</asp:ListItem><asp:ListItem Value="月平均查询">月平均查询</asp:ListItem></asp:RadioButtonList></div>
<div>
    所属机构 <asp:DropDownList ID="ddlDepartment" runat="server" />
    人员编号/姓名 <asp:TextBox ID="tbStaff" runat="server" Width="100" /><asp:RegularExpressionValidator ID="RegularExpressionValidator6" runat="server" ControlToValidate="tbStaff" ValidationExpression="^[^&lt;&gt;]*$" Display="Dynamic" ErrorMessage="含有不允许的字符" />
    日期 <asp:TextBox ID="date1" runat="server" Width="90" /><asp:RequiredFieldValidator ID="RequiredFieldValidator4" runat="server" ControlToValidate="date1" Display="Dynamic" ErrorMessage="请输入日期" /><asp:RegularExpressionValidator ID="RegularExpressionValidator4" runat="server" ControlToValidate="date1" ValidationExpression="^\d{4}-\d{2}-\d{2}$" Display="Dynamic" ErrorMessage="日期格式：2024-01-31" />
    至 <asp:TextBox ID="date2" runat="server" Width="90" /><asp:RequiredFieldValidator ID="RequiredFieldValidator5" runat="server" ControlToValidate="date2" Display="Dynamic" ErrorMessage="请输入日期" /><asp:RegularExpressionValidator ID="RegularExpressionValidator5" runat="server" ControlToValidate="date2" ValidationExpression="^\d{4}-\d{2}-\d{2}$" Display="Dynamic" ErrorMessage="日期格式：2024-01-31" />
    <asp:Button ID="btQuery1" runat="server" Text="查询" OnClick="BtnQueryClick" />
    <asp:Label ID="lbRowscountview" runat="server" />
</div>
<asp:Panel ID="PlList" runat="server" Visible="false">
<h4><asp:Label ID="lbbiaoti" runat="server" /></h4>
<table><tr><td>
<asp:GridView ID="GridView1" runat="server" AutoGenerateColumns="true" OnRowDataBound="GridView1RowDataBound" OnRowCreated="GridView1RowCreated" />
</td></tr><tr><td id="allowpage" runat="server"></td></tr></table>
<asp:Button ID="btPrintView" runat="server" Text="打印预览" OnClick="BtPrintViewClick" CausesValidation="false" />
<asp:Button ID="btExcel" runat="server" Text="导出Excel" OnClick="BtExcelClick" CausesValidation="false" />
</asp:Panel>
</asp:Panel>
</form>
</body>
</html>
