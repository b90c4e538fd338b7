<%@ Page Language="C#" AutoEventWireup="true" CodeBehind="Left.aspx.cs" Inherits="Web.navigation.ys.show.Left" %>
<!DOCTYPE html>
<html>
<head id="Head1" runat="server"><meta charset="utf-8" /><title>文印申请</title><link rel="stylesheet" href="/css/site.css" /></head>
<body>
<form id="form1" runat="server">
<div class="menu">
    <div id="back" runat="server" visible="false"><a href="/navigation/yw/Main.aspx" target="_parent">返回</a></div>
    <div id="u102" runat="server">
        <h3>文印申请</h3>
        <ul>
            <li><a href="/ys/show/Desk.aspx" target="main">首页</a></li>
            <li><a href="/ys/show/Application.aspx" target="main">提交申请</a></li>
            <li><a href="/ys/show/ApplicationSearch.aspx" target="main">我的申请</a></li>
            <li><a href="/ys/show/ApplicationFinished.aspx" target="main">已完成</a></li>
        </ul>
    </div>
    <div id="check" runat="server" visible="false">
        <h3>审核</h3>
        <ul>
            <li><a href="/ys/show/Check.aspx" target="main">待审核</a></li>
            <li><a href="/ys/show/CheckSearch.aspx" target="main">审核记录</a></li>
        </ul>
    </div>
    <div id="worker" runat="server" visible="false">
        <h3>印刷</h3>
        <ul>
            <li><a href="/ys/show/Handle.aspx" target="main">待印刷</a></li>
            <li><a href="/ys/show/HandleSearch.aspx" target="main">印刷记录</a></li>
        </ul>
    </div>
    <div id="ul03" runat="server" visible="false">
        <h3>管理</h3>
        <ul>
            <li><a href="/navigation/ys/admin/Main.aspx" target="_parent">文印管理后台</a></li>
        </ul>
    </div>
    <h3>&nbsp;</h3>
    <asp:LinkButton ID="LinkButton1" runat="server" OnClick="LbQuitClick" CausesValidation="false">退出</asp:LinkButton>
</div>
</form>
</body>
</html>
