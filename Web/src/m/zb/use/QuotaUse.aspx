<%@ Page Language="C#" AutoEventWireup="true" CodeBehind="QuotaUse.aspx.cs" Inherits="Web.m.zb.use.QuotaUse" %>
<!DOCTYPE html>
<html>
<head id="Head1" runat="server"><meta charset="utf-8" /><meta name="viewport" content="width=device-width, initial-scale=1" /><title>录入支付</title><link rel="stylesheet" href="/css/site.css" />
<style>.item { border-bottom: 1px solid #ccc; padding: 4px 0; }</style>
</head>
<body>
<form id="fom" runat="server">
<div>
    <asp:ImageButton ID="imgBHome" runat="server" ImageUrl="/images/blank.gif" AlternateText="主页" OnClick="ImgBHomeClick" CausesValidation="false" />
    录入支付
    <asp:ImageButton ID="imgBExit" runat="server" ImageUrl="/images/blank.gif" AlternateText="退出" OnClick="ImgBExitClick" CausesValidation="false" />
</div>
<div><asp:HyperLink ID="HyperLink3" runat="server" NavigateUrl="~/m/zb/use/QuotaSearch.aspx" Text="指标查询" /></div>
<table id="TbYear" runat="server"><tr><td>年度 <asp:DropDownList ID="DdlYears" runat="server" AutoPostBack="true" OnSelectedIndexChanged="DdlAgencySelectedIndexChanged" /></td></tr></table>
<p>单位 <asp:DropDownList ID="DdlAgency" runat="server" AutoPostBack="true" OnSelectedIndexChanged="DdlAgencySelectedIndexChanged" /> <asp:Label ID="LbMessage" runat="server" Text="没有可用指标。" Visible="false" /></p>
<table id="Panel1" runat="server">
    <tr><td>指标 <asp:DropDownList ID="DdlQuotaProject" runat="server" AutoPostBack="true" OnSelectedIndexChanged="DdlQuotaProjectSelectedIndexChanged" /></td></tr>
    <tr><td>分配 <asp:Label ID="LbSum" runat="server" /> 已用 <asp:Label ID="LbUsed" runat="server" /> 余额 <asp:Label ID="LbRemain" runat="server" /></td></tr>
    <tr><td>金额 <asp:TextBox ID="TbMoney" runat="server" Width="100" />
        <asp:RequiredFieldValidator ID="RequiredFieldValidator1" runat="server" ControlToValidate="TbMoney" Display="Dynamic" ErrorMessage="请填写金额" />
        <asp:RegularExpressionValidator ID="RegularExpressionValidator1" runat="server" ControlToValidate="TbMoney" ValidationExpression="^\d+(\.\d{1,2})?$" Display="Dynamic" ErrorMessage="请填写数字" /></td></tr>
    <tr><td>备注 <asp:TextBox ID="TbNote" runat="server" /></td></tr>
    <tr><td><asp:Button ID="btAdd" runat="server" Text="提交" OnClick="BtAddClick" /></td></tr>
</table>
<p><asp:Label ID="LbTitle" runat="server" /></p>
<asp:GridView ID="GridView1" runat="server" AutoGenerateColumns="false" ShowFooter="true" OnRowDataBound="GridView1RowDataBound" OnRowCreated="GridView1RowCreated" OnRowDeleting="GridView1_RowDeleting">
    <Columns>
        <asp:BoundField DataField="id" HeaderText="序号" />
        <asp:TemplateField HeaderText="金额"><ItemTemplate><asp:Label ID="Label4" runat="server" Text='<%# Eval("money") %>' /></ItemTemplate></asp:TemplateField>
        <asp:BoundField DataField="iouid" HeaderText="指标编号" />
        <asp:BoundField DataField="note" HeaderText="备注" />
        <asp:BoundField DataField="checkstate" HeaderText="状态" />
        <asp:TemplateField HeaderText="删除"><ItemTemplate><asp:LinkButton ID="LbDel" runat="server" CommandName="Delete" Text="删除" CausesValidation="false" OnClientClick="return confirm('删除该支付？');" /></ItemTemplate></asp:TemplateField>
    </Columns>
</asp:GridView>
</form>
</body>
</html>
