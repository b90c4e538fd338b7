<%@ Page Language="C#" AutoEventWireup="true" CodeBehind="Default.aspx.cs" Inherits="Web.managerset.Default" %>
<!DOCTYPE html>
<html>
<head id="Head1" runat="server"><meta charset="utf-8" /><title>恢复管理员密码</title>
<link rel="stylesheet" href="/css/site.css" /></head>
<body>
<form id="form1" runat="server">
<asp:Panel ID="Panel3" runat="server">
    <h3>恢复管理员密码</h3>
    <p>管理员 admin 的密码将恢复为：<asp:Label ID="Label2" runat="server" />。操作完成后本文件夹（managerset）会自动删除。</p>
    <asp:Button ID="install2" runat="server" Text="恢复密码" OnClick="Install2Click" OnClientClick="return confirm('恢复 admin 的密码？');" />
    <p><asp:Label ID="Label1" runat="server" /></p>
    <asp:Button ID="Button1" runat="server" Text="访问后台管理" Visible="false" UseSubmitBehavior="false" OnClientClick="window.location.href='/admin/Default.aspx';return false;" />
</asp:Panel>
</form>
</body>
</html>
