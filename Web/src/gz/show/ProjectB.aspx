<%@ Page Language="C#" AutoEventWireup="true" CodeBehind="ProjectB.aspx.cs" Inherits="Web.gz.show.ProjectB" %>
<!DOCTYPE html>
<html>
<head id="Head1" runat="server"><meta charset="utf-8" /><title>部门工资项目</title></head>
<body>
<form id="fom" runat="server">
<h4>部门工资项目</h4>
<asp:Label ID="lbMessage" runat="server" />
<asp:Panel ID="Panel1" runat="server">
<div>工资类别：<asp:RadioButtonList ID="rblProjectA" runat="server" RepeatDirection="Horizontal" AutoPostBack="true" OnSelectedIndexChanged="RblProjectASelectedIndexChanged" CausesValidation="false" /></div>
<asp:Panel ID="plAdd" runat="server">
    添加字段 <asp:TextBox ID="tbAddField" runat="server" />
    <asp:RequiredFieldValidator ID="RequiredFieldValidator1" runat="server" ControlToValidate="tbAddField" ValidationGroup="add" Display="Dynamic" ErrorMessage="请输入字段名称" /><asp:RegularExpressionValidator ID="RegularExpressionValidator1" runat="server" ControlToValidate="tbAddField" ValidationExpression="^[^&lt;&gt;]*$" Display="Dynamic" ErrorMessage="含有不允许的字符" ValidationGroup="add" />
    <asp:Button ID="btAddProject" runat="server" Text="添加" OnClick="BtAddProjectClick" ValidationGroup="add" />
    <asp:Label ID="lbAddMessage" runat="server" />
    <asp:Button ID="btUpField" runat="server" Text="整理字段" OnClick="BtUpFieldClick" CausesValidation="false" />
</asp:Panel>
<div>部门：<asp:RadioButtonList ID="rblDepartment" runat="server" RepeatDirection="Horizontal" AutoPostBack="true" OnSelectedIndexChanged="RblDepartmentSelectedIndexChanged" CausesValidation="false" /></div>
<div>
    <asp:CheckBox ID="cbChoose" runat="server" Text="全选" AutoPostBack="true" OnCheckedChanged="CbChooseCheckedChanged" CausesValidation="false" />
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
<asp:Button ID="btMove" runat="server" Text="保存顺序" OnClick="BtMoveClick" CausesValidation="false" />
</asp:Panel>
</form>
</body>
</html>
