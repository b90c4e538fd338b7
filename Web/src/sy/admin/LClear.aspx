<%@ Page Language="C#" AutoEventWireup="true" CodeBehind="LClear.aspx.cs" Inherits="Web.sy.admin.LClear" %>
<!DOCTYPE html>
<html>
<head id="Head1" runat="server"><meta charset="utf-8" /><title>数据清理</title></head>
<body>
<form id="form1" runat="server">
<h4>清除学期数据</h4>
<div>
    学期 <asp:DropDownList ID="ddlSemester" runat="server" />
    <asp:Button ID="btDel_Semester" runat="server" Text="清除该学期数据" OnClick="BtDelSemesterClick" CausesValidation="false" OnClientClick="return confirm('确定清除该学期的全部数据？');" />
</div>
<h4>清除预约与变更记录</h4>
<div>
    从 <asp:TextBox ID="Date3A" runat="server" placeholder="yyyy-MM-dd" />
    <asp:RequiredFieldValidator ID="RequiredFieldValidator2" runat="server" ControlToValidate="Date3A" ValidationGroup="date" Display="Dynamic" ErrorMessage="请输入开始日期" />
    <asp:RegularExpressionValidator ID="RegularExpressionValidator2" runat="server" ControlToValidate="Date3A" ValidationGroup="date" Display="Dynamic" ValidationExpression="^\d{4}-\d{1,2}-\d{1,2}$" ErrorMessage="日期格式 yyyy-MM-dd" />
    到 <asp:TextBox ID="Date3B" runat="server" placeholder="yyyy-MM-dd" />
    <asp:RequiredFieldValidator ID="RequiredFieldValidator5" runat="server" ControlToValidate="Date3B" ValidationGroup="date" Display="Dynamic" ErrorMessage="请输入结束日期" />
    <asp:RegularExpressionValidator ID="RegularExpressionValidator6" runat="server" ControlToValidate="Date3B" ValidationGroup="date" Display="Dynamic" ValidationExpression="^\d{4}-\d{1,2}-\d{1,2}$" ErrorMessage="日期格式 yyyy-MM-dd" />
    <asp:Button ID="btDel3" runat="server" Text="清除" OnClick="BtDel3Click" ValidationGroup="date" OnClientClick="return confirm('确定清除？');" />
</div>
</form>
</body>
</html>
