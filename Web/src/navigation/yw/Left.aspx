<%@ Page Language="C#" AutoEventWireup="true" CodeBehind="Left.aspx.cs" Inherits="Web.navigation.yw.Left" %>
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
            <h3>个人</h3>
            <ul>
                <li><a href="/yw/Desk.aspx" target="main">首页</a></li>
                <li><a href="/yw/Notice.aspx" target="main">通知</a></li>
                <li><a href="/yw/GuestBook.aspx" target="main">留言</a></li>
                <li><a href="/yw/StaffInfo.aspx" target="main">个人信息</a></li>
                <li><a href="/yw/StaffPassword.aspx" target="main">修改密码</a></li>
                <li><a href="/yw/LoginLog.aspx" target="main">登录日志</a></li>
                <li><a href="/share/wechat/GetCodeImg.aspx" target="main">绑定微信</a></li>
            </ul>
            <div id="g3" runat="server" visible="false">
                <h3>通知与留言管理</h3>
                <ul>
                    <li><a href="/yw/NoticeAddManage.aspx" target="main">发布通知</a></li>
                    <li><a href="/yw/NoticeManage.aspx" target="main">通知管理</a></li>
                    <li><a href="/yw/GuestbookManage.aspx" target="main">留言管理</a></li>
                    <li><a href="/yw/StaffManage.aspx" target="main">人员管理</a></li>
                </ul>
            </div>
            <h3>业务模块</h3>
            <div id="tdgz" runat="server"></div>
            <h3></h3>
            <asp:LinkButton ID="lbQuit" runat="server" OnClick="LbQuitClick" CausesValidation="false">退出</asp:LinkButton>
        </div>
    </form>
</body>
</html>
