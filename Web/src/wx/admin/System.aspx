<%@ Page Language="C#" AutoEventWireup="true" CodeBehind="System.aspx.cs" Inherits="Web.wx.admin.LSystem" %>
<!DOCTYPE html>
<html>
<head id="Head1" runat="server"><meta charset="utf-8" /><title>维修设置</title><link rel="stylesheet" href="/css/site.css" /></head>
<body>
<form id="form1" runat="server">
<h4>维修人员与业务人员</h4>
<div>
    员工（编号/姓名/智能卡）<asp:TextBox ID="tbStaff" runat="server" />
    <asp:Button ID="btsearchStaff" runat="server" Text="查询" OnClick="BtSearchStaffClick" CausesValidation="false" />
    角色 <asp:DropDownList ID="ddlStaffcategory" runat="server">
        <asp:ListItem Text="维修人员" Value="维修人员" />
        <asp:ListItem Text="业务人员" Value="业务人员" />
    </asp:DropDownList>
    <span id="divstaff" runat="server" visible="false"><asp:Label ID="lbStaffid" runat="server" /> <asp:Label ID="lbStaff" runat="server" /></span>
    <asp:Button ID="btCheckergrade" runat="server" Text="添加" OnClick="BtCheckerGradeClick" CausesValidation="false" />
    <asp:Label ID="lbMessageManager" runat="server" CssClass="err" />
</div>
<asp:GridView ID="GridView1" runat="server" AutoGenerateColumns="false" OnRowDeleting="GridView1RowDeleting" OnRowCreated="GridView1RowCreated">
    <Columns>
        <asp:BoundField DataField="staffid" HeaderText="人员编号" />
        <asp:BoundField DataField="staff" HeaderText="姓名" />
        <asp:BoundField DataField="staffcategory" HeaderText="角色" />
        <asp:TemplateField HeaderText="删除"><ItemTemplate><asp:LinkButton ID="lbtDel" runat="server" CommandName="Delete" Text="删除" CausesValidation="false" OnClientClick="return confirm('删除该人员？');" /></ItemTemplate></asp:TemplateField>
    </Columns>
</asp:GridView>
<h4>参数</h4>
<table class="form">
    <tr><td>完成后自动好评天数</td><td><asp:TextBox ID="tbDaysgood" runat="server" Width="60" />
        <asp:RequiredFieldValidator ID="RequiredFieldValidator1" runat="server" ControlToValidate="tbDaysgood" ValidationGroup="info" Display="Dynamic" ErrorMessage="请填写天数" />
        <asp:RegularExpressionValidator ID="RegularExpressionValidator1" runat="server" ControlToValidate="tbDaysgood" ValidationExpression="^\d{1,4}$" ValidationGroup="info" Display="Dynamic" ErrorMessage="请填写整数" /></td></tr>
    <tr><td>报修说明</td><td><asp:TextBox ID="tbNote" runat="server" TextMode="MultiLine" Rows="4" Columns="60" /></td></tr>
    <tr><td></td><td><asp:Button ID="btnEdit" runat="server" Text="保存" OnClick="BtnEditClick" ValidationGroup="info" /></td></tr>
</table>
</form>
</body>
</html>
