<%@ Page Language="C#" AutoEventWireup="true" CodeBehind="RepairReportStaff.aspx.cs" Inherits="Web.wx.show.RepairReportStaff" %>
<!DOCTYPE html>
<html>
<head id="Head1" runat="server"><meta charset="utf-8" /><title>代人报修</title><link rel="stylesheet" href="/css/site.css" /></head>
<body>
<form id="fom" runat="server">
<h4>代人报修</h4>
<div>
    报修人（编号/姓名/智能卡）<asp:TextBox ID="tbStaff" runat="server" />
    <asp:RequiredFieldValidator ID="RequiredFieldValidator9" runat="server" ControlToValidate="tbStaff" ValidationGroup="staff" Display="Dynamic" ErrorMessage="请输入报修人" />
    <asp:Button ID="btStaff" runat="server" Text="查询" OnClick="BtStaffClick" ValidationGroup="staff" />
</div>
<asp:Panel ID="PlEdit" runat="server" Visible="false">
    <p>报修人：<asp:Label ID="lbZhengjian" runat="server" /> <asp:Label ID="lbName" runat="server" /> <asp:Label ID="lbDepartment" runat="server" /></p>
    <p>报修内容<br /><asp:TextBox ID="TextBox1" runat="server" TextMode="MultiLine" Rows="4" Columns="60" />
        <asp:RequiredFieldValidator ID="RequiredFieldValidator1" runat="server" ControlToValidate="TextBox1" ValidationGroup="add" Display="Dynamic" ErrorMessage="请填写报修内容" />
        <asp:RegularExpressionValidator ID="RegularExpressionValidator2" runat="server" ControlToValidate="TextBox1" ValidationExpression="^[\s\S]{1,500}$" ValidationGroup="add" Display="Dynamic" ErrorMessage="不超过500字" /></p>
    <asp:Button ID="btAddGuestbook" runat="server" Text="提交报修" OnClick="BtAddGuestbookClick" ValidationGroup="add" />
</asp:Panel>
<asp:Panel ID="Panel1" runat="server" Visible="false">
    <h4>该员工未完成的报修</h4>
    <asp:Label ID="lbMessage" runat="server" />
    <asp:GridView ID="GridView2" runat="server" AutoGenerateColumns="false" OnRowDataBound="GridView2RowDataBound" OnRowCreated="GridView2RowCreated">
        <Columns>
            <asp:BoundField DataField="id" HeaderText="id" />
            <asp:BoundField DataField="id" HeaderText="编号" />
            <asp:BoundField DataField="staff" HeaderText="报修人" />
            <asp:BoundField DataField="reportdate" HeaderText="报修时间" />
            <asp:BoundField DataField="repairstate" HeaderText="状态" />
            <asp:TemplateField HeaderText="问题"><ItemTemplate><asp:Label ID="Label1" runat="server" Text='<%# HttpUtility.HtmlEncode(Convert.ToString(Eval("trouble"))) %>' /></ItemTemplate></asp:TemplateField>
            <asp:BoundField DataField="最后更新" HeaderText="最后更新" />
            <asp:BoundField DataField="更新时间" HeaderText="更新时间" />
        </Columns>
    </asp:GridView>
</asp:Panel>
</form>
</body>
</html>
