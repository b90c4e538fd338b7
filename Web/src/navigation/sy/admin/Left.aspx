<%@ Page Language="C#" AutoEventWireup="true" CodeBehind="Left.aspx.cs" Inherits="Web.navigation.sy.admin.Left" %>
<!DOCTYPE html>
<html>
<head id="Head1" runat="server"><meta charset="utf-8" /><title>实验管理</title>
<style>
    body { font-size: 13px; margin: 4px; }
    ul { list-style: none; padding-left: 8px; margin: 2px 0 8px 0; }
    h4 { margin: 6px 0 2px 0; }
</style>
</head>
<body>
<form id="form1" runat="server">
    <div id="back" runat="server" visible="false"><a href="/navigation/admin/Main.aspx" target="_parent">返回</a></div>
    <div><a href="/sy/admin/Desk.aspx" target="main">实验管理首页</a></div>
    <div id="divset1" runat="server" visible="false">
        <h4>基础设置</h4>
        <ul>
            <li><a href="/sy/admin/LSemester.aspx" target="main">学期设置</a></li>
            <li><a href="/sy/admin/LClass.aspx" target="main">年级班级</a></li>
            <li><a href="/sy/admin/LCourseAdd.aspx" target="main">学科设置</a></li>
            <li><a href="/sy/admin/LCourse.aspx" target="main">学科年级</a></li>
            <li><a href="/sy/admin/LLab.aspx" target="main">实验室设置</a></li>
        </ul>
    </div>
    <div id="divset2" runat="server" visible="false">
        <h4>社团设置</h4>
        <ul>
            <li><a href="/sy/admin/LStCourseAdd.aspx" target="main">社团类别</a></li>
            <li><a href="/sy/admin/LStCourse.aspx" target="main">社团类别学期</a></li>
            <li><a href="/sy/admin/LCourseStAdd.aspx" target="main">社团设置</a></li>
        </ul>
    </div>
    <div id="divset3" runat="server" visible="false">
        <h4>教学资料</h4>
        <ul>
            <li><a href="/sy/admin/LPlan.aspx" target="main">教学计划（课次）</a></li>
            <li><a href="/sy/admin/LStPlan.aspx" target="main">社团活动（课次）</a></li>
            <li><a href="/sy/admin/LPlanBbs.aspx" target="main">集体备课</a></li>
            <li><a href="/sy/admin/LSemesterPlan.aspx" target="main">学期教学计划</a></li>
            <li><a href="/sy/admin/LSemesterSum.aspx" target="main">学期教学总结</a></li>
            <li><a href="/sy/admin/LStSemesterPlan.aspx" target="main">社团活动计划</a></li>
            <li><a href="/sy/admin/LStSemesterSum.aspx" target="main">社团活动总结</a></li>
            <li><a href="/sy/admin/LSuibi.aspx" target="main">教学随笔</a></li>
            <li><a href="/sy/admin/LStSuibi.aspx" target="main">社团随笔</a></li>
            <li><a href="/sy/admin/LTeacherCheck.aspx" target="main">教学检查</a></li>
            <li><a href="/sy/admin/LStTeacherCheck.aspx" target="main">社团检查</a></li>
        </ul>
    </div>
    <div id="divset4" runat="server" visible="false">
        <h4>系统设置</h4>
        <ul>
            <li><a href="/sy/admin/LPermissionsGL.aspx" target="main">教务权限</a></li>
            <li><a href="/sy/admin/LClear.aspx" target="main">数据清理</a></li>
        </ul>
    </div>
    <div id="divset5" runat="server" visible="false">
        <h4>查询统计</h4>
        <ul>
            <li><a href="/sy/admin/LOverView.aspx" target="main">进度概览</a></li>
            <li><a href="/sy/admin/LStOverView.aspx" target="main">社团进度概览</a></li>
            <li><a href="/sy/admin/LLabPlanSearch.aspx" target="main">实验室使用</a></li>
            <li><a href="/sy/admin/LLabPlanSearchZy.aspx" target="main">专用室使用</a></li>
            <li><a href="/sy/admin/LAtt.aspx" target="main">学生缺勤</a></li>
            <li><a href="/sy/admin/LStAtt.aspx" target="main">社团学生缺勤</a></li>
        </ul>
    </div>
    <div><asp:LinkButton ID="LinkButton1" runat="server" Text="退出" OnClick="LbQuitClick" CausesValidation="false" /></div>
</form>
</body>
</html>
