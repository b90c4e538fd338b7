<%@ Page Language="C#" AutoEventWireup="true" CodeBehind="Left.aspx.cs" Inherits="Web.navigation.gz.admin.Left" %>
<!DOCTYPE html>
<html>
<head id="Head1" runat="server"><meta charset="utf-8" /><title>工资查询</title>
<style>
    body { font-size: 13px; margin: 4px; }
    ul { list-style: none; padding-left: 8px; margin: 2px 0 8px 0; }
    h4 { margin: 6px 0 2px 0; }
</style>
</head>
<body>
<form id="form1" runat="server">
    <div id="back" runat="server" visible="false"><a href="/navigation/admin/Main.aspx" target="_parent">返回</a></div>
    <div><a href="/gz/admin/Desk.aspx" target="main">工资管理首页</a></div>
    <div id="divset1" runat="server" visible="false">
        <h4>工资数据</h4>
        <ul>
            <li><a href="/gz/admin/LWageUpload.aspx" target="main">导入工资</a></li>
            <li><a href="/gz/admin/LWage.aspx" target="main">工资查询</a></li>
            <li><a href="/gz/admin/LWageSum.aspx" target="main">工资汇总</a></li>
        </ul>
    </div>
    <div id="divset2" runat="server" visible="false">
        <h4>数据清理</h4>
        <ul>
            <li><a href="/gz/admin/LWageClear.aspx" target="main">清除数据</a></li>
        </ul>
    </div>
    <div id="divset3" runat="server" visible="false">
        <h4>工资项目</h4>
        <ul>
            <li><a href="/gz/admin/LProjectB.aspx" target="main">工资项目</a></li>
        </ul>
    </div>
    <div id="divset4" runat="server" visible="false">
        <h4>系统设置</h4>
        <ul>
            <li id="LiProjectA" runat="server"><a href="/gz/admin/LProjectA.aspx" target="main">工资类别</a></li>
            <li id="LiPermissionsGL" runat="server"><a href="/gz/admin/LPermissionsGL.aspx" target="main">部门管理权限</a></li>
            <li id="LiViewColumnNum" runat="server"><a href="/gz/admin/LWageColumnNum.aspx" target="main">工资条格式</a></li>
        </ul>
    </div>
    <div id="divset5" runat="server" visible="false">
        <h4>查询</h4>
        <ul>
            <li><a href="/gz/admin/LWage.aspx" target="main">工资查询</a></li>
            <li><a href="/gz/admin/LWageSum.aspx" target="main">汇总与月平均</a></li>
        </ul>
    </div>
    <div><asp:LinkButton ID="LinkButton1" runat="server" Text="退出" OnClick="LbQuitClick" CausesValidation="false" /></div>
</form>
</body>
</html>
