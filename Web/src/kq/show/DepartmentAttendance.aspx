<%@ Page Language="C#" AutoEventWireup="true" CodeBehind="DepartmentAttendance.aspx.cs" Inherits="Web.kq.show.DepartmentAttendance" %>
<!DOCTYPE html>
<html>
<head id="Head1" runat="server"><meta charset="utf-8" /><title>部门打卡记录</title></head>
<body>
<form id="fom" runat="server">
<h4>部门打卡记录</h4>
<asp:Panel ID="pnAll" runat="server">
    所属机构 <asp:DropDownList ID="ddlDepartment" runat="server" />
    人员编号/姓名 <asp:TextBox ID="tbStaff" runat="server" />
    <asp:RegularExpressionValidator ID="RegularExpressionValidator6" runat="server" ControlToValidate="tbStaff" ValidationExpression="^[^&lt;&gt;]*$" Display="Dynamic" ErrorMessage="含有不允许的字符" />
    日期 <asp:TextBox ID="date1" runat="server" Width="90" />
    <asp:RequiredFieldValidator ID="RequiredFieldValidator4" runat="server" ControlToValidate="date1" Display="Dynamic" ErrorMessage="必填" />
    <asp:RegularExpressionValidator ID="RegularExpressionValidator4" runat="server" ControlToValidate="date1" ValidationExpression="^\d{4}-\d{2}-\d{2}$" Display="Dynamic" ErrorMessage="日期格式：2024-01-31" />
    至 <asp:TextBox ID="date2" runat="server" Width="90" />
    <asp:RequiredFieldValidator ID="RequiredFieldValidator5" runat="server" ControlToValidate="date2" Display="Dynamic" ErrorMessage="必填" />
    <asp:RegularExpressionValidator ID="RegularExpressionValidator5" runat="server" ControlToValidate="date2" ValidationExpression="^\d{4}-\d{2}-\d{2}$" Display="Dynamic" ErrorMessage="日期格式：2024-01-31" />
    每页行数 <asp:TextBox ID="tbNum" runat="server" Width="40" Text="20" />
    <asp:RequiredFieldValidator ID="RequiredFieldValidator1" runat="server" ControlToValidate="tbNum" Display="Dynamic" ErrorMessage="必填" />
    <asp:RegularExpressionValidator ID="RegularExpressionValidator1" runat="server" ControlToValidate="tbNum" ValidationExpression="^[1-9]\d{0,3}$" Display="Dynamic" ErrorMessage="格式不正确" />
    <asp:Button ID="btnQuery" runat="server" Text="查询" OnClick="BtnQueryClick" />
    <asp:Label ID="lbRowscountview" runat="server" />
    <div><asp:GridView ID="GridView1" runat="server" AutoGenerateColumns="true" OnRowDataBound="GridView1RowDataBound" OnRowCreated="GridView1RowCreated" /></div>
    <table><tr><td id="allowpage" runat="server">
    </td></tr></table>
    <asp:Panel ID="plOutput" runat="server" Visible="false">
        <asp:Button ID="btPrintView" runat="server" Text="打印预览" OnClick="BtPrintViewClick" CausesValidation="false" />
        <asp:Button ID="btExcel" runat="server" Text="导出Excel" OnClick="BtExcelClick" CausesValidation="false" />
    </asp:Panel>
</asp:Panel>
</form>
</body>
</html>
