<%@ Page Language="C#" AutoEventWireup="true" CodeBehind="PayAdd.aspx.cs" Inherits="Web.cg.show.pay.PayAdd" %>
<!DOCTYPE html>
<html>
<head id="Head1" runat="server"><meta charset="utf-8" /><title>付款申请</title><link rel="stylesheet" href="/css/site.css" />
<style>
    .mask { display: none; position: absolute; top: 40px; left: 40px; background: #fff; border: 1px solid #999; padding: 10px; z-index: 10; }
    .bg { display: none; position: fixed; top: 0; left: 0; width: 100%; height: 100%; background: #000; opacity: .3; z-index: 9; }
</style>
<script type="text/javascript">
    function doSubmit2() { document.getElementById('thisBG').style.display = 'block'; document.getElementById('showMask').style.display = 'block'; }
    function btnclose() { document.getElementById('thisBG').style.display = 'none'; document.getElementById('showMask').style.display = 'none'; }
</script></head>
<body>
<form id="fom" runat="server">
    <div class="nav">
        <asp:HyperLink ID="HyperLink1" runat="server" NavigateUrl="/cg/show/pay/PayPlan.aspx" Text="付款计划" />
        <asp:HyperLink ID="HyperLink2" runat="server" NavigateUrl="/cg/show/pay/PayAdd.aspx" Text="付款申请" />
        <asp:HyperLink ID="HyperLink3" runat="server" NavigateUrl="/cg/show/pay/PayView1.aspx" Text="付款记录" />
    </div>
    <div>支付类别 <asp:DropDownList ID="ddlFunds" runat="server"><asp:ListItem Value="所有" /><asp:ListItem Value="常规支付" /><asp:ListItem Value="专项支付" /></asp:DropDownList>
        期限 <asp:DropDownList ID="ddlDate" runat="server"><asp:ListItem Value="一个月内" /><asp:ListItem Value="三个月内" Selected="True" /><asp:ListItem Value="半年内" /><asp:ListItem Value="一年内" /><asp:ListItem Value="所有" /></asp:DropDownList>
        项目 <asp:TextBox ID="tbApp" runat="server" /> 供应商 <asp:TextBox ID="tbCompany" runat="server" />
        <asp:Button ID="btCha" runat="server" Text="查询" OnClick="BtChaClick" CausesValidation="false" /></div>
    <h4>已申请、待支付</h4>
    <div id="divSearch1" runat="server" visible="false">在结果中查找 <asp:TextBox ID="tbSearch1" runat="server" /> <asp:Button ID="BtSearch1" runat="server" Text="查找" OnClick="BtSearch1Click" CausesValidation="false" /></div>
    <asp:GridView ID="gvPayList" runat="server" AutoGenerateColumns="false" OnSelectedIndexChanging="Gv1SelectedIndexChanging" OnRowCreated="GvPayListRowCreated" EmptyDataText="没有待支付的付款申请">
        <Columns>
            <asp:BoundField DataField="机构名称" HeaderText="机构名称" />
            <asp:BoundField DataField="采购编号" HeaderText="采购编号" />
            <asp:BoundField DataField="项目名称" HeaderText="项目名称" />
            <asp:BoundField DataField="供应商" HeaderText="供应商" />
            <asp:BoundField DataField="付款次序" HeaderText="付款次序" />
            <asp:BoundField DataField="计划支付金额" HeaderText="计划支付金额" />
            <asp:BoundField DataField="支付说明" HeaderText="支付说明" />
            <asp:BoundField DataField="计划支付日期" HeaderText="计划支付日期" />
            <asp:ButtonField CommandName="Select" Text="查看" />
        </Columns>
    </asp:GridView>
    <asp:Button ID="BtExcel1" runat="server" Text="导出Excel" OnClick="BtExcel1Click" Visible="false" CausesValidation="false" />
    <h4>应付款项目</h4>
    <div id="divSearch" runat="server" visible="false">在结果中查找 <asp:TextBox ID="tbSearch" runat="server" /> <asp:Button ID="btSearch" runat="server" Text="查找" OnClick="BtSearchClick" CausesValidation="false" /></div>
    <asp:GridView ID="gv1" runat="server" AutoGenerateColumns="false" OnSelectedIndexChanging="Gv1SelectedIndexChanging" OnRowCreated="GvPayListRowCreated" EmptyDataText="没有应付款项目">
        <Columns>
            <asp:BoundField DataField="机构名称" HeaderText="机构名称" />
            <asp:BoundField DataField="采购编号" HeaderText="采购编号" />
            <asp:BoundField DataField="项目名称" HeaderText="项目名称" />
            <asp:BoundField DataField="类别" HeaderText="类别" />
            <asp:BoundField DataField="支付类别" HeaderText="支付类别" />
            <asp:BoundField DataField="供应商" HeaderText="供应商" />
            <asp:BoundField DataField="是否签订合同" HeaderText="是否签订合同" />
            <asp:BoundField DataField="是否验收" HeaderText="是否验收" />
            <asp:BoundField DataField="是否审计" HeaderText="是否审计" />
            <asp:BoundField DataField="合同金额" HeaderText="合同金额" />
            <asp:BoundField DataField="验收日期" HeaderText="验收日期" />
            <asp:BoundField DataField="结算金额" HeaderText="结算金额" />
            <asp:BoundField DataField="审计金额" HeaderText="审计金额" />
            <asp:BoundField DataField="应付日期" HeaderText="应付日期" />
            <asp:BoundField DataField="应付金额" HeaderText="应付金额" />
            <asp:BoundField DataField="已付金额" HeaderText="已付金额" />
            <asp:BoundField DataField="待付金额" HeaderText="待付金额" />
            <asp:ButtonField CommandName="Select" Text="申请付款" />
        </Columns>
    </asp:GridView>
    <asp:Button ID="BtExcel" runat="server" Text="导出Excel" OnClick="BtExcelClick" Visible="false" CausesValidation="false" />
<div id="thisBG" runat="server" class="bg"></div>
<div id="showMask" runat="server" class="mask">
    <div>项目：<asp:Label ID="lbTitle" runat="server" />（<asp:Label ID="lbIouid" runat="server" />）</div>
    <asp:GridView ID="GridView1" runat="server" AutoGenerateColumns="false" OnRowDeleting="GridView1RowDeleting" OnRowCreated="GridView1RowCreated" EmptyDataText="暂无付款记录">
        <Columns>
            <asp:BoundField DataField="id" HeaderText="id" />
            <asp:BoundField DataField="payorder" HeaderText="次序" />
            <asp:BoundField DataField="planmoney" HeaderText="计划金额" />
            <asp:BoundField DataField="planpaydate" HeaderText="计划日期" />
            <asp:BoundField DataField="money" HeaderText="实付金额" />
            <asp:BoundField DataField="payeddate" HeaderText="付款日期" />
            <asp:BoundField DataField="docid" HeaderText="凭证号" />
            <asp:BoundField DataField="state" HeaderText="状态" />
            <asp:BoundField DataField="paynote" HeaderText="说明" />
            <asp:TemplateField HeaderText="删除"><ItemTemplate><asp:LinkButton ID="LinkButton1" runat="server" CommandName="Delete" Text="删除" Visible="false" CausesValidation="false" OnClientClick="return confirm('删除该付款申请？');" /></ItemTemplate></asp:TemplateField>
        </Columns>
    </asp:GridView>
    <asp:Button ID="btPayPrint" runat="server" Text="打印付款单" OnClick="BtPayPrintClick" Visible="false" CausesValidation="false" />
    <div id="divPlan" runat="server" visible="false"><h4>付款计划</h4>
        <asp:GridView ID="gvPayPlan" runat="server" AutoGenerateColumns="false">
            <Columns>
                <asp:BoundField DataField="payorder" HeaderText="期次" />
                <asp:BoundField DataField="price" HeaderText="金额" />
                <asp:BoundField DataField="paydate" HeaderText="付款日期" />
                <asp:BoundField DataField="note" HeaderText="说明" />
            </Columns>
        </asp:GridView></div>
    <asp:Panel ID="pnAddPay" runat="server" Visible="false">
        <div><asp:Label ID="LbPrictType" runat="server" />：<asp:Label ID="LbPrice" runat="server" /> 元，已付 <asp:Label ID="LbPayed" runat="server" Text="0" /> 元，未付 <asp:Label ID="lbOtherPrice" runat="server" /> 元；本次为第 <asp:Label ID="lbPayorder" runat="server" /> 次付款</div>
        <div>计划付款日期 <asp:TextBox ID="tbplanPlanpay" runat="server" /> <asp:Button ID="BtSub" runat="server" Text="计算应付" OnClick="BtSubClick" ValidationGroup="sub" />
            <asp:RequiredFieldValidator ID="RequiredFieldValidator12" runat="server" ControlToValidate="tbplanPlanpay" ValidationGroup="sub" Display="Dynamic" ErrorMessage="请填写日期" /></div>
        <div>付款金额 <asp:TextBox ID="tbplanMoney" runat="server" /> <asp:Label ID="amountBig" runat="server" />
            <asp:RequiredFieldValidator ID="RequiredFieldValidator10" runat="server" ControlToValidate="tbplanMoney" ValidationGroup="add" Display="Dynamic" ErrorMessage="请填写金额" /></div>
        <div><asp:Label ID="lbPayNote" runat="server" /> 说明 <asp:TextBox ID="tbPayNote" runat="server" /></div>
        <div><asp:Button ID="btAddNotice" runat="server" Text="提交付款申请" OnClick="BtAddNoticeClick" ValidationGroup="add" /></div>
    </asp:Panel>
    <asp:Button ID="BtC" runat="server" Text="关闭" OnClick="BtCClick" CausesValidation="false" />
</div>
<asp:Literal ID="Literal1" runat="server" />
</form>
</body>
</html>
