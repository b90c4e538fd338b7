<%@ Page Language="C#" AutoEventWireup="true" CodeBehind="YanqiSearch.aspx.cs" Inherits="Web.sb.show.YanqiSearch" %>
<!DOCTYPE html>
<html>
<head id="Head1" runat="server"><meta charset="utf-8" /><title>我的延期申请</title><link rel="stylesheet" href="/css/site.css" /></head>
<body>
<form id="fom" runat="server">
<h4>我的延期申请</h4>
<div>
    <asp:RadioButtonList ID="RadioButtonList1" runat="server" RepeatDirection="Horizontal" RepeatLayout="Flow">
        <asp:ListItem Value="所有" Selected="True">所有</asp:ListItem>
        <asp:ListItem Value="未审核">未审核</asp:ListItem>
        <asp:ListItem Value="同意">同意</asp:ListItem>
        <asp:ListItem Value="未批准">未批准</asp:ListItem>
    </asp:RadioButtonList>
    申请时间 <asp:TextBox ID="date1" runat="server" Width="90" />
    <asp:RequiredFieldValidator ID="RequiredFieldValidator1" runat="server" ControlToValidate="date1" Display="Dynamic" ErrorMessage="请输入日期" />
    <asp:RegularExpressionValidator ID="RegularExpressionValidator1" runat="server" ControlToValidate="date1" Display="Dynamic" ValidationExpression="^\d{4}-\d{1,2}-\d{1,2}$" ErrorMessage="格式：yyyy-MM-dd" />
    至 <asp:TextBox ID="date2" runat="server" Width="90" />
    <asp:RequiredFieldValidator ID="RequiredFieldValidator2" runat="server" ControlToValidate="date2" Display="Dynamic" ErrorMessage="请输入日期" />
    <asp:RegularExpressionValidator ID="RegularExpressionValidator2" runat="server" ControlToValidate="date2" Display="Dynamic" ValidationExpression="^\d{4}-\d{1,2}-\d{1,2}$" ErrorMessage="格式：yyyy-MM-dd" />
    <asp:Button ID="tijiao" runat="server" Text="查询" OnClick="LbtViewlenddatechangeClick" />
</div>
<asp:GridView ID="GridView2" runat="server" AutoGenerateColumns="false" OnRowCreated="GridView2RowCreated" OnRowDataBound="GridView2RowDataBound" OnRowDeleting="GridView2RowDeleting">
    <Columns>
        <asp:BoundField DataField="lendid" HeaderText="借用编号" />
        <asp:BoundField DataField="devicename" HeaderText="设备名称" />
        <asp:BoundField DataField="type" HeaderText="型号" />
        <asp:TemplateField HeaderText="配置"><ItemTemplate><asp:Label ID="configuration_notv0" runat="server" Visible="false" Text='<%# Eval("configuration") %>' /><asp:Label ID="configuration_v0" runat="server" /></ItemTemplate></asp:TemplateField>
        <asp:BoundField DataField="unit" HeaderText="单位" />
        <asp:BoundField DataField="lendnumber" HeaderText="借用数量" />
        <asp:BoundField DataField="returnnumber" HeaderText="已还数量" />
        <asp:TemplateField HeaderText="借用说明"><ItemTemplate><asp:Label ID="lendnote_notv0" runat="server" Visible="false" Text='<%# Eval("lendnote") %>' /><asp:Label ID="lendnote_v0" runat="server" /></ItemTemplate></asp:TemplateField>
        <asp:BoundField DataField="lenddate" HeaderText="借用时间" />
        <asp:BoundField DataField="plansreturndate" HeaderText="原归还日期" />
        <asp:BoundField DataField="plansreturndate_new" HeaderText="申请归还日期" />
        <asp:BoundField DataField="ratify" HeaderText="审批" />
        <asp:BoundField DataField="claimdate" HeaderText="申请时间" />
        <asp:BoundField DataField="ratifydate" HeaderText="审批时间" />
        <asp:TemplateField HeaderText="撤销"><ItemTemplate><asp:LinkButton ID="LinkButton1" runat="server" CommandName="Delete" Text="撤销" CausesValidation="false" OnClientClick="return confirm('撤销该延期申请？');" /></ItemTemplate></asp:TemplateField>
        <asp:BoundField DataField="id" HeaderText="id" />
    </Columns>
</asp:GridView>
</form>
</body>
</html>
