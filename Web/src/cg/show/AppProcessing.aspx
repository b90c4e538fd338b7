<%@ Page Language="C#" AutoEventWireup="true" CodeBehind="AppProcessing.aspx.cs" Inherits="Web.cg.show.AppProcessing" %>
<!DOCTYPE html>
<html>
<head id="Head1" runat="server"><meta charset="utf-8" /><title>采购受理</title><link rel="stylesheet" href="/css/site.css" />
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
    <h3>采购受理（审批通过的申请）</h3>
    <asp:GridView ID="GridView1" runat="server" AutoGenerateColumns="false" OnSelectedIndexChanging="GridView1SelectedIndexChanging" OnRowDataBound="GridView1RowDataBound" OnRowCreated="GridView1RowCreated" EmptyDataText="没有待处理的采购申请">
        <Columns>
            <asp:BoundField DataField="appiouid" HeaderText="申请编号" />
            <asp:BoundField DataField="title" HeaderText="项目名称" />
            <asp:BoundField DataField="budget" HeaderText="预估金额" />
            <asp:BoundField DataField="staff" HeaderText="申请人" />
            <asp:BoundField DataField="department" HeaderText="部门" />
            <asp:BoundField DataField="applicationdate" HeaderText="申请时间" />
            <asp:BoundField DataField="state" HeaderText="状态" />
            <asp:ButtonField CommandName="Select" Text="受理" />
        </Columns>
    </asp:GridView>
<div id="thisBG" runat="server" class="bg"></div>
<div id="showMask" runat="server" class="mask">
    <table>
        <tr><td>项目名称</td><td><asp:Label ID="lbTitle" runat="server" /></td></tr>
        <tr><td>申请编号</td><td><asp:Label ID="lbAppiouid" runat="server" /></td></tr>
        <tr><td>预估金额</td><td><asp:Label ID="lbBudget" runat="server" /> 元</td></tr>
        <tr><td>申请人</td><td><asp:Label ID="lbStaffid" runat="server" /> <asp:Label ID="lbStaff" runat="server" /> <asp:Label ID="lbDepartment" runat="server" /></td></tr>
        <tr><td>申请时间</td><td><asp:Label ID="lbApplicationdate" runat="server" /></td></tr>
        <tr><td>状态</td><td><asp:Label ID="lbState" runat="server" /></td></tr>
        <tr><td><asp:Label ID="lbFujian" runat="server" Text="附件" Visible="false" /></td><td><asp:BulletedList ID="BulletedList1" runat="server" DisplayMode="LinkButton" OnClick="BulletedList1Click" /></td></tr>
        <tr><td>采购清单</td><td><asp:GridView ID="gvAppList" runat="server" AutoGenerateColumns="false">
    <Columns>
        <asp:BoundField DataField="project" HeaderText="名称及规格" />
        <asp:BoundField DataField="number" HeaderText="数量" />
        <asp:BoundField DataField="unit" HeaderText="单位" />
        <asp:BoundField DataField="price" HeaderText="单价" />
        <asp:BoundField DataField="total" HeaderText="合计" />
        <asp:BoundField DataField="user" HeaderText="使用人" />
    </Columns>
</asp:GridView></td></tr>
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
    <table>
        <tr><td>项目类别</td><td><asp:RadioButtonList ID="RblType" runat="server" RepeatDirection="Horizontal"><asp:ListItem Value="货物" /><asp:ListItem Value="服务" /><asp:ListItem Value="工程" /></asp:RadioButtonList></td></tr>
        <tr><td>采购方式</td><td><asp:RadioButtonList ID="rblBid" runat="server" RepeatDirection="Horizontal" AutoPostBack="true" OnSelectedIndexChanged="RblBidSelectedIndexChanged"><asp:ListItem Value="直采" /><asp:ListItem Value="竞争性采购" /><asp:ListItem Value="申请人自行采购" /><asp:ListItem Value="侯选供方邀请" /></asp:RadioButtonList></td></tr>
        <tr><td>签订合同</td><td><asp:RadioButtonList ID="rblContract" runat="server" RepeatDirection="Horizontal"><asp:ListItem Value="否" Selected="True" /><asp:ListItem Value="是" /></asp:RadioButtonList></td></tr>
        <tr><td>维保</td><td><asp:RadioButtonList ID="rblmaintenance" runat="server" RepeatDirection="Horizontal"><asp:ListItem Value="否" Selected="True" /><asp:ListItem Value="是" /></asp:RadioButtonList></td></tr>
        <tr><td>资金</td><td><asp:RadioButtonList ID="rblFunds" runat="server" RepeatDirection="Horizontal"><asp:ListItem Value="常规支付" Selected="True" /><asp:ListItem Value="专项支付" /></asp:RadioButtonList></td></tr>
        <tr><td>采购人</td><td><asp:RadioButtonList ID="rblManager" runat="server" RepeatDirection="Horizontal" AutoPostBack="true" OnSelectedIndexChanged="RblManagerSelectedIndexChanged" Visible="false" />
            <div id="divManager" runat="server" visible="false"><asp:DropDownList ID="ddlManager" runat="server" /></div></td></tr>
        <tr><td></td><td><asp:Button ID="btTijiao" runat="server" Text="确定" OnClick="BtTijiaoClick" /> <input type="button" value="关闭" onclick="btnclose();" /></td></tr>
    </table>
</div>
<asp:Literal ID="Literal1" runat="server" />
</form>
</body>
</html>
