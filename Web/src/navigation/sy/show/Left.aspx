<%@ Page Language="C#" AutoEventWireup="true" CodeBehind="Left.aspx.cs" Inherits="Web.navigation.sy.show.Left" %>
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
    <div id="back" runat="server" visible="false"><a href="/navigation/yw/Main.aspx" target="_parent">返回</a></div>
    <div id="u102" runat="server">
        <h4>我的教学</h4>
        <ul>
            <li><a href="/sy/show/Desk.aspx" target="main">首页</a></li>
            <li><a href="/sy/show/SelectClass.aspx" target="main">选择任课班级</a></li>
            <li><a href="/sy/show/Plan.aspx" target="main">教学计划（课次）</a></li>
            <li><a href="/sy/show/SelectPlan.aspx" target="main">复制教学计划</a></li>
            <li><a href="/sy/show/SemesterPlan.aspx" target="main">学期教学计划</a></li>
            <li><a href="/sy/show/SemesterSum.aspx" target="main">学期教学总结</a></li>
            <li><a href="/sy/show/PlanBbs.aspx" target="main">集体备课</a></li>
            <li><a href="/sy/show/TeacherCheck.aspx" target="main">检查结果</a></li>
        </ul>
        <h4>我的社团</h4>
        <ul>
            <li><a href="/sy/show/StSelectClass.aspx" target="main">登记社团</a></li>
            <li><a href="/sy/show/StPlan.aspx" target="main">社团活动（课次）</a></li>
            <li><a href="/sy/show/StSelecPlan.aspx" target="main">复制社团活动</a></li>
            <li><a href="/sy/show/StSemesterPlan.aspx" target="main">社团活动计划</a></li>
            <li><a href="/sy/show/StSemesterSum.aspx" target="main">社团活动总结</a></li>
            <li><a href="/sy/show/StTeacherCheck.aspx" target="main">社团检查结果</a></li>
        </ul>
    </div>
    <div id="m" runat="server" visible="false">
        <h4>学科管理</h4>
        <ul>
            <li><a href="/sy/show/MOverView.aspx" target="main">进度概览</a></li>
            <li><a href="/sy/show/MTeacherSet.aspx" target="main">任课教师设置</a></li>
            <li><a href="/sy/show/MPlan.aspx" target="main">教学计划审核</a></li>
            <li><a href="/sy/show/MPlanBbs.aspx" target="main">集体备课</a></li>
            <li><a href="/sy/show/MSemesterPlan.aspx" target="main">学期计划审核</a></li>
            <li><a href="/sy/show/MSemesterSum.aspx" target="main">学期总结审核</a></li>
            <li><a href="/sy/show/MTeacherCheck.aspx" target="main">教学检查</a></li>
            <li><a href="/sy/show/MTeacherCheckList.aspx" target="main">检查记录</a></li>
        </ul>
    </div>
    <div id="m_st" runat="server" visible="false">
        <h4>社团管理</h4>
        <ul>
            <li><a href="/sy/show/MStOverView.aspx" target="main">社团概览</a></li>
            <li><a href="/sy/show/MStTeacherSet.aspx" target="main">指导教师设置</a></li>
            <li><a href="/sy/show/MStPlan.aspx" target="main">社团活动</a></li>
            <li><a href="/sy/show/MStSemesterPlan.aspx" target="main">活动计划审核</a></li>
            <li><a href="/sy/show/MStSemesterSum.aspx" target="main">活动总结审核</a></li>
            <li><a href="/sy/show/MStTeacherCheck.aspx" target="main">社团检查</a></li>
            <li><a href="/sy/show/MStTeacherCheckList.aspx" target="main">检查记录</a></li>
        </ul>
    </div>
    <div id="m_shiyan" runat="server" visible="false">
        <h4>实验室管理</h4>
        <ul>
            <li><a href="/sy/show/MLabPlan.aspx" target="main">实验安排</a></li>
            <li><a href="/sy/show/MLabPlanSearch.aspx" target="main">实验室使用</a></li>
            <li><a href="/sy/show/MLabPlanChangeSearch.aspx" target="main">变更记录</a></li>
        </ul>
    </div>
    <div id="m_zhuangyu" runat="server" visible="false">
        <h4>专用室管理</h4>
        <ul>
            <li><a href="/sy/show/MLabPlanSearchZy.aspx" target="main">专用室使用</a></li>
            <li><a href="/sy/show/MLabPlanChangeSearchZy.aspx" target="main">变更记录</a></li>
        </ul>
    </div>
    <ul id="ul03" runat="server" visible="false">
        <li><a href="/admin/Default.aspx" target="_top">授课管理（管理员登录）</a></li>
    </ul>
    <div><asp:LinkButton ID="LinkButton1" runat="server" Text="退出" OnClick="LbQuitClick" CausesValidation="false" /></div>
</form>
</body>
</html>
