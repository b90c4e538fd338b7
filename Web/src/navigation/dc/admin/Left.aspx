<%@ Page Language="C#" AutoEventWireup="true" CodeBehind="Left.aspx.cs" Inherits="Web.navigation.dc.admin.Left" %>
<!DOCTYPE html>
<html>
<head id="Head1" runat="server"><meta charset="utf-8" /><title>调查问卷管理</title><link rel="stylesheet" href="/css/site.css" /></head>
<body>
<form id="form1" runat="server">
<div class="menu">
    <div id="back" runat="server" visible="false"><a href="/navigation/admin/Main.aspx" target="_parent">返回</a></div>
    <div><a href="/dc/admin/Desk.aspx" target="main">调查问卷首页</a></div>
    <div id="divset1" runat="server" visible="false">
        <h3>问卷</h3>
        <ul>
            <li><a href="/dc/admin/LDcCreate.aspx" target="main">新建问卷</a></li>
            <li><a href="/dc/admin/LTitle.aspx" target="main">问卷管理与设计</a></li>
            <li><a href="/dc/admin/LRunTime.aspx" target="main">答卷时间</a></li>
        </ul>
    </div>
    <div id="divset2" runat="server" visible="false">
        <h3>结果</h3>
        <ul>
            <li><a href="/dc/admin/LDc.aspx" target="main">答卷查看</a></li>
            <li><a href="/dc/admin/LDcSum.aspx" target="main">统计</a></li>
        </ul>
    </div>
    <div id="divset3" runat="server" visible="false"></div>
    <div id="divset4" runat="server" visible="false">
        <ul>
            <li><a href="/dc/admin/LPermissionsGL.aspx" target="main">问卷管理员</a></li>
        </ul>
    </div>
    <div id="divset5" runat="server" visible="false">
        <h3>员工平台</h3>
        <ul>
            <li><a href="/navigation/dc/show/Main.aspx" target="_parent">参与问卷</a></li>
        </ul>
    </div>
    <h3>&nbsp;</h3>
    <asp:LinkButton ID="LinkButton1" runat="server" OnClick="LbQuitClick" CausesValidation="false">退出</asp:LinkButton>
</div>
</form>
</body>
</html>
