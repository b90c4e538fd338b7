<%@ Page Language="C#" AutoEventWireup="true" CodeBehind="SupplementAppprocessing.aspx.cs" Inherits="Web.cg.show.supplement.cg.SupplementAppprocessing" %>
<!DOCTYPE html>
<html>
<head id="Head1" runat="server"><meta charset="utf-8" /><title>补录采购方式</title><link rel="stylesheet" href="/css/site.css" /></head>
<body>
<form id="fom" runat="server">
    <h3>补录：采购方式</h3>
    <table>
        <tr><td>项目名称</td><td><asp:Label ID="lbTitle" runat="server" /></td></tr>
        <tr><td>申请编号</td><td><asp:Label ID="lbAppiouid" runat="server" /></td></tr>
        <tr><td>申请人</td><td><asp:Label ID="lbStaffid" runat="server" /> <asp:Label ID="lbStaff" runat="server" /></td></tr>
        <tr><td>申请时间</td><td><asp:Label ID="lbApplicationdate" runat="server" /></td></tr>
        <tr><td>状态</td><td><asp:Label ID="lbState" runat="server" /></td></tr>
        <tr><td><asp:Label ID="lbFujian" runat="server" Text="附件" Visible="false" /></td><td><asp:BulletedList ID="BulletedList1" runat="server" DisplayMode="LinkButton" OnClick="BulletedList1Click" /></td></tr>
        <tr><td>预估金额</td><td><asp:Label ID="lbBudget" runat="server" />　部门：<asp:Label ID="lbDepartment" runat="server" /></td></tr>
        <tr><td>采购清单</td><td><asp:GridView ID="gvAppList" runat="server" AutoGenerateColumns="false" OnRowCreated="GvAppListRowCreated">
    <Columns>
        <asp:BoundField DataField="project" HeaderText="名称及规格" />
        <asp:BoundField DataField="number" HeaderText="数量" />
        <asp:BoundField DataField="unit" HeaderText="单位" />
        <asp:BoundField DataField="price" HeaderText="单价" />
        <asp:BoundField DataField="total" HeaderText="合计" />
        <asp:BoundField DataField="user" HeaderText="使用人" />
    </Columns>
</asp:GridView></td></tr>
        <tr><td>项目类别</td><td><asp:RadioButtonList ID="RblType" runat="server" RepeatDirection="Horizontal"><asp:ListItem Value="货物" /><asp:ListItem Value="服务" /><asp:ListItem Value="工程" /></asp:RadioButtonList></td></tr>
        <tr><td>采购方式</td><td><asp:RadioButtonList ID="rblBid" runat="server" RepeatDirection="Horizontal"><asp:ListItem Value="直采" /><asp:ListItem Value="竞争性采购" /></asp:RadioButtonList></td></tr>
        <tr><td>资金</td><td><asp:RadioButtonList ID="rblFunds" runat="server" RepeatDirection="Horizontal"><asp:ListItem Value="常规支付" Selected="True" /><asp:ListItem Value="专项支付" /></asp:RadioButtonList></td></tr>
        <tr><td></td><td><asp:Button ID="btTijiao" runat="server" Text="下一步" OnClick="BtTijiaoClick" /></td></tr>
    </table>
</form>
</body>
</html>
