<%@ Page Language="C#" AutoEventWireup="true" CodeBehind="PayPlan.aspx.cs" Inherits="Web.cg.show.pay.PayPlan" %>
<!DOCTYPE html>
<html>
<head id="Head1" runat="server"><meta charset="utf-8" /><title>付款计划</title><link rel="stylesheet" href="/css/site.css" />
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
        <asp:HyperLink ID="HyperLink2" runat="server" NavigateUrl="/cg/show/pay/PayPlanA.aspx" Text="调整付款计划" />
        <asp:HyperLink ID="HyperLink3" runat="server" NavigateUrl="/cg/show/pay/PayAdd.aspx" Text="付款申请" />
        <asp:HyperLink ID="HyperLink4" runat="server" NavigateUrl="/cg/show/pay/PayView1.aspx" Text="付款记录" />
    </div>
    <h3>待制定付款计划的合同</h3>
    <div id="divSearch1" runat="server" visible="false">在结果中查找 <asp:TextBox ID="tbSearch1" runat="server" /> <asp:Button ID="BtSearch1" runat="server" Text="查找" OnClick="BtSearch1Click" /></div>
    <asp:GridView ID="Gv" runat="server" AutoGenerateColumns="false" OnSelectedIndexChanging="GvSelectedIndexChanging" OnRowCreated="GvRowCreated" EmptyDataText="没有待制定付款计划的合同">
        <Columns>
            <asp:BoundField DataField="机构名称" HeaderText="机构名称" />
            <asp:BoundField DataField="采购编号" HeaderText="采购编号" />
            <asp:BoundField DataField="项目名称" HeaderText="项目名称" />
            <asp:BoundField DataField="供应商" HeaderText="供应商" />
            <asp:BoundField DataField="合同金额" HeaderText="合同金额" />
            <asp:BoundField DataField="固定金额" HeaderText="固定金额" />
            <asp:ButtonField CommandName="Select" Text="付款计划" />
        </Columns>
    </asp:GridView>
    <asp:Button ID="BtExcel1" runat="server" Text="导出Excel" OnClick="BtExcel1Click" Visible="false" />
<div id="thisBG" runat="server" class="bg"></div>
<div id="showMask" runat="server" class="mask">
    <table>
        <tr><td>项目</td><td><asp:Label ID="lbTitle" runat="server" />（<asp:Label ID="lbIouid" runat="server" />）</td></tr>
        <tr><td>合同金额</td><td><asp:Label ID="LbContractPrice" runat="server" Text="0" />
            <span id="SpanFinal" runat="server" visible="false">　结算金额：<asp:Label ID="LbFinalPrice" runat="server" /></span>
            <span id="SpanAudit" runat="server" visible="false">　审计金额：<asp:Label ID="LbAuditPrice" runat="server" /></span></td></tr>
        <tr><td>付款依据</td><td><asp:Label ID="LbNote" runat="server" />：<asp:Label ID="LbPrice" runat="server" /> 元；已计划 <asp:Label ID="LbPriceA" runat="server" Text="0" /> 元（<asp:Label ID="LbPriceB" runat="server" Text="0" />%），未计划 <asp:Label ID="LbPriceC" runat="server" Text="0" /> 元</td></tr>
    </table>
    <asp:GridView ID="GridView1" runat="server" AutoGenerateColumns="false" OnRowCreated="GridView1RowCreated" OnRowDeleting="GridView1RowDeleting">
            <Columns>
                <asp:BoundField DataField="payorder" HeaderText="期次" />
                <asp:BoundField DataField="price" HeaderText="金额" />
                <asp:BoundField DataField="paydate" HeaderText="付款日期" />
                <asp:BoundField DataField="note" HeaderText="说明" />
                <asp:TemplateField HeaderText="删除"><ItemTemplate><asp:LinkButton ID="LbtDel" runat="server" CommandName="Delete" Text="删除" Visible="false" CausesValidation="false" OnClientClick="return confirm('删除该期付款计划？');" /></ItemTemplate></asp:TemplateField>
                <asp:BoundField DataField="id" HeaderText="id" />
            </Columns>
        </asp:GridView>
    <asp:Panel ID="Panel1" runat="server" Visible="false">
        付款日期 <asp:TextBox ID="tbPayDate" runat="server" /><asp:RegularExpressionValidator ID="RegularExpressionValidator35" runat="server" ControlToValidate="tbPayDate" ValidationGroup="pay" ValidationExpression="^\d{4}-\d{1,2}-\d{1,2}$" Display="Dynamic" ErrorMessage="日期格式为 2024-01-31" />
        金额（或百分比，如 30%） <asp:TextBox ID="tbPrice" runat="server" /> 说明 <asp:TextBox ID="TextBox1" runat="server" />
        <asp:Button ID="btAddPay" runat="server" Text="添加付款计划" OnClick="BtAddPayClick" ValidationGroup="pay" />
    </asp:Panel>
    <asp:Button ID="BtC" runat="server" Text="关闭" OnClick="BtCClick" CausesValidation="false" />
</div>
<asp:Literal ID="Literal1" runat="server" />
</form>
</body>
</html>
