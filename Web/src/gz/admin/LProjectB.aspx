<%@ Page Language="C#" AutoEventWireup="true" CodeBehind="LProjectB.aspx.cs" Inherits="Web.gz.admin.LProjectB" %>
<!DOCTYPE html>
<html>
<head id="Head1" runat="server"><meta charset="utf-8" /><title>工资项目</title></head>
<body>
<form id="form1" runat="server">
<h4>工资项目</h4>
<div>工资类别：<asp:RadioButtonList ID="rblProjectA" runat="server" RepeatDirection="Horizontal" AutoPostBack="true" OnSelectedIndexChanged="RblProjectASelectedIndexChanged" /></div>
<div>
    添加字段 <asp:TextBox ID="tbAddField" runat="server" />
    <asp:RequiredFieldValidator ID="RequiredFieldValidator1" runat="server" ControlToValidate="tbAddField" ValidationGroup="add" Display="Dynamic" ErrorMessage="请输入字段名称" />
    <asp:Button ID="btAddProject" runat="server" Text="添加" OnClick="BtAddProjectClick" ValidationGroup="add" />
    <asp:Label ID="lbAddMessage" runat="server" />
    <asp:Button ID="btUpField" runat="server" Text="整理字段" OnClick="BtUpFieldClick" CausesValidation="false" />
</div>
<asp:GridView ID="GridView1" runat="server" AutoGenerateColumns="false" OnRowDataBound="GridView1RowDataBound" OnRowCreated="GridView1RowCreated"
    OnRowEditing="GridView1_RowEditing" OnRowCancelingEdit="GridView1_RowCancelingEdit" OnRowUpdating="GridView1_RowUpdating">
    <Columns>
        <asp:TemplateField>
            <HeaderTemplate><asp:CheckBox ID="CheckBox2" runat="server" AutoPostBack="true" OnCheckedChanged="CheckBox2CheckedChanged" Text="全选" /></HeaderTemplate>
            <ItemTemplate><asp:CheckBox ID="CheckBox1" runat="server" /></ItemTemplate>
        </asp:TemplateField>
        <asp:BoundField DataField="序号" HeaderText="序号" ReadOnly="true" />
        <asp:BoundField DataField="所属模块" HeaderText="所属类别" ReadOnly="true" />
        <asp:TemplateField HeaderText="字段名称">
            <ItemTemplate><asp:Label ID="Label8" runat="server" Text='<%# Eval("字段名称") %>' /></ItemTemplate>
            <EditItemTemplate><asp:TextBox ID="TextBox8" runat="server" Text='<%# Eval("字段名称") %>' /></EditItemTemplate>
        </asp:TemplateField>
        <asp:TemplateField HeaderText="统计">
            <ItemTemplate><asp:Label ID="Label10" runat="server" Text='<%# Eval("统计") %>' /></ItemTemplate>
            <EditItemTemplate><asp:Label ID="Label10" runat="server" Visible="false" Text='<%# Eval("统计") %>' /><asp:DropDownList ID="DropDownList1" runat="server"><asp:ListItem>允许</asp:ListItem><asp:ListItem>不允许</asp:ListItem></asp:DropDownList></EditItemTemplate>
        </asp:TemplateField>
        <asp:CommandField ShowEditButton="true" EditText="修改" UpdateText="确定" CancelText="取消" CausesValidation="false" />
    </Columns>
</asp:GridView>
<div><asp:Button ID="btDelAll" runat="server" Text="删除选中字段" OnClick="BtDelAllClick" CausesValidation="false" OnClientClick="return confirm('删除选中的字段？');" /></div>
<h4>部门显示的字段</h4>
<div>部门：<asp:RadioButtonList ID="rblDepartment" runat="server" RepeatDirection="Horizontal" AutoPostBack="true" OnSelectedIndexChanged="RblDepartmentSelectedIndexChanged" /></div>
<div>
    <asp:CheckBox ID="cbChoose" runat="server" Text="全选" AutoPostBack="true" OnCheckedChanged="CbChooseCheckedChanged" />
    <asp:CheckBoxList ID="cblField" runat="server" RepeatDirection="Horizontal" RepeatColumns="8" />
    <asp:Button ID="btSetFieldList" runat="server" Text="设置部门字段" OnClick="BtSetFieldListClick" CausesValidation="false" />
</div>
<asp:GridView ID="GridView2" runat="server" AutoGenerateColumns="false" OnRowCreated="GridView2RowCreated">
    <Columns>
        <asp:BoundField DataField="序号" HeaderText="序号" />
        <asp:BoundField DataField="所属模块" HeaderText="所属类别" />
        <asp:BoundField DataField="字段名称" HeaderText="字段名称" />
        <asp:TemplateField HeaderText="字段顺序"><ItemTemplate> <asp:TextBox ID="tbOrder" runat="server" Width="40" Text='<%# Eval("字段顺序") %>' /></ItemTemplate></asp:TemplateField>
    </Columns>
</asp:GridView>
<div><asp:Button ID="btMove" runat="server" Text="保存顺序" OnClick="BtMoveClick" CausesValidation="false" /></div>
</form>
</body>
</html>
