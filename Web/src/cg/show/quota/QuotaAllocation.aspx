<%@ Page Language="C#" AutoEventWireup="true" CodeBehind="QuotaAllocation.aspx.cs" Inherits="Web.cg.show.quota.QuotaAllocation" %>
<!DOCTYPE html>
<html>
<head id="Head1" runat="server"><meta charset="utf-8" /><title>额度分配</title><link rel="stylesheet" href="/css/site.css" />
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
    <div id="divTitle" runat="server"><h3>额度分配（专项支付）　额度余额：<asp:Label ID="LbBalance" runat="server" /> 元</h3></div>
    <div>机构 <asp:DropDownList ID="DdlDepartment" runat="server" />
        期限 <asp:DropDownList ID="ddlDate" runat="server"><asp:ListItem Value="一个月内" /><asp:ListItem Value="三个月内" /><asp:ListItem Value="半年内" /><asp:ListItem Value="一年内" /><asp:ListItem Value="所有" Selected="True" /></asp:DropDownList>
        项目 <asp:TextBox ID="tbApp" runat="server" /> 供应商 <asp:TextBox ID="tbCompany" runat="server" />
        <asp:Button ID="btCha" runat="server" Text="查询" OnClick="BtChaClick" CausesValidation="false" /> <asp:Label ID="lbMessage" runat="server" /></div>
    <asp:GridView ID="gvPayList" runat="server" AutoGenerateColumns="false" OnSelectedIndexChanging="GvPayListSelectedIndexChanging" OnRowCreated="GvPayListRowCreated">
        <Columns>
            <asp:BoundField DataField="department" HeaderText="机构" />
            <asp:BoundField DataField="conid" HeaderText="采购编号" />
            <asp:BoundField DataField="conname" HeaderText="项目名称" />
            <asp:BoundField DataField="company" HeaderText="供应商" />
            <asp:BoundField DataField="payorder" HeaderText="次序" />
            <asp:BoundField DataField="planmoney" HeaderText="计划金额" />
            <asp:BoundField DataField="planpaydate" HeaderText="计划日期" />
            <asp:BoundField DataField="paynote" HeaderText="说明" />
            <asp:TemplateField HeaderText="支付类别"><ItemTemplate>专项支付</ItemTemplate></asp:TemplateField>
            <asp:BoundField DataField="id" HeaderText="id" />
            <asp:ButtonField CommandName="Select" Text="分配额度" />
        </Columns>
    </asp:GridView>
<div id="thisBG" runat="server" class="bg"></div>
<div id="showMask" runat="server" class="mask">
    <div>项目：<asp:Label ID="lbTiTle" runat="server" />（<asp:Label ID="lbConId" runat="server" />）　机构：<asp:Label ID="lbDepartment" runat="server" /> <asp:Label ID="LbId" runat="server" Style="display:none" /></div>
    <div id="divPlan" runat="server" visible="false"><h4>付款计划</h4>
        <asp:GridView ID="gvPayPlan" runat="server" AutoGenerateColumns="false" OnRowCreated="GvPayPlanRowCreated">
            <Columns>
                <asp:BoundField DataField="payorder" HeaderText="期次" />
                <asp:BoundField DataField="price" HeaderText="金额" />
                <asp:BoundField DataField="paydate" HeaderText="付款日期" />
                <asp:BoundField DataField="note" HeaderText="说明" />
            </Columns>
        </asp:GridView></div>
    <h4>已付款</h4>
    <asp:GridView ID="GridView1" runat="server" AutoGenerateColumns="false" OnRowCreated="GvQuotaRowCreated">
        <Columns>
            <asp:BoundField DataField="payorder" HeaderText="次序" />
            <asp:BoundField DataField="planmoney" HeaderText="计划金额" />
            <asp:BoundField DataField="money" HeaderText="实付金额" />
            <asp:BoundField DataField="payeddate" HeaderText="付款日期" />
            <asp:BoundField DataField="docid" HeaderText="凭证号" />
            <asp:BoundField DataField="state" HeaderText="状态" />
            <asp:BoundField DataField="id" HeaderText="id" />
        </Columns>
    </asp:GridView>
    <div><asp:Label ID="LbPrictType" runat="server" />：<asp:Label ID="LbPrice" runat="server" /> 元，已付 <asp:Label ID="LbPayed" runat="server" /> 元，未付 <asp:Label ID="lbOtherPrice" runat="server" /> 元</div>
    <div>本次申请：<asp:Label ID="LbMoney" runat="server" /> 元（<asp:Label ID="LbPayNote" runat="server" />）</div>
    <div>分配额度 <asp:TextBox ID="TbMoney" runat="server" /> <asp:Label ID="amountBig" runat="server" />
        <asp:RequiredFieldValidator ID="RequiredFieldValidator4" runat="server" ControlToValidate="TbMoney" ValidationGroup="q" Display="Dynamic" ErrorMessage="请填写额度" />
        <asp:RegularExpressionValidator ID="RegularExpressionValidator20" runat="server" ControlToValidate="TbMoney" ValidationGroup="q" ValidationExpression="^\d+(\.\d{1,2})?$" Display="Dynamic" ErrorMessage="额度为数字" /></div>
    <div><asp:Button ID="btUp" runat="server" Text="分配" OnClick="BtUpClick" ValidationGroup="q" /> <input type="button" value="关闭" onclick="btnclose();" /> <asp:Label ID="lbEditId" runat="server" Style="display:none" /></div>
</div>
<asp:Literal ID="Literal1" runat="server" />
</form>
</body>
</html>
