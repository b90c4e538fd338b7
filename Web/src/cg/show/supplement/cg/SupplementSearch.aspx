<%@ Page Language="C#" AutoEventWireup="true" CodeBehind="SupplementSearch.aspx.cs" Inherits="Web.cg.show.supplement.cg.SupplementSearch" %>
<!DOCTYPE html>
<html>
<head id="Head1" runat="server"><meta charset="utf-8" /><title>补录查询</title><link rel="stylesheet" href="/css/site.css" /></head>
<body>
<form id="fom" runat="server">
<div id="zong" runat="server">
    <h3>补录查询　<a href="Supplement.aspx">新增补录</a></h3>
    <asp:RadioButtonList ID="RadioButtonList1" runat="server" RepeatDirection="Horizontal" AutoPostBack="true" OnSelectedIndexChanged="RadioButtonList1_SelectedIndexChanged">
        <asp:ListItem Value="补录编辑" Selected="True" /><asp:ListItem Value="补录待审核" /><asp:ListItem Value="补录待复核" /><asp:ListItem Value="补录退回" />
    </asp:RadioButtonList>
    <asp:GridView ID="GridView1" runat="server" AutoGenerateColumns="false" OnSelectedIndexChanging="GridView1SelectedIndexChanging" OnRowDeleting="GridView1RowDeleting" OnRowCreated="GridView1RowCreated">
        <Columns>
            <asp:BoundField DataField="appiouid" HeaderText="编号" />
            <asp:BoundField DataField="title" HeaderText="项目名称" />
            <asp:BoundField DataField="budget" HeaderText="金额" />
            <asp:BoundField DataField="bid" HeaderText="采购方式" />
            <asp:BoundField DataField="contract" HeaderText="合同" />
            <asp:BoundField DataField="department" HeaderText="部门" />
            <asp:BoundField DataField="applicationdate" HeaderText="采购日期" />
            <asp:BoundField DataField="state" HeaderText="状态" />
            <asp:TemplateField HeaderText="删除"><ItemTemplate><asp:LinkButton ID="lbDel" runat="server" CommandName="Delete" Text="删除" CausesValidation="false" OnClientClick="return confirm('删除该补录项目的全部记录？');" /></ItemTemplate></asp:TemplateField>
            <asp:ButtonField CommandName="Select" Text="办理" />
        </Columns>
    </asp:GridView>
</div>
</form>
</body>
</html>
