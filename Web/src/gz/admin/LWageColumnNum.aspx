<%@ Page Language="C#" AutoEventWireup="true" CodeBehind="LWageColumnNum.aspx.cs" Inherits="Web.gz.admin.LViewColumnNum" %>
<!DOCTYPE html>
<html>
<head id="Head1" runat="server"><meta charset="utf-8" /><title>工资条格式</title></head>
<body>
<form id="form1" runat="server">
<h4>工资查询范围</h4>
<div>员工可查询的年数 <asp:TextBox ID="tbDaterangestaff" runat="server" Width="50" /><asp:RequiredFieldValidator ID="RequiredFieldValidator2" runat="server" ControlToValidate="tbDaterangestaff" Display="Dynamic" ErrorMessage="请输入数字" /><asp:RegularExpressionValidator ID="RegularExpressionValidator2" runat="server" ControlToValidate="tbDaterangestaff" ValidationExpression="^\d+$" Display="Dynamic" ErrorMessage="请输入整数" /></div>
<div>管理员单次查询的年数 <asp:TextBox ID="tbDaterangeadmin" runat="server" Width="50" /><asp:RequiredFieldValidator ID="RequiredFieldValidator3" runat="server" ControlToValidate="tbDaterangeadmin" Display="Dynamic" ErrorMessage="请输入数字" /><asp:RegularExpressionValidator ID="RegularExpressionValidator3" runat="server" ControlToValidate="tbDaterangeadmin" ValidationExpression="^\d+$" Display="Dynamic" ErrorMessage="请输入整数" /></div>
<div><asp:Button ID="btnEdit" runat="server" Text="保存" OnClick="BtnEditClick" /></div>
</form>
</body>
</html>
