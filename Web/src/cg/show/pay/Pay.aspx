<%@ Page Language="C#" AutoEventWireup="true" CodeBehind="Pay.aspx.cs" Inherits="Web.cg.show.pay.Pay" %>
<!DOCTYPE html>
<html>
<head id="Head1" runat="server"><meta charset="utf-8" /><title>付款</title><link rel="stylesheet" href="/css/site.css" />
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
    <div id="divTitle" runat="server"><h3>付款</h3></div>
    <div>支付类别 <asp:DropDownList ID="ddlFunds" runat="server"><asp:ListItem Value="所有" /><asp:ListItem Value="常规支付" /><asp:ListItem Value="专项支付" /></asp:DropDownList>
        机构 <asp:DropDownList ID="ddlDepartment" runat="server" />
        期限 <asp:DropDownList ID="ddlDate" runat="server"><asp:ListItem Value="一个月内" /><asp:ListItem Value="三个月内" /><asp:ListItem Value="半年内" /><asp:ListItem Value="一年内" /><asp:ListItem Value="所有" Selected="True" /></asp:DropDownList>
        项目 <asp:TextBox ID="tbApp" runat="server" /> 供应商 <asp:TextBox ID="tbCompany" runat="server" />
        <asp:Button ID="btCha" runat="server" Text="查询" OnClick="BtChaClick" CausesValidation="false" /></div>
    <asp:Label ID="lbMessage" runat="server" />
    <asp:GridView ID="gvPayList" runat="server" AutoGenerateColumns="false" OnSelectedIndexChanging="GvPayListSelectedIndexChanging" OnRowCreated="GvPayListRowCreated">
        <Columns>
            <asp:BoundField DataField="department" HeaderText="机构" />
            <asp:BoundField DataField="conid" HeaderText="采购编号" />
            <asp:BoundField DataField="conname" HeaderText="项目名称" />
            <asp:BoundField DataField="company" HeaderText="供应商" />
            <asp:BoundField DataField="payorder" HeaderText="次序" />
            <asp:BoundField DataField="planmoney" HeaderText="计划金额" />
            <asp:BoundField DataField="planpaydate" HeaderText="计划日期" />
            <asp:BoundField DataField="funds" HeaderText="支付类别" />
            <asp:BoundField DataField="quotamoney" HeaderText="已分配额度" />
            <asp:BoundField DataField="paynote" HeaderText="说明" />
            <asp:ButtonField CommandName="Select" Text="付款" />
        </Columns>
    </asp:GridView>
