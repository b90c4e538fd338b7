<%@ Page Language="C#" AutoEventWireup="true" CodeBehind="Left.aspx.cs" Inherits="Web.navigation.sb.show.Left" %>
<!DOCTYPE html>
<html>
<head id="Head1" runat="server"><meta charset="utf-8" /><title>设备借还</title><link rel="stylesheet" href="/css/site.css" />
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
        <h4>设备借还</h4>
        <ul>
            <li><a href="/sb/show/Desk.aspx" target="main">首页</a></li>
            <li><a href="/sb/show/OverView.aspx" target="main">我的概览</a></li>
            <li><a href="/sb/show/PreLend.aspx" target="main">设备预借</a></li>
            <li><a href="/sb/show/PreGet.aspx" target="main">耗材预领</a></li>
            <li><a href="/sb/show/LendSearch.aspx" target="main">我的借用（延期/报损）</a></li>
            <li><a href="/sb/show/YanqiSearch.aspx" target="main">我的延期申请</a></li>
            <li><a href="/sb/show/SearchLend2.aspx" target="main">借用记录</a></li>
            <li><a href="/sb/show/ReturnSearch.aspx" target="main">归还记录</a></li>
            <li><a href="/sb/show/GetSearch.aspx" target="main">领用记录</a></li>
            <li><a href="/sb/show/LossSearch.aspx" target="main">我的报损</a></li>
        </ul>
    </div>
    <div id="jh" runat="server" visible="false">
        <h4>借还维护</h4>
        <ul>
            <li id="lij0" runat="server" visible="false"><a href="/sb/show/JHLend.aspx" target="main">设备借出</a></li>
            <li id="lij1" runat="server" visible="false"><a href="/sb/show/JHReturn.aspx" target="main">设备归还</a></li>
            <li id="lij2" runat="server" visible="false"><a href="/sb/show/JHLendDateChange.aspx" target="main">延期审批</a></li>
            <li id="lij3" runat="server" visible="false"><a href="/sb/show/JHLendSearch.aspx" target="main">借用查询</a></li>
            <li id="lij4" runat="server" visible="false"><a href="/sb/show/JHReturnSearch.aspx" target="main">归还查询</a></li>
        </ul>
        <h4>设备维护</h4>
        <ul>
            <li id="lil0" runat="server" visible="false"><a href="/sb/show/JHSearchStorage.aspx" target="main">库存查询</a></li>
            <li id="lil1" runat="server" visible="false"><a href="/sb/show/StorageEditSearch.aspx" target="main">库存变更记录</a></li>
        </ul>
    </div>
    <div id="gl" runat="server" visible="false">
        <h4>审核</h4>
        <ul>
            <li><a href="/sb/show/WarehousingChecked.aspx" target="main">入库审核</a></li>
            <li><a href="/sb/show/WarehousingCheckSearch.aspx" target="main">入库查询</a></li>
            <li><a href="/sb/show/StoragEeditCheck.aspx" target="main">库存变更审核</a></li>
            <li><a href="/sb/show/StorageEditSearch.aspx" target="main">库存变更记录</a></li>
            <li><a href="/sb/show/LossChecked.aspx" target="main">报损审核</a></li>
            <li><a href="/sb/show/SearchLossCheck.aspx" target="main">报损查询</a></li>
        </ul>
    </div>
    <ul id="ul03" runat="server" visible="false">
        <li><a href="/admin/Default.aspx" target="_top">设备管理（管理员登录）</a></li>
    </ul>
    <div><asp:LinkButton ID="LinkButton1" runat="server" Text="退出" OnClick="LbQuitClick" CausesValidation="false" /></div>
</form>
</body>
</html>
