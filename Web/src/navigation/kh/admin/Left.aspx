<%@ Page Language="C#" AutoEventWireup="true" CodeBehind="Left.aspx.cs" Inherits="Web.navigation.kh.admin.Left" %>
<!DOCTYPE html>
<html>
<head id="Head1" runat="server"><meta charset="utf-8" /><title>考核管理</title>
<style>
    body { font-size: 13px; margin: 4px; }
    ul { list-style: none; padding-left: 8px; margin: 2px 0 8px 0; }
    h4 { margin: 6px 0 2px 0; }
</style>
</head>
<body>
<form id="form1" runat="server">
    <div id="back" runat="server" visible="false"><a href="/navigation/admin/Main.aspx" target="_parent">返回</a></div>
    <div><a href="/kh/admin/LKH.aspx" target="main">考核结果</a></div>
    <div id="divset1" runat="server" visible="false">
        <h4>考核结果</h4>
        <ul>
            <li><a href="/kh/admin/LKH.aspx" target="main">考核结果</a></li>
        </ul>
    </div>
    <div id="divset2" runat="server" visible="false">
        <h4>考核设置</h4>
        <ul>
            <li><a href="/kh/admin/LKhSetdate.aspx" target="main">考核周期与等第</a></li>
            <li><a href="/kh/admin/LKhXiangmu.aspx" target="main">考核项目</a></li>
        </ul>
    </div>
    <div id="divset3" runat="server" visible="false">
        <h4>数据导入</h4>
        <ul>
            <li><a href="/kh/admin/LKhUpload.aspx" target="main">导入考核得分</a></li>
        </ul>
    </div>
    <div id="divset4" runat="server" visible="false">
        <h4>权限设置</h4>
        <ul>
            <li><a href="/kh/admin/LPermissionsGL.aspx" target="main">部门管理权限</a></li>
        </ul>
    </div>
    <div id="divset5" runat="server" visible="false">
        <h4>查询</h4>
        <ul>
            <li><a href="/kh/admin/LKH.aspx" target="main">考核查询</a></li>
        </ul>
    </div>
    <div><asp:LinkButton ID="LinkButton1" runat="server" Text="退出" OnClick="LbQuitClick" CausesValidation="false" /></div>
</form>
</body>
</html>
