<%@ Page Language="C#" AutoEventWireup="true" CodeBehind="m.aspx.cs" Inherits="Web.m.Default" %>
<!DOCTYPE html>
<html>
<head id="Head1" runat="server"><meta charset="utf-8" /><meta name="viewport" content="width=device-width, initial-scale=1" /><title>登录</title>
<link rel="stylesheet" href="/css/site.css" />
<script src="/js/login.js"></script></head>
<body>
<form id="form1" runat="server">
<div class="login">
    <h2><asp:Label ID="biaoti" runat="server" Visible="false" /></h2>
    <h3><asp:Label ID="biaoti2" runat="server" /></h3>
    <p>用户名 <asp:TextBox ID="tbUserName" runat="server" MaxLength="50" />
        <asp:RequiredFieldValidator ID="RequiredFieldValidator1" runat="server" ControlToValidate="tbUserName" ErrorMessage="请输入用户名" Display="Dynamic" />
        <asp:RegularExpressionValidator ID="RegularExpressionValidator2" runat="server" ControlToValidate="tbUserName" ValidationExpression="^[^'&quot;&lt;&gt;;|\\]{1,50}$" ErrorMessage="用户名含非法字符" Display="Dynamic" /></p>
    <p>密码 <asp:TextBox ID="tbPassword" runat="server" TextMode="Password" MaxLength="200" /></p>
    <p><asp:LinkButton ID="btSubmit" runat="server" Text="登录" OnClick="BtSubmitClick" OnClientClick="if (!LsLogin.submit('tbUserName', 'tbPassword')) return false;" /></p>
    <p><a href="/m/forget/Default.aspx">忘记密码</a></p>
</div>
</form>
</body>
</html>
