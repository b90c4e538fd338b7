<%@ Page Language="C#" AutoEventWireup="true" CodeBehind="Default.aspx.cs" Inherits="Web.m.forget.Default" %>
<!DOCTYPE html>
<html>
<head id="Head1" runat="server"><meta charset="utf-8" /><meta name="viewport" content="width=device-width, initial-scale=1" /><title>找回密码</title>
<link rel="stylesheet" href="/css/site.css" />
<script src="/js/login.js"></script></head>
<body>
<form id="form1" runat="server">
<h3>找回密码</h3>
<asp:RadioButtonList ID="RadioButtonList1" runat="server" RepeatDirection="Horizontal" AutoPostBack="true" OnSelectedIndexChanged="RadioButtonList1_SelectedIndexChanged" />
<asp:Panel ID="Panel1" runat="server" Visible="false">
    <p>手机号码 <asp:TextBox ID="tbMobile" runat="server" />
        <asp:LinkButton ID="BtForget" runat="server" Text="发送验证码" OnClick="BtForgetClick" ValidationGroup="mobile" />
        <asp:RequiredFieldValidator ID="RequiredFieldValidator3" runat="server" ControlToValidate="tbMobile" ValidationGroup="mobile" Display="Dynamic" ErrorMessage="请输入手机号码" />
        <asp:RegularExpressionValidator ID="RegularExpressionValidator14" runat="server" ControlToValidate="tbMobile" ValidationGroup="mobile" ValidationExpression="^1\d{10}$" Display="Dynamic" ErrorMessage="手机号码格式不对" /></p>
</asp:Panel>
<asp:Panel ID="Panel4" runat="server" Visible="false">
    <p>邮箱 <asp:TextBox ID="tbEmail" runat="server" />
        <asp:LinkButton ID="BtForget_Email" runat="server" Text="发送验证码" OnClick="BtForgetEmailClick" ValidationGroup="email" />
        <asp:RequiredFieldValidator ID="RequiredFieldValidator1" runat="server" ControlToValidate="tbEmail" ValidationGroup="email" Display="Dynamic" ErrorMessage="请输入邮箱" />
        <asp:RegularExpressionValidator ID="RegularExpressionValidator1" runat="server" ControlToValidate="tbEmail" ValidationGroup="email" ValidationExpression="^\w+([-+.']\w+)*@\w+([-.]\w+)*\.\w+([-.]\w+)*$" Display="Dynamic" ErrorMessage="邮箱格式不对" /></p>
</asp:Panel>
<asp:Panel ID="Panel2" runat="server" Visible="false">
    <p>验证码 <asp:TextBox ID="tbYanzheng" runat="server" MaxLength="6" />
        <asp:LinkButton ID="BtYanzheng" runat="server" Text="下一步" OnClick="BtYanzhengClick" ValidationGroup="code" />
        <asp:RequiredFieldValidator ID="RequiredFieldValidator7" runat="server" ControlToValidate="tbYanzheng" ValidationGroup="code" Display="Dynamic" ErrorMessage="请输入验证码" />
        <asp:RegularExpressionValidator ID="RegularExpressionValidator16" runat="server" ControlToValidate="tbYanzheng" ValidationGroup="code" ValidationExpression="^\d{6}$" Display="Dynamic" ErrorMessage="验证码为6位数字" /></p>
</asp:Panel>
<asp:Panel ID="Panel3" runat="server" Visible="false">
    <p>账号 <asp:Label ID="lbUser" runat="server" /></p>
    <p>新密码 <asp:TextBox ID="tbPassword" runat="server" TextMode="Password" /> （至少8位，含 <asp:Label ID="lbPsdL" runat="server" /> 种字符）</p>
    <p>重复密码 <asp:TextBox ID="tbPasswordRepeat" runat="server" TextMode="Password" /></p>
    <p><asp:LinkButton ID="LbtSubmit" runat="server" Text="重设密码" OnClick="LbtSubmitClick" CausesValidation="false" OnClientClick="if (!LsLogin.change('tbPassword', 'tbPasswordRepeat', 'HfPsdL', 'HfStaffId')) return false;" />
        <asp:Label ID="lbPsdErr" runat="server" ForeColor="Red" /></p>
</asp:Panel>
<div id="divinfo" runat="server"></div>
<asp:HiddenField ID="HfStaffId" runat="server" /><asp:HiddenField ID="HfPsdL" runat="server" />
<p><a href="/Default.aspx">返回登录</a></p>
</form>
</body>
</html>
