<%@ Page Language="C#" AutoEventWireup="true" CodeBehind="LWageClear.aspx.cs" Inherits="Web.gz.admin.LWageClear" %>
<!DOCTYPE html>
<html>
<head id="Head1" runat="server"><meta charset="utf-8" /><title>清除工资数据</title></head>
<body>
<form id="form1" runat="server">
<h4>清除工资数据</h4>
<div>工资类别 <asp:DropDownList ID="ddlProjectA" runat="server" /> <asp:Label ID="lbRowscountview" runat="server" ForeColor="Red" /></div>
<div>删除此日期之前的全部数据：<asp:TextBox ID="date1" runat="server" Width="90" /><asp:RequiredFieldValidator ID="RequiredFieldValidator4" runat="server" ControlToValidate="date1" Display="Dynamic" ErrorMessage="请输入日期" ValidationGroup="del1" /><asp:RegularExpressionValidator ID="RegularExpressionValidator5" runat="server" ControlToValidate="date1" ValidationExpression="^\d{4}-\d{2}-\d{2}$" Display="Dynamic" ErrorMessage="日期格式：2024-01-31" ValidationGroup="del1" />
    <asp:Button ID="btDel" runat="server" Text="删除" OnClick="BtDelClick" ValidationGroup="del1" OnClientClick="return confirm('确认删除？');" /></div>
<div>删除某一日期的数据：<asp:TextBox ID="Date2" runat="server" Width="90" /><asp:RequiredFieldValidator ID="RequiredFieldValidator1" runat="server" ControlToValidate="Date2" Display="Dynamic" ErrorMessage="请输入日期" ValidationGroup="del2" /><asp:RegularExpressionValidator ID="RegularExpressionValidator1" runat="server" ControlToValidate="Date2" ValidationExpression="^\d{4}-\d{2}-\d{2}$" Display="Dynamic" ErrorMessage="日期格式：2024-01-31" ValidationGroup="del2" />
    <asp:Button ID="btDel2" runat="server" Text="删除" OnClick="BtDel2Click" ValidationGroup="del2" OnClientClick="return confirm('确认删除？');" /></div>
<div>删除日期段内的数据：<asp:TextBox ID="Date3A" runat="server" Width="90" /><asp:RequiredFieldValidator ID="RequiredFieldValidator2" runat="server" ControlToValidate="Date3A" Display="Dynamic" ErrorMessage="请输入日期" ValidationGroup="del3" /><asp:RegularExpressionValidator ID="RegularExpressionValidator2" runat="server" ControlToValidate="Date3A" ValidationExpression="^\d{4}-\d{2}-\d{2}$" Display="Dynamic" ErrorMessage="日期格式：2024-01-31" ValidationGroup="del3" />
    至 <asp:TextBox ID="Date3B" runat="server" Width="90" /><asp:RequiredFieldValidator ID="RequiredFieldValidator5" runat="server" ControlToValidate="Date3B" Display="Dynamic" ErrorMessage="请输入日期" ValidationGroup="del3" /><asp:RegularExpressionValidator ID="RegularExpressionValidator6" runat="server" ControlToValidate="Date3B" ValidationExpression="^\d{4}-\d{2}-\d{2}$" Display="Dynamic" ErrorMessage="日期格式：2024-01-31" ValidationGroup="del3" />
    <asp:Button ID="btDel3" runat="server" Text="删除" OnClick="BtDel3Click" ValidationGroup="del3" OnClientClick="return confirm('确认删除？');" /></div>
</form>
</body>
</html>
