<%@ Page Language="C#" AutoEventWireup="true" CodeBehind="LoginAttendance.aspx.cs" Inherits="Web.kq.admin.LoginAttendance" %>
<!DOCTYPE html>
<html>
<head id="Head1" runat="server"><meta charset="utf-8" /><title>打卡记录</title></head>
<body>
<form id="form1" runat="server">
<h4>打卡记录</h4>
<div>
    每页 <asp:TextBox ID="tbNum" runat="server" Text="20" Width="40" /><asp:RequiredFieldValidator ID="RequiredFieldValidator1" runat="server" ControlToValidate="tbNum" Display="Dynamic" ErrorMessage="请输入每页行数" /><asp:RegularExpressionValidator ID="RegularExpressionValidator1" runat="server" ControlToValidate="tbNum" ValidationExpression="^[1-9]\d{0,3}$" Display="Dynamic" ErrorMessage="请输入整数" /> 行
    所属机构 <asp:DropDownList ID="ddlDepartment" runat="server" />
    人员编号/姓名 <asp:TextBox ID="tbStaff" runat="server" Width="100" />
    日期 <asp:TextBox ID="date1" runat="server" Width="90" /><asp:RequiredFieldValidator ID="RequiredFieldValidator4" runat="server" ControlToValidate="date1" Display="Dynamic" ErrorMessage="请输入日期" /><asp:RegularExpressionValidator ID="RegularExpressionValidator4" runat="server" ControlToValidate="date1" ValidationExpression="^\d{4}-\d{2}-\d{2}$" Display="Dynamic" ErrorMessage="日期格式：2024-01-31" />
    至 <asp:TextBox ID="date2" runat="server" Width="90" /><asp:RequiredFieldValidator ID="RequiredFieldValidator5" runat="server" ControlToValidate="date2" Display="Dynamic" ErrorMessage="请输入日期" /><asp:RegularExpressionValidator ID="RegularExpressionValidator5" runat="server" ControlToValidate="date2" ValidationExpression="^\d{4}-\d{2}-\d{2}$" Display="Dynamic" ErrorMessage="日期格式：2024-01-31" />
    <asp:Button ID="btnQuery" runat="server" Text="查询" OnClick="BtnQueryClick" />
    <asp:Label ID="lbRowscountview" runat="server" />
</div>
<table><tr><td>
<asp:GridView ID="GridView1" runat="server" AutoGenerateColumns="true" OnRowDataBound="GridView1RowDataBound" OnRowCreated="GridView1RowCreated">
    <Columns>
        <asp:TemplateField>
            <HeaderTemplate><asp:CheckBox ID="CheckBox2" runat="server" AutoPostBack="true" OnCheckedChanged="CheckBox2CheckedChanged" Text="全选" /></HeaderTemplate>
            <ItemTemplate><asp:CheckBox ID="CheckBox1" runat="server" /></ItemTemplate>
        </asp:TemplateField>
    </Columns>
</asp:GridView>
</td></tr><tr><td id="allowpage" runat="server"></td></tr></table>
<asp:Button ID="btDelAll" runat="server" Text="删除选中记录" OnClick="BtDelAllClick" Visible="false" CausesValidation="false" OnClientClick="return confirm('删除选中的记录？');" />
<asp:Panel ID="plOutput" runat="server" Visible="false">
    <asp:Button ID="btPrintView" runat="server" Text="打印预览" OnClick="BtPrintViewClick" CausesValidation="false" />
    <asp:Button ID="btExcel" runat="server" Text="导出Excel" OnClick="BtExcelClick" CausesValidation="false" />
</asp:Panel>
</form>
</body>
</html>
