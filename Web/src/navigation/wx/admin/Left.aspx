<%@ Page Language="C#" AutoEventWireup="true" CodeBehind="Left.aspx.cs" Inherits="Web.navigation.wx.admin.Left" %>
<!DOCTYPE html>
<html>
<head id="Head1" runat="server"><meta charset="utf-8" /><title>维修管理</title><link rel="stylesheet" href="/css/site.css" /></head>
<body>
<form id="form1" runat="server">
<div class="menu">
    <div id="back" runat="server" visible="false"><a href="/navigation/admin/Main.aspx" target="_parent">返回</a></div>
    <div><a href="/wx/admin/Desk.aspx" target="main">维修管理首页</a></div>
    <div id="divset1" runat="server" visible="false">
        <h3>报修管理</h3>
        <ul>
            <li><a href="/wx/admin/LRepairQuery.aspx" target="main">报修查询</a></li>
        </ul>
    </div>
    <div id="divset2" runat="server" visible="false">
        <h3>评价统计</h3>
        <ul>
            <li><a href="/wx/admin/LEvaluate.aspx" target="main">维修评价统计</a></li>
        </ul>
    </div>
    <div id="divset3" runat="server" visible="false">
        <h3>系统设置</h3>
        <ul>
            <li><a href="/wx/admin/System.aspx" target="main">人员与参数设置</a></li>
        </ul>
    </div>
    <div id="divset4" runat="server" visible="false">
        <ul>
            <li><a href="/wx/admin/LPermissionsGL.aspx" target="main">维修管理员</a></li>
        </ul>
    </div>
    <div id="divset5" runat="server" visible="false">
        <h3>员工平台</h3>
        <ul>
            <li><a href="/navigation/wx/show/Main.aspx" target="_parent">网络报修</a></li>
        </ul>
    </div>
    <h3>&nbsp;</h3>
    <asp:LinkButton ID="LinkButton1" runat="server" OnClick="LbQuitClick" CausesValidation="false">退出</asp:LinkButton>
</div>
</form>
</body>
</html>
