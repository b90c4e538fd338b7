<%@ Page Language="C#" AutoEventWireup="true" CodeBehind="LKhXiangmu.aspx.cs" Inherits="Web.kh.admin.LKhXiangmu" %>
<!DOCTYPE html>
<html>
<head id="Head1" runat="server"><meta charset="utf-8" /><title>考核项目</title></head>
<body>
<form id="form1" runat="server">
<h4>考核项目</h4>
<div>添加项目 <asp:TextBox ID="tbAddField" runat="server" />
    <asp:RequiredFieldValidator ID="RequiredFieldValidator1" runat="server" ControlToValidate="tbAddField" ValidationGroup="add" Display="Dynamic" ErrorMessage="请输入项目名称" />
    <asp:Button ID="btAddProject" runat="server" Text="添加" OnClick="BtAddProjectClick" ValidationGroup="add" />
    <asp:Label ID="lbAddMessage" runat="server" />
    <asp:Button ID="btUpField" runat="server" Text="检查字段设置" OnClick="BtUpFieldClick" CausesValidation="false" /></div>
<asp:GridView ID="GridView1" runat="server" AutoGenerateColumns="false" OnRowDataBound="GridView1RowDataBound" OnRowCreated="GridView1RowCreated"
    OnRowEditing="GridView1_RowEditing" OnRowCancelingEdit="GridView1_RowCancelingEdit" OnRowUpdating="GridView1_RowUpdating">
    <Columns>
        <asp:TemplateField>
            <HeaderTemplate><asp:CheckBox ID="CheckBox2" runat="server" AutoPostBack="true" OnCheckedChanged="CheckBox2CheckedChanged" Text="全选" /></HeaderTemplate>
            <ItemTemplate><asp:CheckBox ID="CheckBox1" runat="server" /></ItemTemplate>
        </asp:TemplateField>
        <asp:BoundField DataField="序号" HeaderText="序号" ReadOnly="true" />
        <asp:TemplateField HeaderText="项目名称">
            <ItemTemplate><asp:Label ID="Label8" runat="server" Text='<%# Eval("字段名称") %>' /></ItemTemplate>
            <EditItemTemplate><asp:TextBox ID="TextBox8" runat="server" Text='<%# Eval("字段名称") %>' /></EditItemTemplate>
        </asp:TemplateField>
        <asp:TemplateField HeaderText="排序">
            <ItemTemplate><asp:Label ID="Label18" runat="server" Text='<%# Eval("排序") %>' /></ItemTemplate>
            <EditItemTemplate><asp:TextBox ID="TextBox18" runat="server" Width="40" Text='<%# Eval("排序") %>' /></EditItemTemplate>
        </asp:TemplateField>
        <asp:CommandField ShowEditButton="true" EditText="修改" UpdateText="确定" CancelText="取消" CausesValidation="false" />
    </Columns>
</asp:GridView>
<asp:Button ID="btDelAll" runat="server" Text="删除选中项目" OnClick="BtDelAllClick" CausesValidation="false" OnClientClick="return confirm('删除选中的考核项目？');" />
<h4>各机构的考核项目与权重</h4>
<div>机构：<asp:RadioButtonList ID="rblDepartment" runat="server" RepeatDirection="Horizontal" AutoPostBack="true" OnSelectedIndexChanged="RblDepartmentSelectedIndexChanged" /></div>
<div><asp:CheckBox ID="cbChoose" runat="server" Text="全选" AutoPostBack="true" OnCheckedChanged="CbChooseCheckedChanged" />
    <asp:CheckBoxList ID="cblField" runat="server" RepeatDirection="Horizontal" RepeatColumns="8" />
    <asp:Button ID="btSetFieldList" runat="server" Text="设置机构的考核项目" OnClick="BtSetFieldListClick" CausesValidation="false" /></div>
<asp:GridView ID="GridView2" runat="server" AutoGenerateColumns="false">
    <Columns>
        <asp:BoundField DataField="序号" HeaderText="序号" />
        <asp:BoundField DataField="字段名称" HeaderText="项目名称" />
        <asp:TemplateField HeaderText="权重"><ItemTemplate> <asp:TextBox ID="tbWeight" runat="server" Width="40" Text='<%# Eval("权重") %>' /></ItemTemplate></asp:TemplateField>
        <asp:BoundField DataField="排序" HeaderText="排序" />
    </Columns>
</asp:GridView>
<asp:Button ID="btMove" runat="server" Text="保存权重" OnClick="BtMoveClick" CausesValidation="false" />
</form>
</body>
</html>
