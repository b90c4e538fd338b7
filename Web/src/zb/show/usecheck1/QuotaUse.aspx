<%@ Page Language="C#" AutoEventWireup="true" CodeBehind="QuotaUse.aspx.cs" Inherits="Web.zb.show.usecheck1.QuotaUse" %>
<!DOCTYPE html>
<html>
<head id="Head1" runat="server"><meta charset="utf-8" /><title>录入支付</title><link rel="stylesheet" href="/css/site.css" />
</head>
<body>
<form id="fom" runat="server">
<h4>录入支付</h4>
<div>
    <span id="DivYears" runat="server">年度 <asp:DropDownList ID="DdlYears" runat="server" AutoPostBack="true" OnSelectedIndexChanged="DdlAgencySelectedIndexChanged" /></span>
    预算单位 <asp:DropDownList ID="DdlAgency" runat="server" AutoPostBack="true" OnSelectedIndexChanged="DdlAgencySelectedIndexChanged" />
    <asp:Label ID="LbMessage" runat="server" Text="本单位没有可用指标。" Visible="false" />
</div>
<asp:Panel ID="Panel1" runat="server">
    <table class="form">
        <tr><td>指标</td><td><asp:DropDownList ID="DdlQuotaProject" runat="server" AutoPostBack="true" OnSelectedIndexChanged="DdlQuotaProjectSelectedIndexChanged" /></td></tr>
        <tr><td></td><td>分配 <asp:Label ID="LbSum" runat="server" /> 已用 <asp:Label ID="LbUsed" runat="server" /> 余额 <asp:Label ID="LbRemain" runat="server" /></td></tr>
        <tr><td>支付金额（元）</td><td><asp:TextBox ID="TbMoney" runat="server" />
            <asp:RequiredFieldValidator ID="RequiredFieldValidator1" runat="server" ControlToValidate="TbMoney" Display="Dynamic" ErrorMessage="请填写金额" />
            <asp:RegularExpressionValidator ID="RegularExpressionValidator1" runat="server" ControlToValidate="TbMoney" ValidationExpression="^\d+(\.\d{1,2})?$" Display="Dynamic" ErrorMessage="请填写数字" /></td></tr>
        <tr><td>支付备注</td><td><asp:TextBox ID="TbNote" runat="server" Width="300" /></td></tr>
        <tr><td></td><td><asp:Button ID="btAdd" runat="server" Text="提交" OnClick="BtAddClick" /></td></tr>
    </table>
</asp:Panel>
<div id="DivTitle" runat="server" visible="false"><h4>今日录入</h4></div>
<asp:GridView ID="GridView1" runat="server" AutoGenerateColumns="false" ShowFooter="true" OnRowDataBound="GridView1RowDataBound" OnRowCreated="GridView1RowCreated" OnRowDeleting="GridView1_RowDeleting">
    <Columns>
        <asp:BoundField DataField="id" HeaderText="id" />
        <asp:BoundField DataField="iouid" HeaderText="iouid" />
        <asp:BoundField DataField="note" HeaderText="note" />
        <asp:BoundField DataField="money" HeaderText="money" />
        <asp:BoundField DataField="apptime" HeaderText="apptime" />
        <asp:BoundField DataField="checkstate" HeaderText="checkstate" />
        <asp:TemplateField HeaderText="删除"><ItemTemplate><asp:LinkButton ID="LbDel" runat="server" CommandName="Delete" Text="删除" CausesValidation="false" OnClientClick="return confirm('删除该支付？');" /></ItemTemplate></asp:TemplateField>
    </Columns>
</asp:GridView>
</form>
</body>
</html>
