<%@ Page Language="C#" AutoEventWireup="true" CodeBehind="PayView1.aspx.cs" Inherits="Web.cg.show.pay.PayView1" %>
<!DOCTYPE html>
<html>
<head id="Head1" runat="server"><meta charset="utf-8" /><title>付款记录</title><link rel="stylesheet" href="/css/site.css" />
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
    <div>状态 <asp:DropDownList ID="ddlState" runat="server"><asp:ListItem Value="所有" /><asp:ListItem Value="计划" /><asp:ListItem Value="完成" Selected="True" /></asp:DropDownList>
        支付类别 <asp:DropDownList ID="ddlFunds" runat="server"><asp:ListItem Value="所有" /><asp:ListItem Value="常规支付" /><asp:ListItem Value="专项支付" /></asp:DropDownList>
        机构 <asp:DropDownList ID="ddlDepartment" runat="server" />
        期间 <asp:DropDownList ID="ddlDate" runat="server"><asp:ListItem Value="近一个月内" /><asp:ListItem Value="近三个月内" /><asp:ListItem Value="近半年内" /><asp:ListItem Value="近一年内" /><asp:ListItem Value="所有" Selected="True" /></asp:DropDownList>
        或 <asp:TextBox ID="tbDate" runat="server" Width="90" /> 至 <asp:TextBox ID="tbDate1" runat="server" Width="90" /></div>
    <div>项目 <asp:TextBox ID="tbApp" runat="server" /> 供应商 <asp:TextBox ID="tbCompany" runat="server" />
        <asp:CheckBox ID="cbNoDocId" runat="server" Text="无凭证号" /> <asp:CheckBox ID="CbNoAtt" runat="server" Text="无附件" />
        <asp:Button ID="btCha" runat="server" Text="查询" OnClick="BtChaClick" CausesValidation="false" /> <asp:Label ID="lbMessage" runat="server" /></div>
    <div id="divSearch" runat="server" visible="false">在结果中查找 <asp:TextBox ID="tbSearch" runat="server" /> <asp:Button ID="btSearch" runat="server" Text="查找" OnClick="BtSearchClick" CausesValidation="false" /></div>
    <asp:GridView ID="gvPayList" runat="server" AutoGenerateColumns="false" OnSelectedIndexChanging="GvPayListSelectedIndexChanging" OnRowCreated="GvPayListRowCreated" OnRowDeleting="GvPayListRowDeleting">
        <Columns>
            <asp:BoundField DataField="采购单号" HeaderText="采购单号" />
            <asp:BoundField DataField="项目名称" HeaderText="项目名称" />
            <asp:BoundField DataField="供应商" HeaderText="供应商" />
            <asp:BoundField DataField="付款次序" HeaderText="付款次序" />
            <asp:BoundField DataField="计划支付日期" HeaderText="计划支付日期" />
            <asp:BoundField DataField="计划支付金额" HeaderText="计划支付金额" />
            <asp:BoundField DataField="实际支付金额" HeaderText="实际支付金额" />
            <asp:BoundField DataField="财务凭证号" HeaderText="财务凭证号" />
            <asp:BoundField DataField="实际支付日期" HeaderText="实际支付日期" />
            <asp:BoundField DataField="状态" HeaderText="状态" />
            <asp:TemplateField HeaderText="附件"><ItemTemplate><asp:Label ID="lbAtt" runat="server" Text='<%# Eval("附件") %>' Visible="false" /><asp:LinkButton ID="LinkButton1" runat="server" CommandName="Delete" Text='<%# Eval("附件") %>' CausesValidation="false" /></ItemTemplate></asp:TemplateField>
            <asp:ButtonField CommandName="Select" Text="查看" />
        </Columns>
    </asp:GridView>
    <asp:Button ID="BtExcel" runat="server" Text="导出Excel" OnClick="BtExcelClick" Visible="false" CausesValidation="false" />
<div id="thisBG" runat="server" class="bg"></div>
<div id="showMask" runat="server" class="mask">
    <div>项目：<asp:Label ID="lbTiTle" runat="server" />（<asp:Label ID="lbConId" runat="server" />）　供应商：<asp:Label ID="lbCompany" runat="server" /></div>
    <div id="divPlan" runat="server" visible="false"><h4>付款计划</h4>
        <asp:GridView ID="gvPayPlan" runat="server" AutoGenerateColumns="false">
            <Columns>
                <asp:BoundField DataField="payorder" HeaderText="期次" />
                <asp:BoundField DataField="price" HeaderText="金额" />
                <asp:BoundField DataField="paydate" HeaderText="付款日期" />
                <asp:BoundField DataField="note" HeaderText="说明" />
            </Columns>
        </asp:GridView></div>
    <asp:GridView ID="GridView1" runat="server" AutoGenerateColumns="false" OnSelectedIndexChanging="GridView1SelectedIndexChanging" OnRowCreated="GridView1RowCreated" OnRowDataBound="GridView1RowDataBound" OnRowDeleting="GridView1RowDeleting">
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
            <asp:TemplateField HeaderText="附件"><ItemTemplate><asp:Label ID="lbAtt" runat="server" Text='<%# Eval("attachment") %>' Visible="false" /><asp:LinkButton ID="LinkButton1" runat="server" CommandName="Delete" Text='<%# Eval("attachment") %>' CausesValidation="false" /></ItemTemplate></asp:TemplateField>
            <asp:ButtonField CommandName="Select" Text="查看" />
        </Columns>
    </asp:GridView>
    <asp:Panel ID="plUp" runat="server" Visible="false">
        <div>第 <asp:Label ID="lbPayorderFinish" runat="server" /> 次付款（<asp:Label ID="lbFunds" runat="server" />，<asp:Label ID="lbPayState" runat="server" />），实付 <asp:Label ID="lbMoney" runat="server" /> 元
            <asp:Label ID="lbId" runat="server" Style="display:none" /></div>
        <div>付款日期 <asp:TextBox ID="tbPayDate" runat="server" /><asp:RequiredFieldValidator ID="RequiredFieldValidator3" runat="server" ControlToValidate="tbPayDate" ValidationGroup="up" Display="Dynamic" ErrorMessage="请填写付款日期" /></div>
        <div>凭证号 <asp:TextBox ID="tbDocId" runat="server" /></div>
        <div>附件 <asp:LinkButton ID="LinkButton1" runat="server" OnClick="LinkButton1Click" CausesValidation="false" /> 
            <asp:FileUpload ID="FileUpload1" runat="server" /> <asp:Button ID="btUpload" runat="server" Text="上传" OnClick="BtUploadClick" CausesValidation="false" /></div>
        <div>说明 <asp:TextBox ID="tbPayNote" runat="server" /></div>
        <div><asp:Button ID="btUp" runat="server" Text="保存修改" OnClick="BtUpClick" ValidationGroup="up" /> <asp:Button ID="btDel" runat="server" Text="删除附件" OnClick="BtDelClick" Visible="false" CausesValidation="false" /> <asp:Label ID="lbEditId" runat="server" Style="display:none" /></div>
    </asp:Panel>
    <asp:Button ID="BtC" runat="server" Text="关闭" OnClick="BtCClick" CausesValidation="false" />
</div>
<asp:Literal ID="Literal1" runat="server" />
</form>
</body>
</html>
