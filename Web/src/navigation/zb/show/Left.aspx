<%@ Page Language="C#" AutoEventWireup="true" CodeBehind="Left.aspx.cs" Inherits="Web.navigation.zb.show.Left" %>
<!DOCTYPE html>
<html>
<head id="Head1" runat="server"><meta charset="utf-8" /><title>资金指标</title><link rel="stylesheet" href="/css/site.css" /></head>
<body>
<form id="form1" runat="server">
<div class="menu">
    <div id="back" runat="server" visible="false"><a href="/navigation/yw/Main.aspx" target="_parent">返回</a></div>
    <div id="u102" runat="server" visible="false"><a href="/zb/show/desk.aspx" target="main">资金指标首页</a></div>
    <div id="ZBGL" runat="server" visible="false">
        <h3>指标管理</h3>
        <ul>
            <li><a href="/zb/show/quota/QuotaProject.aspx" target="main">新建指标文件</a></li>
            <li><a href="/zb/show/quota/Quota.aspx" target="main">指标文件与分配</a></li>
            <li><a href="/zb/show/quota/QuotaUpdate.aspx" target="main">导入指标</a></li>
            <li><a href="/zb/show/set/Agency.aspx" target="main">预算单位</a></li>
            <li><a href="/zb/show/set/AgencyUpdate.aspx" target="main">导入预算单位</a></li>
            <li><a href="/zb/show/set/PermissionsSh.aspx" target="main">单位人员角色</a></li>
            <li><a href="/zb/show/set/disbursetype.aspx" target="main">支付方式</a></li>
            <li><a href="/zb/show/set/economiccategory.aspx" target="main">经济分类</a></li>
            <li><a href="/zb/show/set/functionalcategory.aspx" target="main">功能分类</a></li>
            <li><a href="/zb/show/set/fundcategory.aspx" target="main">资金性质</a></li>
            <li><a href="/helps/zb/HGuanli.aspx" target="main">说明</a></li>
        </ul>
    </div>
    <div id="ZBSH" runat="server" visible="false">
        <h3>指标使用录入</h3>
        <ul>
            <li><a href="/zb/show/usecheck1/QuotaUse.aspx" target="main">录入支付</a></li>
            <li><a href="/zb/show/usecheck1/QuotaSearch.aspx" target="main">单位指标查询</a></li>
            <li><a href="/zb/show/usecheck1/QuotaUsedCheck.aspx" target="main">已录入支付</a></li>
            <li><a href="/helps/zb/HLuru.aspx" target="main">说明</a></li>
        </ul>
    </div>
    <div id="ZBFS" runat="server" visible="false">
        <h3>指标使用复审</h3>
        <ul>
            <li><a href="/zb/show/usecheck2/QuotaUseCheck.aspx" target="main">待复审支付</a></li>
            <li><a href="/zb/show/usecheck2/QuotaUsedSearchCheck.aspx" target="main">复审记录</a></li>
            <li><a href="/helps/zb/HFushen.aspx" target="main">说明</a></li>
        </ul>
    </div>
    <div id="Use" runat="server" visible="false">
        <h3>本单位指标</h3>
        <ul>
            <li><a href="/zb/show/use/SearchA.aspx" target="main">指标查询</a></li>
            <li><a href="/zb/show/use/SearchB.aspx" target="main">支付查询</a></li>
            <li><a href="/helps/zb/HShiyong.aspx" target="main">说明</a></li>
        </ul>
    </div>
    <div id="ZBCX" runat="server" visible="false">
        <h3>综合查询</h3>
        <ul>
            <li><a href="/zb/show/search/SearchQuotaProject.aspx" target="main">指标文件查询</a></li>
            <li><a href="/zb/show/search/SearchA.aspx" target="main">指标查询</a></li>
            <li><a href="/zb/show/search/SearchB.aspx" target="main">支付查询</a></li>
            <li><a href="/zb/show/search/SearchASum.aspx" target="main">分类汇总</a></li>
        </ul>
    </div>
    <div id="ul03" runat="server" visible="false">
        <h3>管理</h3>
        <ul>
            <li><a href="/navigation/zb/admin/Main.aspx" target="_parent">资金指标管理后台</a></li>
        </ul>
    </div>
    <h3>&nbsp;</h3>
    <asp:LinkButton ID="LinkButton1" runat="server" OnClick="LbQuitClick" CausesValidation="false">退出</asp:LinkButton>
</div>
</form>
</body>
</html>
