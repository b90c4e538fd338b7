<%@ Page Language="C#" AutoEventWireup="true" CodeBehind="Default.aspx.cs" Inherits="Web.share.login2.Default" %>
<%@ Register Src="~/share/Foot.ascx" TagPrefix="uc" TagName="Foot" %>
<!DOCTYPE html>
<html>
<head runat="server"><meta charset="utf-8" /><title>登录</title>
<link rel="stylesheet" href="/css/site.css" />
<script src="/js/login.js"></script></head>
<body>
<form id="form1" runat="server">
<div id="biaotiback" runat="server"></div>
<div class="login">
    <p>用户名 <asp:TextBox ID="tbUserName" runat="server" MaxLength="50" />
        <asp:RequiredFieldValidator ID="RequiredFieldValidator1" runat="server" ControlToValidate="tbUserName" ErrorMessage="请输入用户名" Display="Dynamic" /></p>
    <p>密码 <asp:TextBox ID="tbPassword" runat="server" TextMode="Password" MaxLength="200" /></p>
    <p><asp:LinkButton ID="btSubmit" runat="server" Text="登录" OnClick="BtSubmitClick" OnClientClick="if (!LsLogin.submit('tbUserName', 'tbPassword')) return false;" />
        <asp:LinkButton ID="lbWechat" runat="server" Text="微信登录" OnClick="LbWechatClick" CausesValidation="false" /></p>
    <p><a href="/m/forget/Default.aspx">忘记密码</a></p>
</div>
<uc:Foot ID="foot1" runat="server" />
</form>
</body>
</html>