<div id="thisBG" runat="server" class="bg"></div>
<div id="showMask" runat="server" class="mask">
    <div>项目：<asp:Label ID="lbTiTle" runat="server" />（<asp:Label ID="lbConId" runat="server" />）　机构：<asp:Label ID="LbDep" runat="server" />　<asp:Label ID="lbFundsview" runat="server" /></div>
    <div id="DivM1" runat="server" visible="false">实购合计：<asp:Label ID="LbM10" runat="server" Text="0" /> 元</div>
    <div id="DivM2" runat="server" visible="false">合同金额：<asp:Label ID="LbM21" runat="server" />　验收：<asp:Label ID="LbM22" runat="server" />　结算金额：<asp:Label ID="LbM23" runat="server" />　审计：<asp:Label ID="LbM24" runat="server" />　审计金额：<asp:Label ID="LbM25" runat="server" /></div>
    <div id="divPlan" runat="server" visible="false"><h4>付款计划</h4>
        <asp:GridView ID="gvPayPlan" runat="server" AutoGenerateColumns="false">
            <Columns>
                <asp:BoundField DataField="payorder" HeaderText="期次" />
                <asp:BoundField DataField="price" HeaderText="金额" />
                <asp:BoundField DataField="paydate" HeaderText="付款日期" />
                <asp:BoundField DataField="note" HeaderText="说明" />
            </Columns>
        </asp:GridView></div>
    <h4>付款记录</h4>
    <asp:GridView ID="GridView1" runat="server" AutoGenerateColumns="false" OnSelectedIndexChanging="GridView1SelectedIndexChanging" OnRowCreated="GridView1RowCreated">
        <Columns>
            <asp:BoundField DataField="id" HeaderText="id" />
            <asp:BoundField DataField="payorder" HeaderText="次序" />
            <asp:BoundField DataField="funds" HeaderText="支付类别" />
            <asp:BoundField DataField="planmoney" HeaderText="计划金额" />
            <asp:BoundField DataField="planpaydate" HeaderText="计划日期" />
            <asp:BoundField DataField="money" HeaderText="实付金额" />
            <asp:BoundField DataField="payeddate" HeaderText="付款日期" />
            <asp:BoundField DataField="docid" HeaderText="凭证号" />
            <asp:BoundField DataField="state" HeaderText="状态" />
            <asp:ButtonField CommandName="Select" Text="办理" />
        </Columns>
    </asp:GridView>
    <asp:Panel ID="plUp" runat="server" Visible="false">
        <div><asp:Label ID="LbPrictType" runat="server" />：<asp:Label ID="LbPrice" runat="server" /> 元，已付 <asp:Label ID="LbPayed" runat="server" Text="0" /> 元，未付 <asp:Label ID="lbOtherPrice" runat="server" /> 元</div>
        <div>第 <asp:Label ID="lbPayorderFinish" runat="server" /> 次付款（<asp:Label ID="lbFunds" runat="server" />，<asp:Label ID="lbPayState" runat="server" />）
            <asp:Label ID="lbId" runat="server" Style="display:none" /><asp:Label ID="lbRowIndex" runat="server" Style="display:none" />
            <asp:Button ID="btDel" runat="server" Text="删除付款记录" OnClick="BtDelClick" Visible="false" CausesValidation="false" OnClientClick="return confirm('删除该付款记录？');" /></div>
        <div>计划：<asp:Label ID="lbplanPlanpayDate" runat="server" /> 支付 <asp:Label ID="lbplanMoney" runat="server" /> 元
            <asp:Button ID="btMoling" runat="server" Text="抹零结清" OnClick="BtMolingClick" Visible="false" CausesValidation="false" OnClientClick="return confirm('按实付金额结清该项目？');" /></div>
        <div>实付金额 <asp:TextBox ID="tbMoney" runat="server" /> <asp:Label ID="amountBig" runat="server" /> <asp:Label ID="LbQuota" runat="server" />
            <asp:RequiredFieldValidator ID="RequiredFieldValidator1" runat="server" ControlToValidate="tbMoney" ValidationGroup="pay" Display="Dynamic" ErrorMessage="请填写实付金额" /></div>
        <div>付款日期 <asp:TextBox ID="tbPayDate" runat="server" /><asp:RequiredFieldValidator ID="RequiredFieldValidator3" runat="server" ControlToValidate="tbPayDate" ValidationGroup="pay" Display="Dynamic" ErrorMessage="请填写付款日期" /></div>
        <div>凭证号 <asp:TextBox ID="tbDocId" runat="server" /></div>
        <div>附件 <asp:LinkButton ID="LinkButton1" runat="server" OnClick="LinkButton1Click" CausesValidation="false" /> <asp:Button ID="BtDelFile" runat="server" Text="删除附件" OnClick="BtDelFileClick" Visible="false" CausesValidation="false" />
            <asp:FileUpload ID="FileUpload1" runat="server" /> <asp:Button ID="btUpload" runat="server" Text="上传" OnClick="BtUploadClick" CausesValidation="false" /></div>
        <div>说明 <asp:TextBox ID="tbPayNote" runat="server" /></div>
        <div><asp:Button ID="btUp" runat="server" Text="确认付款" OnClick="BtUpClick" ValidationGroup="pay" /> <asp:Label ID="lbEditId" runat="server" Style="display:none" /></div>
    </asp:Panel>
    <asp:Button ID="BtC" runat="server" Text="关闭" OnClick="BtCClick" CausesValidation="false" />
</div>
<asp:Literal ID="Literal1" runat="server" />
</form>
</body>
</html>
