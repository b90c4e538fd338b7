<%@ Page Language="C#" AutoEventWireup="true" CodeBehind="SupplementCheckM.aspx.cs" Inherits="Web.cg.show.supplement.cwgl.SupplementCheckM" %>
<!DOCTYPE html>
<html>
<head id="Head1" runat="server"><meta charset="utf-8" /><title>补录复核</title><link rel="stylesheet" href="/css/site.css" /></head>
<body>
<form id="fom" runat="server">
<div id="zong" runat="server">
    <div><asp:LinkButton ID="linklist" runat="server" Text="复核记录" OnClick="LinkListAddClick" /></div>
    <h3>补录复核</h3>
    <div>部门 <asp:DropDownList ID="DdlDepartment" runat="server" AutoPostBack="true" OnSelectedIndexChanged="BtChaClick" />
        <asp:RadioButtonList ID="rblState" runat="server" RepeatDirection="Horizontal" RepeatLayout="Flow" AutoPostBack="true" OnSelectedIndexChanged="BtChaClick"><asp:ListItem Value="补录待复核" Selected="True" /><asp:ListItem Value="补录退回" /></asp:RadioButtonList></div>
    <asp:GridView ID="GridView1" runat="server" AutoGenerateColumns="false" OnSelectedIndexChanging="GridView1SelectedIndexChanging" OnRowDeleting="GridView1RowDeleting" OnRowCreated="GridView1RowCreated" EmptyDataText="没有补录项目">
        <Columns>
            <asp:BoundField DataField="appiouid" HeaderText="编号" />
            <asp:BoundField DataField="title" HeaderText="项目名称" />
            <asp:BoundField DataField="department" HeaderText="部门" />
            <asp:BoundField DataField="staff" HeaderText="补录人" />
            <asp:BoundField DataField="bid" HeaderText="采购方式" />
            <asp:BoundField DataField="budget" HeaderText="金额" />
            <asp:BoundField DataField="state" HeaderText="状态" />
            <asp:ButtonField CommandName="Select" Text="办理" />
            <asp:TemplateField HeaderText="删除"><ItemTemplate><asp:LinkButton ID="lbDel" runat="server" CommandName="Delete" Text="删除" CausesValidation="false" OnClientClick="return confirm('删除该补录项目的全部记录？');" /></ItemTemplate></asp:TemplateField>
        </Columns>
    </asp:GridView>
</div>
</form>
</body>
</html>
