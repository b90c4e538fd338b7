<%@ Page Language="C#" AutoEventWireup="true" CodeBehind="Default.aspx.cs" Inherits="Web.share.wechat.wechatbind.Default" %>
<!DOCTYPE html>
<html>
<head runat="server"><meta charset="utf-8" /><title>微信登录绑定</title>
<link rel="stylesheet" href="/css/site.css" />
<script src="/js/login.js"></script></head>
<body>
<form id="form1" runat="server">
<div class="login">
    <h3><asp:Label ID="Label1" runat="server" Text="首次微信登录，请输入账号密码完成绑定" /></h3>
    <p>用户名 <asp:TextBox ID="tbUserName" runat="server" MaxLength="50" />
        <asp:RequiredFieldValidator ID="RequiredFieldValidator1" runat="server" ControlToValidate="tbUserName" ErrorMessage="请输入用户名" Display="Dynamic" />
        <asp:RegularExpressionValidator ID="RegularExpressionValidator2" runat="server" ControlToValidate="tbUserName" ValidationExpression="^[^'&quot;&lt;&gt;;|\\]{1,50}$" ErrorMessage="用户名含非法字符" Display="Dynamic" /></p>
    <p>密码 <asp:TextBox ID="tbPassword" runat="server" TextMode="Password" MaxLength="200" /></p>
    <p><asp:LinkButton ID="btSubmit" runat="server" Text="绑定并登录" OnClick="BtSubmitClick" OnClientClick="if (!LsLogin.submit('tbUserName', 'tbPassword')) return false;" /></p>
    <asp:Label ID="lbOpenid" runat="server" style="display:none" />
</div>
</form>
</body>
</html>
