<%@ Page Language="C#" AutoEventWireup="true" CodeBehind="Left.aspx.cs" Inherits="Web.navigation.dev.admin.Left" %>
<!DOCTYPE html>
<html>
<head id="Head1" runat="server"><meta charset="utf-8" /><title>DEV管理</title>
<style>
    body { font-size: 13px; margin: 4px; }
    ul { list-style: none; padding-left: 8px; margin: 2px 0 8px 0; }
    h4 { margin: 6px 0 2px 0; }
</style>
</head>
<body>
<form id="form1" runat="server">
    <div id="back" runat="server" visible="false"><a href="/navigation/admin/Main.aspx" target="_parent">返回</a></div>
    <div><a href="/dev/desk.aspx" target="main">DEV管理首页</a></div>
    <div id="divset1" runat="server" visible="false">
        <h4>项目</h4>
        <ul><li><a href="/dev/LProject.aspx" target="main">项目管理</a></li></ul>
    </div>
    <div id="divset2" runat="server" visible="false">
        <h4>类</h4>
        <ul><li><a href="/dev/LClass.aspx" target="main">类管理</a></li></ul>
    </div>
    <div id="divset3" runat="server" visible="false"></div>
    <div id="divset4" runat="server" visible="false"></div>
    <div id="divset5" runat="server" visible="false"></div>
    <div><asp:LinkButton ID="LinkButton1" runat="server" Text="退出" OnClick="LbQuitClick" CausesValidation="false" /></div>
</form>
</body>
</html>
