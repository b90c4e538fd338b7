<%@ Page Language="C#" AutoEventWireup="true" CodeBehind="Left.aspx.cs" Inherits="Web.navigation.cg.show.Left" %>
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
    <div id="back" runat="server" visible="false"><a href="/Default.aspx" target="_top">返回</a></div>
    <div id="u102" runat="server">
        <h4>采购申请</h4>
        <ul>
            <li><a href="/cg/show/Desk.aspx" target="main">首页</a></li>
            <li><a href="/cg/show/application/Application.aspx" target="main">采购申请</a></li>
            <li id="LiApplyBehalf" runat="server" visible="false"><a href="/cg/show/application/ApplyBehalf.aspx" target="main">代部门申请</a></li>
            <li><a href="/cg/show/application/ApplicationSerch.aspx" target="main">我的申请</a></li>
            <li><a href="/helps/cg/Lct.aspx" target="main">流程图</a></li>
        </ul>
    </div>
    <div id="appcheck" runat="server" visible="false">
        <h4>申请审核</h4>
        <ul>
            <li><a href="/cg/show/application/ApplicationCheck.aspx" target="main">待审核申请</a></li>
            <li><a href="/cg/show/application/ApplicationCheckSearch.aspx" target="main">审核记录</a></li>
        </ul>
    </div>
    <div id="AppCheck1" runat="server" visible="false">
        <h4>申请审批</h4>
        <ul>
            <li><a href="/cg/show/application/ApplicationCheck2.aspx" target="main">待审批申请</a></li>
            <li><a href="/cg/show/application/ApplicationCheck2All.aspx" target="main">共享审批</a></li>
            <li><a href="/cg/show/application/ApplicationCheckSearch.aspx" target="main">审批记录</a></li>
        </ul>
    </div>
    <div id="bid" runat="server" visible="false">
        <h4>采购处理</h4>
        <ul>
            <li><a href="/cg/show/AppProcessing.aspx" target="main">采购受理</a></li>
            <li><a href="/cg/show/application/ChangeManager1.aspx" target="main">转移管理人</a></li>
            <li><a href="/cg/show/DirectProcurement.aspx" target="main">直接采购</a></li>
            <li><a href="/cg/show/bid/Bid.aspx" target="main">竞争性采购</a></li>
            <li><a href="/cg/show/bid/BidAgentAdd.aspx" target="main">招标代理</a></li>
            <li><a href="/cg/show/contract/Contract.aspx" target="main">合同签订</a></li>
            <li><a href="/cg/show/contract/enterprise.aspx" target="main">供应商</a></li>
            <li><a href="/cg/show/pm/PmList.aspx" target="main">项目实施</a></li>
            <li><a href="/cg/show/audit/AuditAdd.aspx" target="main">审计</a></li>
            <li><a href="/cg/show/maintenance/MaintenanceAdd.aspx" target="main">维保登记</a></li>
            <li><a href="/cg/show/maintenance/MaintenanceList.aspx" target="main">维保管理</a></li>
            <li><a href="/cg/show/pay/PayPlan.aspx" target="main">付款计划</a></li>
            <li><a href="/cg/show/pay/PayAdd.aspx" target="main">付款申请</a></li>
            <li><a href="/cg/show/pay/PayView1.aspx" target="main">付款记录</a></li>
            <li><a href="/cg/show/supplement/cg/Supplement.aspx" target="main">采购补录</a></li>
            <li><a href="/cg/show/supplement/cg/SupplementSearch.aspx" target="main">补录查询</a></li>
        </ul>
    </div>
    <div id="bidcheck" runat="server" visible="false">
        <h4>竞争性采购审核</h4>
        <ul>
            <li><a href="/cg/show/bid/BidCheck1.aspx" target="main">待审核</a></li>
        </ul>
    </div>
    <div id="bidcheck1" runat="server" visible="false">
        <h4>竞争性采购审批</h4>
        <ul>
            <li><a href="/cg/show/bid/BidCheck2.aspx" target="main">待审批</a></li>
            <li><a href="/cg/show/bid/BidCheck2All.aspx" target="main">共享审批</a></li>
            <li><a href="/cg/show/bid/BidCheckSearch.aspx?t=2" target="main">审批记录</a></li>
        </ul>
    </div>
    <div id="contract" runat="server" visible="false">
        <h4>合同审核</h4>
        <ul>
            <li><a href="/cg/show/contact/ContractCheck.aspx" target="main">待审核</a></li>
            <li><a href="/cg/show/contact/ContractCheckSearch.aspx" target="main">审核记录</a></li>
        </ul>
    </div>
    <div id="conM" runat="server" visible="false">
        <h4>合同审批</h4>
        <ul>
            <li><a href="/cg/show/contract/ContractCheck2.aspx" target="main">待审批</a></li>
            <li><a href="/cg/show/contract/ContractCheck2All.aspx" target="main">共享审批</a></li>
            <li><a href="/cg/show/contract/ContractCheckSearch2.aspx" target="main">审批记录</a></li>
        </ul>
    </div>
    <div id="pay" runat="server" visible="false">
        <h4>财务</h4>
        <ul>
            <li><a href="/cg/show/pay/Pay.aspx" target="main">付款</a></li>
            <li><a href="/cg/show/pay/PayView.aspx" target="main">付款记录</a></li>
            <li><a href="/cg/show/supplement/cw/SupplementCheck.aspx" target="main">补录审核</a></li>
            <li><a href="/cg/show/supplement/cw/SupplementCheckSearch.aspx" target="main">补录审核记录</a></li>
        </ul>
    </div>
    <div id="cwgl" runat="server" visible="false">
        <h4>财务管理</h4>
        <ul>
            <li><a href="/cg/show/quota/Quota.aspx" target="main">额度管理</a></li>
            <li><a href="/cg/show/quota/QuotaAllocation.aspx" target="main">额度分配</a></li>
            <li><a href="/cg/show/supplement/cwgl/SupplementCheckM.aspx" target="main">补录复核</a></li>
            <li><a href="/cg/show/supplement/cwgl/SupplementCheckSearchM.aspx" target="main">补录复核记录</a></li>
        </ul>
    </div>
    <div id="cwjd" runat="server" visible="false">
        <h4>财务监督</h4>
        <ul>
            <li><a href="/cg/show/pay/PaySearch.aspx" target="main">应付款查询</a></li>
        </ul>
    </div>
    <div id="DivCha" runat="server" visible="false">
        <h4>查询</h4>
        <ul>
            <li id="g3" runat="server" visible="false"><a href="/cg/show/application/ApplicationSearchA.aspx" target="main">综合查询</a></li>
            <li><a href="/cg/show/bid/BidView.aspx" target="main">竞争性采购查询</a></li>
            <li><a href="/cg/show/bid/bidserch.aspx" target="main">竞争性采购检索</a></li>
            <li><a href="/cg/show/contract/ContractView.aspx" target="main">合同查询</a></li>
            <li><a href="/cg/show/contract/ContractSearch.aspx" target="main">合同检索</a></li>
            <li><a href="/cg/show/pay/PaySearch.aspx" target="main">应付款查询</a></li>
        </ul>
    </div>
    <ul id="ul03" runat="server" visible="false">
        <li><a href="/cg/show/permissions/PermissionsSQ.aspx" target="main">申请审核权限</a></li>
        <li><a href="/cg/show/permissions/PermissionsCG.aspx" target="main">采购人员权限</a></li>
        <li><a href="/cg/show/permissions/PermissionsZB.aspx" target="main">竞争性采购审核权限</a></li>
        <li><a href="/cg/show/permissions/PermissionsHT.aspx" target="main">合同审核权限</a></li>
        <li><a href="/cg/show/permissions/PermissionsCW.aspx" target="main">财务权限</a></li>
    </ul>
    <div><asp:LinkButton ID="LinkButton1" runat="server" Text="退出" OnClick="LbQuitClick" CausesValidation="false" /></div>
</form>
</body>
</html>
