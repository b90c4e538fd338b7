<%@ Page Language="C#" AutoEventWireup="true" CodeBehind="MFirstLogin.aspx.cs" Inherits="Web.m.MFirstLogin" %>
<!DOCTYPE html>
<html>
<head id="Head1" runat="server"><meta charset="utf-8" /><meta name="viewport" content="width=device-width, initial-scale=1" /><title>首次登录</title>
<link rel="stylesheet" href="/css/site.css" />
<script src="/js/login.js"></script></head>
<body>
<form id="fom" runat="server">
<h3><asp:Label ID="lbbiaoti" runat="server" Text="首次登录，请修改密码并确认个人信息" /></h3>
<asp:ImageButton ID="imgBExit" runat="server" ImageUrl="/images/blank.gif" AlternateText="退出" OnClick="ImgBExitClick" CausesValidation="false" />
<asp:HiddenField ID="HfStaffId" runat="server" /><asp:HiddenField ID="HfPsdL" runat="server" />
<table>
    <tr><td>人员编号</td><td><asp:Label ID="lbEditLoginId" runat="server" /><asp:Label ID="lbEditId" runat="server" style="display:none" /></td></tr>
    <tr><td>姓名</td><td><asp:Label ID="lbEditName" runat="server" /></td></tr>
    <tr><td>所属机构</td><td><asp:Label ID="lbDepartment" runat="server" /></td></tr>
    <tr><td>新密码</td><td><asp:TextBox ID="tbPassword" runat="server" TextMode="Password" /> （至少8位，含 <asp:Label ID="lbPsdL" runat="server" /> 种字符）</td></tr>
    <tr><td>重复密码</td><td><asp:TextBox ID="tbPasswordRepeat" runat="server" TextMode="Password" /></td></tr>
    <tr><td>登录名</td><td><asp:TextBox ID="tbEditLoginName" runat="server" />
        <asp:RequiredFieldValidator ID="RequiredFieldValidator8" runat="server" ControlToValidate="tbEditLoginName" Display="Dynamic" ErrorMessage="必填" />
        <asp:RegularExpressionValidator ID="RegularExpressionValidator5" runat="server" ControlToValidate="tbEditLoginName" ValidationExpression="^\S{1,30}$" Display="Dynamic" ErrorMessage="30字以内，无空格" /></td></tr>
    <tr><td>电话</td><td><asp:TextBox ID="tbTel" runat="server" />
        <asp:RequiredFieldValidator ID="RequiredFieldValidator1" runat="server" ControlToValidate="tbTel" Display="Dynamic" ErrorMessage="必填" />
        <asp:RegularExpressionValidator ID="RegularExpressionValidator15" runat="server" ControlToValidate="tbTel" ValidationExpression="^[0-9+\-]{5,20}$" Display="Dynamic" ErrorMessage="电话格式不对" /></td></tr>
    <tr><td>邮箱</td><td><asp:TextBox ID="tbEditEmail" runat="server" />
        <asp:RequiredFieldValidator ID="RequiredFieldValidator2" runat="server" ControlToValidate="tbEditEmail" Display="Dynamic" ErrorMessage="必填" />
        <asp:RegularExpressionValidator ID="RegularExpressionValidator14" runat="server" ControlToValidate="tbEditEmail" ValidationExpression="^\w+([-+.']\w+)*@\w+([-.]\w+)*\.\w+([-.]\w+)*$" Display="Dynamic" ErrorMessage="邮箱格式不对" /></td></tr>
    <tr><td></td><td><asp:Button ID="btSubmit" runat="server" Text="确定" OnClick="BtSubmitClick" OnClientClick="if (typeof(Page_ClientValidate) == 'function' &amp;&amp; !Page_ClientValidate('')) return false; return LsLogin.change('tbPassword', 'tbPasswordRepeat', 'HfPsdL', 'HfStaffId');" />
        <asp:Label ID="lbPsdErr" runat="server" ForeColor="Red" /></td></tr>
</table>
</form>
</body>
</html>
