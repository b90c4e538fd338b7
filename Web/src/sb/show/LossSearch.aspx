<%@ Page Language="C#" AutoEventWireup="true" CodeBehind="LossSearch.aspx.cs" Inherits="Web.sb.show.LossSearch" %>
<!DOCTYPE html>
<html>
<head id="Head1" runat="server"><meta charset="utf-8" /><title>我的报损</title><link rel="stylesheet" href="/css/site.css" /></head>
<body>
<form id="fom" runat="server">
<h4>我的报损申请</h4>
<div>
    <asp:RadioButtonList ID="RadioButtonList1" runat="server" RepeatDirection="Horizontal" RepeatLayout="Flow">
        <asp:ListItem Value="所有" Selected="True">所有</asp:ListItem>
        <asp:ListItem Value="待审核">待审核</asp:ListItem>
        <asp:ListItem Value="审核中">审核中</asp:ListItem>
        <asp:ListItem Value="报损完成">报损完成</asp:ListItem>
    </asp:RadioButtonList>
    申请时间 <asp:TextBox ID="date1" runat="server" Width="90" />
    <asp:RequiredFieldValidator ID="RequiredFieldValidator1" runat="server" ControlToValidate="date1" Display="Dynamic" ErrorMessage="请输入日期" />
    <asp:RegularExpressionValidator ID="RegularExpressionValidator1" runat="server" ControlToValidate="date1" Display="Dynamic" ValidationExpression="^\d{4}-\d{1,2}-\d{1,2}$" ErrorMessage="格式：yyyy-MM-dd" />
    至 <asp:TextBox ID="date2" runat="server" Width="90" />
    <asp:RequiredFieldValidator ID="RequiredFieldValidator2" runat="server" ControlToValidate="date2" Display="Dynamic" ErrorMessage="请输入日期" />
    <asp:RegularExpressionValidator ID="RegularExpressionValidator2" runat="server" ControlToValidate="date2" Display="Dynamic" ValidationExpression="^\d{4}-\d{1,2}-\d{1,2}$" ErrorMessage="格式：yyyy-MM-dd" />
    <asp:Button ID="tbSub" runat="server" Text="查询" OnClick="TbSubClick" />
</div>
<asp:GridView ID="GridView1" runat="server" AutoGenerateColumns="false" OnRowCreated="GridView1RowCreated" OnRowDataBound="GridView1RowDataBound" OnRowDeleting="GridView1RowDeleting">
    <Columns>
        <asp:BoundField DataField="id" HeaderText="id" />
        <asp:BoundField DataField="devicenumber" HeaderText="设备编号" />
        <asp:BoundField DataField="devicename" HeaderText="设备名称" />
        <asp:BoundField DataField="lossnumber" HeaderText="报损数量" />
        <asp:BoundField DataField="unit" HeaderText="单位" />
        <asp:BoundField DataField="losscause" HeaderText="报损原因" />
        <asp:BoundField DataField="lossnote" HeaderText="说明" />
        <asp:BoundField DataField="applicanttime" HeaderText="申请时间" />
        <asp:BoundField DataField="managerdecided" HeaderText="管理员意见" />
        <asp:BoundField DataField="checkdecided" HeaderText="审核意见" />
        <asp:BoundField DataField="manager" HeaderText="办理人" />
        <asp:BoundField DataField="checker" HeaderText="审核人" />
        <asp:TemplateField HeaderText="取消">
            <ItemTemplate><asp:LinkButton ID="lbtDel" runat="server" CommandName="Delete" Text="取消" CausesValidation="false" OnClientClick="return confirm('取消该报损申请？');" /></ItemTemplate>
        </asp:TemplateField>
    </Columns>
</asp:GridView>
</form>
</body>
</html>
