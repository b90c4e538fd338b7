<%@ Page Language="C#" AutoEventWireup="true" CodeBehind="Left.aspx.cs" Inherits="Web.navigation.kq.show.Left" %>
<!DOCTYPE html>
<html>
<head id="Head1" runat="server"><meta charset="utf-8" /><title>网络考勤</title>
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
        <h4>网络考勤</h4>
        <ul>
            <li><a href="/kq/show/Desk.aspx" target="main">首页</a></li>
            <li><a href="/kq/show/Attendance.aspx" target="main">我的打卡记录</a></li>
            <li><a href="/kq/show/AttendanceList.aspx" target="main">我的考勤统计</a></li>
        </ul>
    </div>
    <div id="g2" runat="server" visible="false">
        <h4>部门管理</h4>
        <ul>
            <li><a href="/kq/show/DepartmentAttendance.aspx" target="main">部门打卡记录</a></li>
            <li><a href="/kq/show/DepartmentAttendanceList.aspx" target="main">部门考勤统计</a></li>
            <li><a href="/kq/show/DepartmentAttendanceListSum.aspx" target="main">部门人员汇总</a></li>
            <li><a href="/kq/show/DeAttLisTCheck.aspx" target="main">部门考勤审核</a></li>
        </ul>
    </div>
    <ul id="ul03" runat="server" visible="false">
        <li><a href="/admin/Default.aspx" target="_top">考勤管理（管理员登录）</a></li>
    </ul>
    <div><asp:LinkButton ID="LinkButton1" runat="server" Text="退出" OnClick="LbQuitClick" CausesValidation="false" /></div>
</form>
</body>
</html>
