<%@ Page Language="C#" AutoEventWireup="true" CodeBehind="LInquireOtherInfo.aspx.cs" Inherits="Web.rl.admin.LProjectB" %>
<!DOCTYPE html>
<html>
<head id="Head1" runat="server"><meta charset="utf-8" /><title>其他信息项目</title></head>
<body>
<form id="form1" runat="server">
<h4>其他信息项目</h4>
<asp:Panel ID="plAdd" runat="server">
    添加项目 <asp:TextBox ID="tbAddField" runat="server" />
    <asp:RequiredFieldValidator ID="RequiredFieldValidator1" runat="server" ControlToValidate="tbAddField" ValidationGroup="add" Display="Dynamic" ErrorMessage="请输入项目名称" />
    <asp:RegularExpressionValidator ID="RegularExpressionValidator1" runat="server" ControlToValidate="tbAddField" ValidationGroup="add" ValidationExpression="^[^'&quot;&lt;&gt;\[\],]{1,20}$" Display="Dynamic" ErrorMessage="项目名称不能含符号" />
    <asp:Button ID="btAddProject" runat="server" Text="添加" OnClick="BtAddProjectClick" ValidationGroup="add" />
    <asp:Label ID="lbAddMessage" runat="server" />
</asp:Panel>
<asp:GridView ID="GridView1" runat="server" AutoGenerateColumns="false" OnRowDataBound="GridView1RowDataBound" OnRowCreated="GridView1RowCreated"
    OnRowEditing="GridView1_RowEditing" OnRowCancelingEdit="GridView1_RowCancelingEdit" OnRowUpdating="GridView1_RowUpdating">
    <Columns>
        <asp:TemplateField>
            <HeaderTemplate><asp:CheckBox ID="CheckBox2" runat="server" AutoPostBack="true" OnCheckedChanged="CheckBox2CheckedChanged" Text="全选" /></HeaderTemplate>
            <ItemTemplate><asp:CheckBox ID="CheckBox1" runat="server" /></ItemTemplate>
        </asp:TemplateField>
        <asp:BoundField DataField="id" HeaderText="id" ReadOnly="true" />
        <asp:TemplateField HeaderText="项目名称">
            <ItemTemplate><asp:Label ID="Label8" runat="server" Text='<%# Eval("project") %>' /></ItemTemplate>
            <EditItemTemplate><asp:TextBox ID="TextBox8" runat="server" Text='<%# Eval("project") %>' /></EditItemTemplate>
        </asp:TemplateField>
        <asp:BoundField DataField="columnname" HeaderText="列名" ReadOnly="true" />
        <asp:CommandField ShowEditButton="true" EditText="修改" UpdateText="确定" CancelText="取消" CausesValidation="false" />
    </Columns>
</asp:GridView>
<asp:Button ID="btDelAll" runat="server" Text="删除选中项目" OnClick="BtDelAllClick" CausesValidation="false" OnClientClick="return confirm('删除选中的项目及其数据？');" />
</form>
</body>
</html>
