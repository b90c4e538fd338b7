<%@ Page Language="C#" AutoEventWireup="true" CodeBehind="ls_DepartmentAndPost.aspx.cs" Inherits="Web.admin.LDepartmentAndPost" %>
<!DOCTYPE html>
<html>
<head id="Head1" runat="server"><meta charset="utf-8" /><title>机构设置</title></head>
<body>
<form id="form1" runat="server">
<div>
    新机构 <asp:TextBox ID="tbAddDepartment" runat="server" />
    <asp:Button ID="btAddDepartment" runat="server" Text="添加" OnClick="BtAddDepartmentClick" ValidationGroup="add" />
    <asp:RequiredFieldValidator ID="RequiredFieldValidator1" runat="server" ControlToValidate="tbAddDepartment" ValidationGroup="add" Display="Dynamic" ErrorMessage="请填写机构名称" />
    <asp:RegularExpressionValidator ID="RegularExpressionValidator1" runat="server" ControlToValidate="tbAddDepartment" ValidationGroup="add" ValidationExpression="^.{1,50}$" Display="Dynamic" ErrorMessage="50字以内" />
    <asp:RegularExpressionValidator ID="RegularExpressionValidator5" runat="server" ControlToValidate="tbAddDepartment" ValidationGroup="add" ValidationExpression="^[^,，|'\s]+$" Display="Dynamic" ErrorMessage="不能含逗号、竖线、引号或空格" />
</div>
<asp:GridView ID="GridView1" runat="server" AutoGenerateColumns="false" OnRowDeleting="GridView1RowDeleting" OnRowEditing="GridView1_RowEditing" OnRowCancelingEdit="GridView1_RowCancelingEdit" OnRowUpdating="GridView1_RowUpdating" OnRowCreated="GridView1RowCreated">
    <Columns>
        <asp:TemplateField HeaderText="序号"><ItemTemplate><%# Container.DataItemIndex + 1 %></ItemTemplate></asp:TemplateField>
        <asp:TemplateField HeaderText="机构">
            <ItemTemplate><asp:Label ID="Vdep" runat="server" Text='<%# Eval("department") %>' /></ItemTemplate>
            <EditItemTemplate><asp:Label ID="lbEdep" runat="server" Text='<%# Eval("department") %>' style="display:none" /><asp:TextBox ID="tbEdep" runat="server" Text='<%# Eval("department") %>' /></EditItemTemplate>
        </asp:TemplateField>
        <asp:CommandField ShowEditButton="true" EditText="修改" UpdateText="保存" CancelText="取消" HeaderText="修改" CausesValidation="false" />
        <asp:TemplateField HeaderText="删除"><ItemTemplate><asp:LinkButton ID="lbDel" runat="server" CommandName="Delete" Text="删除" CausesValidation="false" OnClientClick="return confirm('删除机构？');" /></ItemTemplate></asp:TemplateField>
    </Columns>
</asp:GridView>
</form>
</body>
</html>
