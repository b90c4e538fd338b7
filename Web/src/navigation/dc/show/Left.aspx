<%@ Page Language="C#" AutoEventWireup="true" CodeBehind="Left.aspx.cs" Inherits="Web.navigation.dc.show.Left" %>
<!DOCTYPE html>
<html>
<head id="Head1" runat="server"><meta charset="utf-8" /><title>调查问卷</title><link rel="stylesheet" href="/css/site.css" /></head>
<body>
<form id="form1" runat="server">
<div class="menu">
    <div id="back" runat="server" visible="false"><a href="/navigation/yw/Main.aspx" target="_parent">返回</a></div>
    <div id="u102" runat="server">
        <h3>调查问卷</h3>
        <ul>
            <li><a href="/dc/show/Desk.aspx" target="main">首页</a></li>
            <li><a href="/dc/show/Dc.aspx" target="main">参与问卷</a></li>
        </ul>
    </div>
    <div id="ul03" runat="server" visible="false">
        <h3>管理</h3>
        <ul>
            <li><a href="/navigation/dc/admin/Main.aspx" target="_parent">问卷管理后台</a></li>
        </ul>
    </div>
    <h3>&nbsp;</h3>
    <asp:LinkButton ID="LinkButton1" runat="server" OnClick="LbQuitClick" CausesValidation="false">退出</asp:LinkButton>
</div>
</form>
</body>
</html>
