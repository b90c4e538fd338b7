<%@ Page Language="C#" AutoEventWireup="true" CodeBehind="PaySearch.aspx.cs" Inherits="Web.cg.show.pay.PaySearch" %>
<!DOCTYPE html>
<html>
<head id="Head1" runat="server"><meta charset="utf-8" /><title>应付款查询</title><link rel="stylesheet" href="/css/site.css" />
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
    <asp:Panel ID="pnApp" runat="server">
        <h3><asp:Label ID="lbbiaoti" runat="server" Text="应付款查询" /></h3>
        <div>类别 <asp:DropDownList ID="DdlType" runat="server"><asp:ListItem Value="所有" /><asp:ListItem Value="货物" /><asp:ListItem Value="服务" /><asp:ListItem Value="工程" /></asp:DropDownList>
            支付类别 <asp:DropDownList ID="ddlFunds" runat="server"><asp:ListItem Value="所有" /><asp:ListItem Value="常规支付" /><asp:ListItem Value="专项支付" /></asp:DropDownList>
            机构 <asp:DropDownList ID="DdlDepartment" runat="server" />
            期限 <asp:DropDownList ID="ddlDate" runat="server"><asp:ListItem Value="一个月内" /><asp:ListItem Value="三个月内" /><asp:ListItem Value="半年内" /><asp:ListItem Value="一年内" /><asp:ListItem Value="所有" Selected="True" /></asp:DropDownList>
            项目 <asp:TextBox ID="tbApp" runat="server" /> 供应商 <asp:TextBox ID="tbCompany" runat="server" />
            <asp:Button ID="btQuery2" runat="server" Text="查询" OnClick="BtnQuery2Click" /></div>
        <div id="divSearch" runat="server" visible="false">在结果中查找 <asp:TextBox ID="tbSearch" runat="server" /> <asp:Button ID="btSearch" runat="server" Text="查找" OnClick="BtSearchClick" /></div>
        <asp:GridView ID="GridView1" runat="server" AutoGenerateColumns="false" OnSelectedIndexChanging="GridView1SelectedIndexChanging" OnRowDataBound="GridView1RowDataBound" OnRowCreated="GridView1RowCreated" EmptyDataText="没有应付款">
            <Columns>
            <asp:BoundField DataField="机构名称" HeaderText="机构名称" />
            <asp:BoundField DataField="申请编号" HeaderText="申请编号" />
            <asp:BoundField DataField="项目名称" HeaderText="项目名称" />
            <asp:BoundField DataField="类别" HeaderText="类别" />
            <asp:BoundField DataField="支付类别" HeaderText="支付类别" />
            <asp:BoundField DataField="供应商" HeaderText="供应商" />
            <asp:BoundField DataField="是否签订合同" HeaderText="是否签订合同" />
            <asp:BoundField DataField="是否验收" HeaderText="是否验收" />
            <asp:BoundField DataField="是否审计" HeaderText="是否审计" />
            <asp:BoundField DataField="申请金额" HeaderText="申请金额" />
            <asp:BoundField DataField="合同金额" HeaderText="合同金额" />
            <asp:BoundField DataField="验收日期" HeaderText="验收日期" />
            <asp:BoundField DataField="结算金额" HeaderText="结算金额" />
            <asp:BoundField DataField="审计金额" HeaderText="审计金额" />
            <asp:BoundField DataField="应付日期" HeaderText="应付日期" />
            <asp:BoundField DataField="应付金额" HeaderText="应付金额" />
            <asp:BoundField DataField="已付金额" HeaderText="已付金额" />
            <asp:BoundField DataField="待付金额" HeaderText="待付金额" />
            <asp:ButtonField CommandName="Select" Text="查看" />
            </Columns>
        </asp:GridView>
        <asp:Button ID="BtExcel" runat="server" Text="导出Excel" OnClick="BtExcelClick" Visible="false" />
    </asp:Panel>
<div id="thisBG" runat="server" class="bg"></div>
<div id="showMask" runat="server" class="mask">
    <div>项目：<asp:Label ID="lbTiTle" runat="server" />（<asp:Label ID="lbConId" runat="server" />）<asp:Label ID="lbFundsview" runat="server" /></div>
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
    <asp:GridView ID="GridView2" runat="server" AutoGenerateColumns="false" OnRowCreated="GridView2RowCreated">
        <Columns>
            <asp:BoundField DataField="payorder" HeaderText="次序" />
            <asp:BoundField DataField="planmoney" HeaderText="计划金额" />
            <asp:BoundField DataField="planpaydate" HeaderText="计划日期" />
            <asp:BoundField DataField="money" HeaderText="实付金额" />
            <asp:BoundField DataField="payeddate" HeaderText="付款日期" />
            <asp:BoundField DataField="state" HeaderText="状态" />
        </Columns>
    </asp:GridView>
    <input type="button" value="关闭" onclick="btnclose();" />
</div>
<asp:Literal ID="Literal1" runat="server" />
</form>
</body>
</html>
