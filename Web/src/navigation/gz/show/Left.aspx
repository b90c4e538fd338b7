<%@ Page Language="C#" AutoEventWireup="true" CodeBehind="Left.aspx.cs" Inherits="Web.navigation.gz.show.Left" %>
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
    <div id="back" runat="server" visible="false"><a href="/navigation/yw/Main.aspx" target="_parent">返回</a></div>
    <div id="u102" runat="server" visible="false">
        <h4>工资查询</h4>
        <ul>
            <li><a href="/gz/show/Desk.aspx" target="main">首页</a></li>
            <li><a href="/gz/show/Wage.aspx" target="main">我的工资条</a></li>
            <li><a href="/gz/show/WageMore.aspx" target="main">工资明细查询</a></li>
        </ul>
    </div>
    <div id="g2" runat="server" visible="false">
        <h4>部门管理</h4>
        <ul>
            <li><a href="/gz/show/DepartmentWage.aspx" target="main">部门工资</a></li>
            <li><a href="/gz/show/DepartmentWageSum.aspx" target="main">部门工资汇总</a></li>
            <li><a href="/gz/show/DepartmentWageUpdate.aspx" target="main">导入部门工资</a></li>
            <li><a href="/gz/show/ProjectB.aspx" target="main">部门工资项目</a></li>
        </ul>
    </div>
    <ul id="ul03" runat="server" visible="false">
        <li><a href="/admin/Default.aspx" target="_top">工资管理（管理员登录）</a></li>
    </ul>
    <div><asp:LinkButton ID="LinkButton1" runat="server" Text="退出" OnClick="LbQuitClick" CausesValidation="false" /></div>
</form>
</body>
</html>
