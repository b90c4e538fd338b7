<%@ Page Language="C#" AutoEventWireup="true" CodeBehind="ContractSearch.aspx.cs" Inherits="Web.cg.show.contract.ContractSearch" %>
<!DOCTYPE html>
<html>
<head id="Head1" runat="server"><meta charset="utf-8" /><title>合同查询</title><link rel="stylesheet" href="/css/site.css" />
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
    <h3>合同查询</h3>
    <div>年度 <asp:DropDownList ID="ddlYears" runat="server" />
        部门 <asp:DropDownList ID="DdlDepartment" runat="server" AutoPostBack="true" OnSelectedIndexChanged="DdlDepartment_SelectedIndexChanged" />
        采购人 <asp:DropDownList ID="ddlManager" runat="server" />
        合同名称 <asp:TextBox ID="tbName" runat="server" /> 供应商 <asp:TextBox ID="tbCom" runat="server" />
        <asp:Button ID="btQuery2" runat="server" Text="查询" OnClick="BtnQuery2Click" /></div>
    <asp:Panel ID="plZong" runat="server">
        <div id="divSearch" runat="server" visible="false">在结果中查找 <asp:TextBox ID="tbSearch" runat="server" /> <asp:Button ID="btSearch" runat="server" Text="查找" OnClick="BtSearchClick" /></div>
        <asp:GridView ID="GridView1" runat="server" AutoGenerateColumns="false" OnSelectedIndexChanging="GridView1_SelectedIndexChanging" OnRowDataBound="GridView1RowDataBound" OnRowCreated="GridView1RowCreated" EmptyDataText="没有记录">
        <Columns>
            <asp:BoundField DataField="合同编号" HeaderText="合同编号" />
            <asp:BoundField DataField="合同名称" HeaderText="合同名称" />
            <asp:BoundField DataField="合同价" HeaderText="合同价" />
            <asp:BoundField DataField="单位名称" HeaderText="单位名称" />
            <asp:BoundField DataField="签字人" HeaderText="签字人" />
            <asp:BoundField DataField="生效日期" HeaderText="生效日期" />
            <asp:BoundField DataField="结束时间" HeaderText="结束时间" />
            <asp:BoundField DataField="状态" HeaderText="状态" />
            <asp:ButtonField CommandName="Select" Text="查看" />
        </Columns>
    </asp:GridView>
        <table><tr><td id="allowpage" runat="server"></td></tr></table>
        <asp:Button ID="BtExcel" runat="server" Text="导出Excel" OnClick="BtExcelClick" Visible="false" />
    </asp:Panel>
<div id="thisBG" runat="server" class="bg"></div>
<div id="showMask" runat="server" class="mask">
    <table>
        <tr><td colspan="2"><b><asp:Label ID="lbTitle1" runat="server" /></b></td></tr>
        <tr><td>编号</td><td><asp:Label ID="lbid" runat="server" />　合同编号：<asp:Label ID="lbOtherid" runat="server" /></td></tr>
        <tr><td>合同名称</td><td><asp:Label ID="lbTitle" runat="server" /></td></tr>
        <tr><td>合同草案</td><td><asp:BulletedList ID="blPlan" runat="server" DisplayMode="LinkButton" OnClick="BlFujianClick" /></td></tr>
        <tr><td>供应商</td><td><asp:Label ID="lbCompany" runat="server" />　执照：<asp:Label ID="lbBusinesslicense" runat="server" />　签字人：<asp:Label ID="lbConsigner" runat="server" /></td></tr>
        <tr><td>联系</td><td><asp:Label ID="lbLiaison" runat="server" />　电话：<asp:Label ID="lbTel" runat="server" />　邮箱：<asp:Label ID="lbEmail" runat="server" />　地址：<asp:Label ID="lbAddress" runat="server" /></td></tr>
        <tr><td>银行</td><td><asp:Label ID="lbDepositbank" runat="server" />　<asp:Label ID="lbBankaccount" runat="server" /></td></tr>
        <tr><td>合同文本</td><td><asp:BulletedList ID="blFujian" runat="server" DisplayMode="LinkButton" OnClick="BlFujianClick" /></td></tr>
        <tr><td>金额</td><td><asp:Label ID="lbPrice" runat="server" /> 元（<asp:Label ID="lbNumChinese" runat="server" />）　固定价格：<asp:Label ID="LbFixedPrice" runat="server" /></td></tr>
        <tr><td>签订</td><td><asp:Label ID="lbSignname" runat="server" />　<asp:Label ID="lbSigndate" runat="server" /> 至 <asp:Label ID="lbEnddate" runat="server" /></td></tr>
        <tr><td>验收/审计</td><td><asp:Label ID="lbCheckState" runat="server" /> / <asp:Label ID="LbAudit" runat="server" /></td></tr>
        <tr><td>状态</td><td><asp:Label ID="lbState" runat="server" /></td></tr>
        <tr><td>采购人</td><td><asp:Label ID="lbManager" runat="server" /> <asp:Label ID="lbManagername" runat="server" />　<asp:Label ID="lbManagertime" runat="server" /></td></tr>
        <tr><td><asp:Label ID="lbCheckTitle" runat="server" Text="审核流程" /></td><td><asp:Label ID="lbCheckerCount" runat="server" Text="0" Style="display:none" />
<asp:DataList ID="dlCheck" runat="server" OnItemDataBound="DlCheckItemDataBound">
    <ItemTemplate>
        <asp:Image ID="Image1" runat="server" ImageUrl="~/images/blank.gif" />
        <asp:Label ID="lbcheckername" runat="server" Text='<%# Eval("checkername") %>' Visible="false" />
        <asp:Label ID="lbcheckdecided" runat="server" Text='<%# Eval("checkdecided") %>' Visible="false" />
        <asp:Label ID="lbchecknote" runat="server" Text='<%# Eval("checknote") %>' Visible="false" />
        <asp:Label ID="lbchecktime" runat="server" Text='<%# Eval("checktime") %>' Visible="false" />
        <asp:Label ID="lbShow" runat="server" />
        <asp:Image ID="Image2" runat="server" ImageUrl="~/images/blank.gif" />
        <asp:Panel ID="plCheckOver" runat="server" Visible="false">审核结束</asp:Panel>
    </ItemTemplate>
</asp:DataList>
        </td></tr>
    </table>
    <asp:Button ID="BtC" runat="server" Text="关闭" OnClick="BtCClick" />
</div>
<asp:Literal ID="Literal1" runat="server" />
</form>
</body>
</html>
