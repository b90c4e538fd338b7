<%@ Page Language="C#" AutoEventWireup="true" CodeBehind="LAccountInfo.aspx.cs" Inherits="Web.admin.LAccountInfo" %>
<!DOCTYPE html>
<html>
<head id="Head1" runat="server"><meta charset="utf-8" /><title>个人账户</title>
<script type="text/javascript" src="/js/login.js"></script></head>
<body>
<form id="form1" runat="server">
<table>
    <tr><td>登录名</td><td><asp:Label ID="LbLoginName" runat="server" /><asp:Label ID="LbId" runat="server" style="display:none" /></td></tr>
    <tr><td>姓名</td><td><asp:Label ID="LbManagerName" runat="server" /></td></tr>
    <tr><td>证件号</td><td><asp:Label ID="LbManagerId" runat="server" /></td></tr>
    <tr><td>等级</td><td><asp:Label ID="LbRank" runat="server" /></td></tr>
    <tr><td>状态</td><td><asp:Label ID="LbZhuangtai" runat="server" /></td></tr>
    <tr><td>新密码</td><td><asp:TextBox ID="tbEditPassword1" runat="server" TextMode="Password" /></td></tr>
    <tr><td>重复密码</td><td><asp:TextBox ID="tbEditPassword2" runat="server" TextMode="Password" /></td></tr>
    <tr><td></td><td><asp:Button ID="btEditPasswordOK" runat="server" Text="修改密码" OnClick="BtEditPasswordOKClick" OnClientClick="return LsLogin.change('tbEditPassword1','tbEditPassword2',null,null);" /></td></tr>
</table>
</form>
</body>
</html>
