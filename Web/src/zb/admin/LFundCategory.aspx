<%@ Page Language="C#" AutoEventWireup="true" CodeBehind="LFundCategory.aspx.cs" Inherits="Web.zb.admin.LFundCategory" %>
<!DOCTYPE html>
<html>
<head id="Head1" runat="server"><meta charset="utf-8" /><title>资金性质</title><link rel="stylesheet" href="/css/site.css" /></head>
<body>
<form id="form1" runat="server">
<h4>资金性质</h4>
<div>
    代码 <asp:TextBox ID="TbCode" runat="server" MaxLength="50" Width="100" />
    <asp:RequiredFieldValidator ID="RequiredFieldValidator3" runat="server" ControlToValidate="TbCode" ValidationGroup="add" Display="Dynamic" ErrorMessage="请填写代码" />
    <asp:RegularExpressionValidator ID="RegularExpressionValidator3" runat="server" ControlToValidate="TbCode" ValidationExpression="^[0-9A-Za-z\-]{1,50}$" ValidationGroup="add" Display="Dynamic" ErrorMessage="代码为字母或数字" />
    名称 <asp:TextBox ID="TbName" runat="server" MaxLength="50" />
    <asp:RequiredFieldValidator ID="RequiredFieldValidator12" runat="server" ControlToValidate="TbName" ValidationGroup="add" Display="Dynamic" ErrorMessage="请填写名称" />
    <asp:RegularExpressionValidator ID="RegularExpressionValidator7" runat="server" ControlToValidate="TbName" ValidationExpression="^[^'&lt;&gt;]{1,50}$" ValidationGroup="add" Display="Dynamic" ErrorMessage="含非法字符" />
    <asp:Button ID="btAdd" runat="server" Text="添加" OnClick="BtAddClick" ValidationGroup="add" />
    <asp:Label ID="lbMessage" runat="server" CssClass="err" />
</div>
<asp:GridView ID="gv" runat="server" AutoGenerateColumns="false" OnRowDeleting="GvRowDeleting" OnRowUpdating="GvRowUpdating" OnRowEditing="GvRowEditing" OnRowCancelingEdit="GvRowCancelingEdit" OnRowDataBound="GvRowDataBound" OnRowCreated="GvRowCreated">
    <Columns>
        <asp:BoundField DataField="id" HeaderText="id" ReadOnly="true" />
        <asp:BoundField DataField="code" HeaderText="代码" ReadOnly="true" />
        <asp:TemplateField HeaderText="资金性质名称">
            <ItemTemplate><%# HttpUtility.HtmlEncode(Convert.ToString(Eval("name"))) %></ItemTemplate>
            <EditItemTemplate><asp:TextBox ID="TextBox1" runat="server" Text='<%# Bind("name") %>' />
                <asp:RegularExpressionValidator ID="RevEditName" runat="server" ControlToValidate="TextBox1" ValidationExpression="^[^'&lt;&gt;]{1,50}$" ValidationGroup="edit" Display="Dynamic" ErrorMessage="名称不能为空或含非法字符" /></EditItemTemplate>
        </asp:TemplateField>
        <asp:CommandField ShowEditButton="true" EditText="修改" UpdateText="保存" CancelText="取消" ValidationGroup="edit" />
        <asp:TemplateField HeaderText="删除"><ItemTemplate><asp:LinkButton ID="lbtDel" runat="server" CommandName="Delete" Text="删除" CausesValidation="false" OnClientClick="return confirm('确定删除？');" /></ItemTemplate></asp:TemplateField>
    </Columns>
</asp:GridView>
<asp:RegularExpressionValidator ID="RegularExpressionValidator15" runat="server" ControlToValidate="TbName" ValidationExpression="^.{0,50}$" ValidationGroup="add" Display="Dynamic" ErrorMessage="名称过长" />
</form>
</body>
</html>
