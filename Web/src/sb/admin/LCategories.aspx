<%@ Page Language="C#" AutoEventWireup="true" CodeBehind="LCategories.aspx.cs" Inherits="Web.sb.admin.LCategories" %>
<!DOCTYPE html>
<html>
<head id="Head1" runat="server"><meta charset="utf-8" /><title>设备类别</title><link rel="stylesheet" href="/css/site.css" /></head>
<body>
<form id="form1" runat="server">
<h4>设备类别</h4>
<asp:GridView ID="gvCategories" runat="server" AutoGenerateColumns="false" DataKeyNames="id"
    OnRowCreated="GvCategoriesRowCreated" OnRowDeleting="GvCategoriesRowDeleting" OnRowUpdating="GvCategoriesRowUpdating"
    OnRowEditing="GvCategoriesRowEditing" OnRowCancelingEdit="GvCategoriesRowCancelingEdit" OnRowDataBound="GvRowDataBound">
    <Columns>
        <asp:BoundField DataField="id" HeaderText="id" ReadOnly="true" />
        <asp:TemplateField HeaderText="类别名称">
            <ItemTemplate><asp:Label ID="lbColumnCategories" runat="server" Text='<%# Eval("categories") %>' /></ItemTemplate>
            <EditItemTemplate> <asp:TextBox ID="tbColumnCategories" runat="server" Text='<%# Eval("categories") %>' /></EditItemTemplate>
        </asp:TemplateField>
        <asp:BoundField DataField="number" HeaderText="类别编码" ReadOnly="true" />
        <asp:TemplateField HeaderText="类型">
            <ItemTemplate><asp:Label ID="lbColumntype" runat="server" Text='<%# Eval("type") %>' /></ItemTemplate>
            <EditItemTemplate>
                <asp:DropDownList ID="ddlColumntype" runat="server" SelectedValue='<%# Eval("type").ToString() == "领用" ? "领用" : "借用" %>'>
                    <asp:ListItem Value="借用">借用</asp:ListItem>
                    <asp:ListItem Value="领用">领用</asp:ListItem>
                </asp:DropDownList>
            </EditItemTemplate>
        </asp:TemplateField>
        <asp:CommandField ShowEditButton="true" EditText="修改" UpdateText="更新" CancelText="取消" CausesValidation="false" />
        <asp:TemplateField HeaderText="删除">
            <ItemTemplate><asp:LinkButton ID="lbtDel" runat="server" CommandName="Delete" Text="删除" CausesValidation="false" OnClientClick="return confirm('确定删除该类别？');" /></ItemTemplate>
        </asp:TemplateField>
    </Columns>
</asp:GridView>
<div>
    类别名称 <asp:TextBox ID="tbAddCategories" runat="server" MaxLength="50" />
    <asp:RequiredFieldValidator ID="RequiredFieldValidator3" runat="server" ControlToValidate="tbAddCategories" ValidationGroup="add" Display="Dynamic" ErrorMessage="请输入类别名称" />
    <asp:RegularExpressionValidator ID="RegularExpressionValidator3" runat="server" ControlToValidate="tbAddCategories" ValidationGroup="add" Display="Dynamic" ValidationExpression="^[^'&quot;&lt;&gt;]{1,50}$" ErrorMessage="类别名称不超过50字，不含引号和尖括号" />
    类别编码 <asp:TextBox ID="tbCategoriesnumber" runat="server" MaxLength="10" />
    <asp:RequiredFieldValidator ID="RequiredFieldValidator12" runat="server" ControlToValidate="tbCategoriesnumber" ValidationGroup="add" Display="Dynamic" ErrorMessage="请输入类别编码" />
    <asp:RegularExpressionValidator ID="RegularExpressionValidator7" runat="server" ControlToValidate="tbCategoriesnumber" ValidationGroup="add" Display="Dynamic" ValidationExpression="^[A-Za-z0-9]+$" ErrorMessage="类别编码只能是字母或数字" />
    <asp:RegularExpressionValidator ID="RegularExpressionValidator15" runat="server" ControlToValidate="tbCategoriesnumber" ValidationGroup="add" Display="Dynamic" ValidationExpression="^.{1,10}$" ErrorMessage="类别编码不超过10位" />
    类型 <asp:DropDownList ID="ddlType" runat="server">
        <asp:ListItem Value="借用">借用</asp:ListItem>
        <asp:ListItem Value="领用">领用</asp:ListItem>
    </asp:DropDownList>
    <asp:Button ID="btAddCategories" runat="server" Text="添加" OnClick="BtAddCategoriesClick" ValidationGroup="add" />
    <asp:Label ID="lbMessageCategories" runat="server" />
</div>
</form>
</body>
</html>
