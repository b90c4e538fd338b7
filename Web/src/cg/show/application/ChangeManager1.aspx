<%@ Page Language="C#" AutoEventWireup="true" CodeBehind="ChangeManager1.aspx.cs" Inherits="Web.cg.show.application.ChangeManager1" %>
<!DOCTYPE html>
<html>
<head id="Head1" runat="server"><meta charset="utf-8" /><title>转移管理人</title><link rel="stylesheet" href="/css/site.css" /></head>
<body>
<form id="fom" runat="server">
    <h3>转移管理人（我负责的采购项目）</h3>
    <asp:GridView ID="GridView1" runat="server" AutoGenerateColumns="false" OnRowDataBound="GridView1RowDataBound" OnRowCreated="GridView1RowCreated" EmptyDataText="没有由您管理的项目">
        <Columns>
            <asp:TemplateField>
                <HeaderTemplate><asp:CheckBox ID="CheckBox2" runat="server" AutoPostBack="true" OnCheckedChanged="CheckBox2CheckedChanged" /></HeaderTemplate>
                <ItemTemplate><asp:CheckBox ID="CheckBox1" runat="server" /></ItemTemplate>
            </asp:TemplateField>
            <asp:BoundField DataField="appiouid" HeaderText="申请编号" />
            <asp:BoundField DataField="title" HeaderText="项目名称" />
            <asp:BoundField DataField="budget" HeaderText="预估金额" />
            <asp:BoundField DataField="staff" HeaderText="申请人" />
            <asp:BoundField DataField="department" HeaderText="部门" />
            <asp:BoundField DataField="state" HeaderText="状态" />
        </Columns>
    </asp:GridView>
    <asp:Panel ID="pl" runat="server" Visible="false">
        转给 <asp:DropDownList ID="ddlSqgl" runat="server" /> <asp:Button ID="btSqgl" runat="server" Text="转移所选项目" OnClick="BtSqglClick" OnClientClick="return confirm('将所选项目转给该采购人？');" />
    </asp:Panel>
</form>
</body>
</html>
