<%@ Page Language="C#" AutoEventWireup="true" CodeBehind="Left.aspx.cs" Inherits="Web.navigation.zb.admin.Left" %>
<!DOCTYPE html>
<html>
<head id="Head1" runat="server"><meta charset="utf-8" /><title>资金指标管理</title><link rel="stylesheet" href="/css/site.css" /></head>
<body>
<form id="form1" runat="server">
<div class="menu">
    <div id="back" runat="server" visible="false"><a href="/navigation/admin/Main.aspx" target="_parent">返回</a></div>
    <div><a href="/zb/admin/desk.aspx" target="main">资金指标管理首页</a></div>
    <div id="divset1" runat="server" visible="false">
        <h3>预算单位</h3>
        <ul>
            <li><a href="/zb/admin/LAgency.aspx" target="main">预算单位</a></li>
            <li><a href="/zb/admin/PermissionsSh.aspx" target="main">单位人员角色</a></li>
        </ul>
    </div>
    <div id="divset2" runat="server" visible="false">
        <h3>分类代码</h3>
        <ul>
            <li><a href="/zb/admin/LDisbursetype.aspx" target="main">支付方式</a></li>
            <li><a href="/zb/admin/LEconomicCategory.aspx" target="main">经济分类</a></li>
            <li><a href="/zb/admin/LFunctionalCategory.aspx" target="main">功能分类</a></li>
            <li><a href="/zb/admin/LFundCategory.aspx" target="main">资金性质</a></li>
        </ul>
    </div>
    <div id="divset3" runat="server" visible="false">
        <h3>帮助</h3>
        <ul>
            <li><a href="/helps/zb/HGuanli.aspx" target="main">指标管理说明</a></li>
        </ul>
    </div>
    <div id="divset4" runat="server" visible="false">
        <ul>
            <li><a href="/zb/admin/PermissionsGl.aspx" target="main">资金指标管理员</a></li>
        </ul>
    </div>
    <div id="divset5" runat="server" visible="false">
        <h3>员工平台</h3>
        <ul>
            <li><a href="/navigation/zb/show/Main.aspx" target="_parent">资金指标</a></li>
        </ul>
    </div>
    <h3>&nbsp;</h3>
    <asp:LinkButton ID="LinkButton1" runat="server" OnClick="LbQuitClick" CausesValidation="false">退出</asp:LinkButton>
</div>
</form>
</body>
</html>
