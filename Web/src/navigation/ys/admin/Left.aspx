<%@ Page Language="C#" AutoEventWireup="true" CodeBehind="Left.aspx.cs" Inherits="Web.navigation.ys.admin.Left" %>
<!DOCTYPE html>
<html>
<head id="Head1" runat="server"><meta charset="utf-8" /><title>文印管理</title><link rel="stylesheet" href="/css/site.css" /></head>
<body>
<form id="form1" runat="server">
<div class="menu">
    <div id="back" runat="server" visible="false"><a href="/navigation/admin/Main.aspx" target="_parent">返回</a></div>
    <div><a href="/ys/admin/Desk.aspx" target="main">文印管理首页</a></div>
    <div id="divset1" runat="server" visible="false">
        <h3>文印申请</h3>
        <ul>
            <li><a href="/ys/admin/LApplicationSearch.aspx" target="main">申请查询</a></li>
        </ul>
    </div>
    <div id="divset2" runat="server" visible="false">
        <h3>基础设置</h3>
        <ul>
            <li><a href="/ys/admin/LCategories.aspx" target="main">文件类别</a></li>
            <li><a href="/ys/admin/LPlace.aspx" target="main">取件地点</a></li>
        </ul>
    </div>
    <div id="divset3" runat="server" visible="false">
        <h3>人员设置</h3>
        <ul>
            <li><a href="/ys/admin/LDepartment.aspx" target="main">机构审核人</a></li>
            <li><a href="/ys/admin/LWorker.aspx" target="main">文印人员</a></li>
        </ul>
    </div>
    <div id="divset4" runat="server" visible="false">
        <ul>
            <li><a href="/ys/admin/LPermissionsGL.aspx" target="main">文印管理员</a></li>
        </ul>
    </div>
    <div id="divset5" runat="server" visible="false">
        <h3>员工平台</h3>
        <ul>
            <li><a href="/navigation/ys/show/Main.aspx" target="_parent">文印申请</a></li>
        </ul>
    </div>
    <h3>&nbsp;</h3>
    <asp:LinkButton ID="LinkButton1" runat="server" OnClick="LbQuitClick" CausesValidation="false">退出</asp:LinkButton>
</div>
</form>
</body>
</html>
