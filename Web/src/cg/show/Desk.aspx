<%@ Page Language="C#" AutoEventWireup="true" CodeBehind="Desk.aspx.cs" Inherits="Web.cg.show.Desk" %>
<!DOCTYPE html>
<html>
<head id="Head1" runat="server"><meta charset="utf-8" /><title>采购管理</title><link rel="stylesheet" href="/css/site.css" /></head>
<body>
<form id="fom" runat="server">
    <div>
        <asp:ImageButton ID="ImageButton1" runat="server" ImageUrl="/images/blank.gif" AlternateText="采购申请" OnClick="ImageButton1Click" CausesValidation="false" /> 采购申请
        <asp:ImageButton ID="ImageButton4" runat="server" ImageUrl="/images/blank.gif" AlternateText="我的申请" OnClick="ImageButton4Click" CausesValidation="false" /> 我的申请
    </div>
    <div id="divImgStaff" runat="server" visible="false"><asp:ImageButton ID="imageStaff" runat="server" ImageUrl="/images/blank.gif" AlternateText="员工资料" OnClick="ImageBtnClick" CausesValidation="false" /> 员工资料</div>
    <div id="divImgNotice" runat="server" visible="false"><asp:ImageButton ID="imageNotice" runat="server" ImageUrl="/images/blank.gif" AlternateText="通知公告" OnClick="ImageBtnClick" CausesValidation="false" /> 通知公告</div>
    <div id="divImgGuestbook" runat="server" visible="false"><asp:ImageButton ID="imageGuestbook" runat="server" ImageUrl="/images/blank.gif" AlternateText="留言板" OnClick="ImageBtnClick" CausesValidation="false" /> 留言板</div>
    <div id="divTitle" runat="server" visible="false"><h4>待办事项</h4></div>
    <div id="divCheck" runat="server" visible="false">申请待审核：<asp:Label ID="lbChecknumber" runat="server" /> <asp:HyperLink ID="HyperLink1" runat="server" NavigateUrl="/cg/show/application/ApplicationCheck.aspx" Text="处理" /></div>
    <div id="divCheck2" runat="server" visible="false">申请待审批：<asp:Label ID="lbChecknumber2" runat="server" /> <asp:HyperLink ID="HyperLink11" runat="server" NavigateUrl="/cg/show/application/ApplicationCheck2.aspx" Text="处理" /></div>
    <div id="divCheck3" runat="server" visible="false">竞争性采购待审核：<asp:Label ID="lbChecknumber3" runat="server" /> <asp:HyperLink ID="HyperLink12" runat="server" NavigateUrl="/cg/show/bid/BidCheck1.aspx" Text="处理" /></div>
    <div id="divCheck4" runat="server" visible="false">竞争性采购待审批：<asp:Label ID="lbChecknumber4" runat="server" /> <asp:HyperLink ID="HyperLink13" runat="server" NavigateUrl="/cg/show/bid/BidCheck2.aspx" Text="处理" /></div>
    <div id="divCheck5" runat="server" visible="false">合同待审核：<asp:Label ID="lbChecknumber5" runat="server" /> <asp:HyperLink ID="HyperLink14" runat="server" NavigateUrl="/cg/show/contact/ContractCheck.aspx" Text="处理" /></div>
    <div id="divCheck6" runat="server" visible="false">合同待审批：<asp:Label ID="lbChecknumber6" runat="server" /> <asp:HyperLink ID="HyperLink15" runat="server" NavigateUrl="/cg/show/contract/ContractCheck2.aspx" Text="处理" /></div>
    <div id="divContractCheck" runat="server" visible="false">合同待审核：<asp:Label ID="lbContractCheckNumber" runat="server" /> <asp:HyperLink ID="HyperLink2" runat="server" NavigateUrl="/cg/show/contact/ContractCheck.aspx" Text="处理" /></div>
    <div id="divAppprocessing" runat="server" visible="false">待采购处理：<asp:Label ID="lbAppprocessingnumber" runat="server" /> <asp:HyperLink ID="HyperLink3" runat="server" NavigateUrl="/cg/show/AppProcessing.aspx" Text="处理" /></div>
    <div id="divBidAdd" runat="server" visible="false">待建竞争性采购：<asp:Label ID="lbBidAdd" runat="server" /> <asp:HyperLink ID="HyperLink4" runat="server" NavigateUrl="/cg/show/bid/Bid.aspx" Text="处理" /></div>
    <div id="divBid" runat="server" visible="false">竞争性采购编辑中：<asp:Label ID="lbBid" runat="server" /> <asp:HyperLink ID="HyperLink5" runat="server" NavigateUrl="/cg/show/bid/Bid.aspx" Text="处理" /></div>
    <div id="divBidChecked" runat="server" visible="false">竞争性采购已审批：<asp:Label ID="lbBidChecked" runat="server" /> <asp:HyperLink ID="HyperLink16" runat="server" NavigateUrl="/cg/show/bid/Bid.aspx" Text="处理" /></div>
    <div id="divContractAdd" runat="server" visible="false">待签合同：<asp:Label ID="lbContractAdd" runat="server" /> <asp:HyperLink ID="HyperLink6" runat="server" NavigateUrl="/cg/show/contract/Contract.aspx" Text="处理" /></div>
    <div id="divContractEdit" runat="server" visible="false">合同编辑中：<asp:Label ID="lbContractEdit" runat="server" /> <asp:HyperLink ID="HyperLink7" runat="server" NavigateUrl="/cg/show/contract/Contract.aspx" Text="处理" /></div>
    <div id="divContractFinish" runat="server" visible="false">合同已审批待签订：<asp:Label ID="lbContractFinishNumber" runat="server" /> <asp:HyperLink ID="HyperLink8" runat="server" NavigateUrl="/cg/show/contract/Contract.aspx" Text="处理" /></div>
    <div id="divPay" runat="server" visible="false">三个月内到期付款：<asp:Label ID="lbPay" runat="server" /> <asp:HyperLink ID="HyperLink9" runat="server" NavigateUrl="/cg/show/pay/PayAdd.aspx" Text="处理" /></div>
    <div id="divMaintenance" runat="server" visible="false">维保中：<asp:Label ID="lbMaintenance" runat="server" /> <asp:HyperLink ID="HyperLink10" runat="server" NavigateUrl="/cg/show/maintenance/MaintenanceList.aspx" Text="查看" /></div>
</form>
</body>
</html>
