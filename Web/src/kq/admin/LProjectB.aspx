<%@ Page Language="C#" AutoEventWireup="true" CodeBehind="LProjectB.aspx.cs" Inherits="Web.kq.admin.LProjectB" %>
<!DOCTYPE html>
<html>
<head id="Head1" runat="server"><meta charset="utf-8" /><title>考勤统计项目</title></head>
<body>
<form id="form1" runat="server">
<h4>考勤统计项目</h4>
<asp:Panel ID="pl" runat="server" Visible="false">
<asp:Panel ID="plAdd" runat="server">
    添加统计项目 <asp:TextBox ID="tbAddField" runat="server" />
    <asp:RequiredFieldValidator ID="RequiredFieldValidator1" runat="server" ControlToValidate="tbAddField" ValidationGroup="add" Display="Dynamic" ErrorMessage="请输入项目名称" />
    <asp:RegularExpressionValidator ID="RegularExpressionValidator1" runat="server" ControlToValidate="tbAddField" ValidationGroup="add" ValidationExpression="^[^\s'&quot;&lt;&gt;\[\],.]{1,20}$" Display="Dynamic" ErrorMessage="项目名称不能含空格和符号" />
    <asp:RegularExpressionValidator ID="RegularExpressionValidator8" runat="server" ControlToValidate="tbAddField" ValidationGroup="add" ValidationExpression="^\D.*$" Display="Dynamic" ErrorMessage="不能以数字开头" />
    <asp:Button ID="btAddProject" runat="server" Text="添加" OnClick="BtAddProjectClick" ValidationGroup="add" />
    <asp:Label ID="lbAddMessage" runat="server" />
</asp:Panel>
<asp:Panel ID="plEdit" runat="server" Visible="false">
    <asp:Label ID="lbEditFieldid" runat="server" Visible="false" />
    将 <asp:Label ID="lbEditOldField" runat="server" /> 改为 <asp:TextBox ID="tbEditNewField" runat="server" />
    <asp:RequiredFieldValidator ID="RequiredFieldValidator2" runat="server" ControlToValidate="tbEditNewField" ValidationGroup="edit" Display="Dynamic" ErrorMessage="请输入项目名称" />
    <asp:RegularExpressionValidator ID="RegularExpressionValidator2" runat="server" ControlToValidate="tbEditNewField" ValidationGroup="edit" ValidationExpression="^[^\s'&quot;&lt;&gt;\[\],.]{1,20}$" Display="Dynamic" ErrorMessage="项目名称不能含空格和符号" />
    <asp:Button ID="btEditField" runat="server" Text="修改" OnClick="BtEditProjectClick" ValidationGroup="edit" />
</asp:Panel>
<asp:GridView ID="GridView1" runat="server" AutoGenerateColumns="false" OnRowDataBound="GridView1RowDataBound" OnRowCreated="GridView1RowCreated" OnSelectedIndexChanging="GridView1SelectedIndexChanging">
    <Columns>
        <asp:TemplateField>
            <HeaderTemplate><asp:CheckBox ID="CheckBox2" runat="server" AutoPostBack="true" OnCheckedChanged="CheckBox2CheckedChanged" Text="全选" /></HeaderTemplate>
            <ItemTemplate><asp:CheckBox ID="CheckBox1" runat="server" /></ItemTemplate>
        </asp:TemplateField>
        <asp:BoundField DataField="序号" HeaderText="序号" />
        <asp:BoundField DataField="字段名称" HeaderText="统计项目" />
        <asp:TemplateField HeaderText="修改"><ItemTemplate><asp:LinkButton ID="lbtSelect" runat="server" CommandName="Select" Text="修改" CausesValidation="false" /></ItemTemplate></asp:TemplateField>
    </Columns>
</asp:GridView>
<asp:Button ID="btDelAll" runat="server" Text="删除选中项目" OnClick="BtDelAllClick" CausesValidation="false" OnClientClick="return confirm('删除选中的统计项目及其数据？');" />
</asp:Panel>
</form>
</body>
</html>
