<%@ Page Language="C#" AutoEventWireup="true" CodeBehind="Left.aspx.cs" Inherits="Web.navigation.cg.admin.Left" %>
<!DOCTYPE html>
<html>
<head id="Head1" runat="server"><meta charset="utf-8" /><title>采购管理</title>
<style>
    body { font-size: 13px; margin: 4px; }
    ul { list-style: none; padding-left: 8px; margin: 2px 0 8px 0; }
    h4 { margin: 6px 0 2px 0; }
</style>
</head>
<body>
<form id="form1" runat="server">
    <div id="back" runat="server" visible="false"><a href="/admin/Default.aspx" target="_top">返回</a></div>
    <div id="divset1" runat="server" visible="false">
        <h4>采购管理</h4>
        <ul>
            <li><a href="/cg/admin/Desk.aspx" target="main">首页</a></li>
            <li><a href="/cg/admin/CgList/CgList.aspx" target="main">采购总览</a></li>
        </ul>
    </div>
    <div id="divset2" runat="server" visible="false">
        <h4>基础设置</h4>
        <ul>
            <li><a href="/cg/admin/CGSystem.aspx" target="main">单位、年度、资金来源</a></li>
            <li><a href="/cg/admin/CgBidAgent.aspx" target="main">招标代理</a></li>
            <li><a href="/cg/admin/CgBidAgentDep.aspx" target="main">部门招标代理</a></li>
            <li><a href="/cg/admin/CGEnterprise.aspx" target="main">供应商</a></li>
        </ul>
    </div>
    <div id="divset3" runat="server" visible="false">
        <h4>权限设置</h4>
        <ul>
            <li><a href="/cg/admin/permissions/Permissions.aspx" target="main">权限总览</a></li>
            <li><a href="/cg/admin/permissions/PermissionsSq.aspx" target="main">申请审核</a></li>
            <li><a href="/cg/admin/permissions/PermissionsSqgl.aspx" target="main">申请审批</a></li>
            <li><a href="/cg/admin/permissions/PermissionsCg.aspx" target="main">采购人员</a></li>
            <li><a href="/cg/admin/permissions/PermissionsZb.aspx" target="main">竞争性采购审核</a></li>
            <li><a href="/cg/admin/permissions/PermissionsZbgl.aspx" target="main">竞争性采购审批</a></li>
            <li><a href="/cg/admin/permissions/PermissionsHt.aspx" target="main">合同审核</a></li>
            <li><a href="/cg/admin/permissions/PermissionsHtgl.aspx" target="main">合同审批</a></li>
        </ul>
    </div>
    <div id="divset4" runat="server" visible="false">
        <h4>采购管理权限</h4>
        <ul>
            <li><a href="/cg/admin/permissions/PermissionsGl.aspx" target="main">采购管理（部门）</a></li>
        </ul>
    </div>
    <div id="divset5" runat="server" visible="false">
        <h4>财务权限</h4>
        <ul>
            <li><a href="/cg/admin/permissions/PermissionsCw.aspx" target="main">财务</a></li>
            <li><a href="/cg/admin/permissions/PermissionsCwgl.aspx" target="main">财务管理</a></li>
            <li><a href="/cg/admin/permissions/PermissionsCwjd.aspx" target="main">财务监督</a></li>
        </ul>
    </div>
    <div><asp:LinkButton ID="LinkButton1" runat="server" Text="退出" OnClick="LbQuitClick" CausesValidation="false" /></div>
</form>
</body>
</html>
