<%@ Page Language="C#" AutoEventWireup="true" CodeBehind="Left.aspx.cs" Inherits="Web.navigation.admin.Left" %>
<!DOCTYPE html>
<html>
<head id="Head1" runat="server">
    <meta charset="utf-8" />
    <title></title>
    <link rel="stylesheet" href="/css/site.css" />
</head>
<body>
    <form id="form1" runat="server">
        <div class="menu">
            <h3>管理中心</h3>
            <ul>
                <li><a href="/admin/Desk.aspx" target="main">首页</a></li>
                <li><a href="/admin/LAccountInfo.aspx" target="main">我的帐号</a></li>
            </ul>
            <h3>人员与机构</h3>
            <ul>
                <li><a href="/admin/LStaff.aspx" target="main">人员管理</a></li>
                <li><a href="/admin/LStaffUpload.aspx" target="main">人员导入</a></li>
                <li><a href="/admin/LStaffLog.aspx" target="main">人员登录日志</a></li>
                <li><a href="/admin/ls_DepartmentAndPost.aspx" target="main">机构设置</a></li>
            </ul>
            <h3>通知与留言</h3>
            <ul>
                <li><a href="/admin/LNoticeAdd.aspx" target="main">发布通知</a></li>
                <li><a href="/admin/LNotice.aspx" target="main">通知管理</a></li>
                <li><a href="/admin/LGuestBook.aspx" target="main">留言管理</a></li>
            </ul>
            <div id="DivM" runat="server" visible="false">
                <h3>权限</h3>
                <ul>
                    <li><a href="/admin/LPermissions.aspx?role=gz" target="main">工资权限</a></li>
                    <li><a href="/admin/LPermissions.aspx?role=sb" target="main">设备权限</a></li>
                    <li><a href="/admin/LPermissions.aspx?role=wx" target="main">维修权限</a></li>
                    <li><a href="/admin/LPermissions.aspx?role=kq" target="main">考勤权限</a></li>
                    <li><a href="/admin/LPermissions.aspx?role=rl" target="main">人力资源权限</a></li>
                    <li><a href="/admin/LPermissions.aspx?role=kh" target="main">考核权限</a></li>
                    <li><a href="/admin/LPermissions.aspx?role=dc" target="main">问卷权限</a></li>
                    <li><a href="/admin/LPermissions.aspx?role=sy" target="main">教务权限</a></li>
                    <li><a href="/admin/LPermissions.aspx?role=ys" target="main">文印权限</a></li>
                    <li><a href="/admin/LPermissions.aspx?role=cg" target="main">采购权限</a></li>
                    <li><a href="/admin/LPermissions.aspx?role=zb" target="main">资金指标权限</a></li>
                    <li><a href="/admin/LPermissions.aspx?role=cms" target="main">CMS权限</a></li>
                    <li><a href="/admin/LStaffDel.aspx" target="main">删除人员</a></li>
                </ul>
            </div>
            <div id="Manager" runat="server" visible="false">
                <h3>管理员</h3>
                <ul>
                    <li><a href="/admin/LManager.aspx" target="main">管理员帐号</a></li>
                    <li><a href="/admin/LManagerLog.aspx" target="main">管理员登录日志</a></li>
                </ul>
            </div>
            <div id="LiUp" runat="server" visible="false">
                <h3>系统</h3>
                <ul>
                    <li><a href="/admin/LSystem.aspx" target="main">系统设置</a></li>
                    <li><a href="/admin/LContactSet.aspx" target="main">消息通道</a></li>
                    <li><a href="/admin/LCode.aspx" target="main">条码格式</a></li>
                    <li><a href="/admin/LDataBack.aspx" target="main">数据备份</a></li>
                    <li><a href="/admin/ls_Exception.aspx" target="main">异常日志</a></li>
                </ul>
            </div>
            <h3>业务模块</h3>
            <div id="tdgz1" runat="server"></div>
            <h3></h3>
            <asp:LinkButton ID="lbQuit" runat="server" OnClick="LbQuitClick" CausesValidation="false">退出</asp:LinkButton>
        </div>
    </form>
</body>
</html>
