<%@ Page Language="C#" AutoEventWireup="true" CodeBehind="Default.aspx.cs" Inherits="Web.installup.Default" %>
<!DOCTYPE html>
<html>
<head id="Head1" runat="server"><meta charset="utf-8" /><title>系统升级</title>
<link rel="stylesheet" href="/css/site.css" /></head>
<body>
<form id="Form1" runat="server">
<asp:Panel ID="Panel3" runat="server">
    <h3>数据库结构升级</h3>
    <p>升级完成后本文件夹（installup）会自动删除。</p>
    <asp:Button ID="install2" runat="server" Text="开始升级" OnClick="Install2Click" OnClientClick="return confirm('开始升级数据库结构？');" />
    <p><asp:Label ID="Label1" runat="server" /></p>
    <asp:Button ID="Button1" runat="server" Text="访问后台管理" Visible="false" UseSubmitBehavior="false" OnClientClick="window.location.href='/admin/Default.aspx';return false;" />
</asp:Panel>
</form>
</body>
</html>
