<%@ Page Language="C#" AutoEventWireup="true" CodeBehind="Left.aspx.cs" Inherits="Web.navigation.kq.admin.Left" %>
<!DOCTYPE html>
<html>
<head id="Head1" runat="server"><meta charset="utf-8" /><title>考勤管理</title>
<style>
    body { font-size: 13px; margin: 4px; }
    ul { list-style: none; padding-left: 8px; margin: 2px 0 8px 0; }
    h4 { margin: 6px 0 2px 0; }
</style>
</head>
<body>
<form id="form1" runat="server">
    <div id="back" runat="server" visible="false"><a href="/navigation/admin/Main.aspx" target="_parent">返回</a></div>
    <div><a href="/kq/admin/Desk.aspx" target="main">考勤管理首页</a></div>
    <div id="divset1" runat="server" visible="false">
        <h4>打卡记录</h4>
        <ul>
            <li><a href="/kq/admin/LoginAttendance.aspx" target="main">打卡记录</a></li>
            <li><a href="/kq/admin/LoginAttendanceUpload.aspx" target="main">导入打卡记录</a></li>
        </ul>
    </div>
    <div id="divset2" runat="server" visible="false">
        <h4>考勤统计</h4>
        <ul>
            <li><a href="/kq/admin/LoginAttendanceList.aspx" target="main">考勤统计</a></li>
            <li><a href="/kq/admin/LoginAttendanceListSum.aspx" target="main">人员汇总</a></li>
            <li><a href="/kq/admin/LoginAttendanceListUpload.aspx" target="main">导入统计表</a></li>
        </ul>
    </div>
    <div id="divset3" runat="server" visible="false">
        <h4>考勤审核</h4>
        <ul>
            <li><a href="/kq/admin/LAttListCheck.aspx" target="main">考勤审核</a></li>
        </ul>
    </div>
    <div id="divset4" runat="server" visible="false">
        <h4>系统设置</h4>
        <ul>
            <li><a href="/kq/admin/LSystem.aspx" target="main">考勤设置</a></li>
            <li><a href="/kq/admin/LProjectB.aspx" target="main">统计项目</a></li>
            <li><a href="/kq/admin/LStaffIp.aspx" target="main">人员IP绑定</a></li>
            <li><a href="/kq/admin/LPermissionsGL.aspx" target="main">部门管理权限</a></li>
        </ul>
    </div>
    <div id="divset5" runat="server" visible="false">
        <h4>查询</h4>
        <ul>
            <li><a href="/kq/admin/LoginAttendance.aspx" target="main">打卡查询</a></li>
            <li><a href="/kq/admin/LoginAttendanceList.aspx" target="main">统计查询</a></li>
        </ul>
    </div>
    <div><asp:LinkButton ID="LinkButton1" runat="server" Text="退出" OnClick="LbQuitClick" CausesValidation="false" /></div>
</form>
</body>
</html>
