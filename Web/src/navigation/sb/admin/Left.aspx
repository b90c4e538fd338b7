<%@ Page Language="C#" AutoEventWireup="true" CodeBehind="Left.aspx.cs" Inherits="Web.navigation.sb.admin.Left" %>
<!DOCTYPE html>
<html>
<head id="Head1" runat="server"><meta charset="utf-8" /><title>设备管理</title><link rel="stylesheet" href="/css/site.css" />
<style>
    body { font-size: 13px; margin: 4px; }
    ul { list-style: none; padding-left: 8px; margin: 2px 0 8px 0; }
    h4 { margin: 6px 0 2px 0; }
</style>
</head>
<body>
<form id="form1" runat="server">
    <div id="back" runat="server" visible="false"><a href="/navigation/admin/Main.aspx" target="_parent">返回</a></div>
    <div><a href="/sb/admin/LDesk.aspx" target="main">设备管理首页</a> | <a href="/sb/admin/LOverView.aspx" target="main">概览</a></div>
    <div id="divset1" runat="server" visible="false">
        <h4>借还管理</h4>
        <ul>
            <li><a href="/sb/admin/LLend.aspx" target="main">设备借出</a></li>
            <li><a href="/sb/admin/LReturn.aspx" target="main">设备归还</a></li>
            <li><a href="/sb/admin/LGet.aspx" target="main">耗材领用</a></li>
            <li><a href="/sb/admin/LKeeping.aspx" target="main">设备保管</a></li>
            <li><a href="/sb/admin/LLendDateChange.aspx" target="main">延期审批</a></li>
        </ul>
    </div>
    <div id="divset2" runat="server" visible="false">
        <h4>入库与库存</h4>
        <ul>
            <li><a href="/sb/admin/LWarehousingInto.aspx" target="main">设备入库</a></li>
            <li><a href="/sb/admin/LWarehousingUpload.aspx" target="main">批量入库</a></li>
            <li><a href="/sb/admin/LWarehousingEdit.aspx" target="main">入库修改</a></li>
            <li><a href="/sb/admin/LWarehousingAudit.aspx" target="main">入库审核</a></li>
            <li><a href="/sb/admin/LStorageEdit.aspx" target="main">库存变更</a></li>
            <li><a href="/sb/admin/LStorageEditCheck.aspx" target="main">变更审核</a></li>
            <li><a href="/sb/admin/LInventoryStar.aspx" target="main">开始盘点</a></li>
            <li><a href="/sb/admin/LInventory.aspx" target="main">盘点扫描</a></li>
            <li><a href="/sb/admin/LInventorySelect.aspx" target="main">盘点结果</a></li>
        </ul>
    </div>
    <div id="divset3" runat="server" visible="false">
        <h4>报损与检测</h4>
        <ul>
            <li><a href="/sb/admin/LLoss1.aspx" target="main">库存报损</a></li>
            <li><a href="/sb/admin/LLoss2.aspx" target="main">借用报损</a></li>
            <li><a href="/sb/admin/LLossCheck.aspx" target="main">报损审核</a></li>
            <li><a href="/sb/admin/LTestingSearch1.aspx" target="main">待检设备</a></li>
            <li><a href="/sb/admin/LTestingLend.aspx" target="main">送检借出</a></li>
            <li><a href="/sb/admin/LTestingSearch2.aspx" target="main">送检中设备</a></li>
            <li><a href="/sb/admin/LTestingReturn.aspx" target="main">检后入库</a></li>
        </ul>
    </div>
    <div id="divset4" runat="server" visible="false">
        <h4>系统设置</h4>
        <ul>
            <li id="li0" runat="server" visible="false"><a href="/sb/admin/LPermissionsGL.aspx" target="main">权限设置</a></li>
            <li id="li1" runat="server" visible="false"><a href="/sb/admin/Lsystem.aspx" target="main">参数设置</a></li>
        </ul>
        <ul id="sbset" runat="server" visible="false">
            <li><a href="/sb/admin/LCategories.aspx" target="main">设备类别</a></li>
            <li><a href="/sb/admin/LLocationUser.aspx" target="main">使用地点</a></li>
        </ul>
    </div>
    <div id="divset5" runat="server" visible="false">
        <h4>查询统计</h4>
        <ul>
            <li><a href="/sb/admin/LStorageSearch.aspx" target="main">库存查询</a></li>
            <li><a href="/sb/admin/LWarehousingSerch.aspx" target="main">入库查询</a></li>
            <li><a href="/sb/admin/LLendSearch.aspx" target="main">借用查询</a></li>
            <li><a href="/sb/admin/LReturnSearch.aspx" target="main">归还查询</a></li>
            <li><a href="/sb/admin/LGetSearch.aspx" target="main">领用查询</a></li>
            <li><a href="/sb/admin/LKeepingSearch.aspx" target="main">保管查询（按负责人）</a></li>
            <li><a href="/sb/admin/LKeepingSearch2.aspx" target="main">保管查询（按地点）</a></li>
            <li><a href="/sb/admin/LStorageEditSearch.aspx" target="main">变更记录</a></li>
            <li><a href="/sb/admin/LLossSearch.aspx" target="main">报损查询</a></li>
        </ul>
    </div>
    <div><asp:LinkButton ID="LinkButton1" runat="server" Text="退出" OnClick="LbQuitClick" CausesValidation="false" /></div>
</form>
</body>
</html>
