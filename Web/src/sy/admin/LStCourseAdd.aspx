<%@ Page Language="C#" AutoEventWireup="true" CodeBehind="LStCourseAdd.aspx.cs" Inherits="Web.sy.admin.LStCourseAdd" %>
<!DOCTYPE html>
<html>
<head id="Head1" runat="server"><meta charset="utf-8" /><title>社团类别设置</title></head>
<body>
<form id="form1" runat="server">
<h4>社团类别设置 <asp:HyperLink ID="HyperLink1" runat="server" NavigateUrl="LStCourse.aspx" Text="社团类别学期设置" /></h4>
<div>
    类别名称 <asp:TextBox ID="tbCourse" runat="server" MaxLength="50" />
    类别编码 <asp:TextBox ID="tbCode" runat="server" MaxLength="50" />
    <asp:RadioButtonList ID="rblAddCategories" runat="server" RepeatDirection="Horizontal" RepeatLayout="Flow">
        <asp:ListItem Value="实验" Selected="True">实验</asp:ListItem>
        <asp:ListItem Value="专业">专业</asp:ListItem>
        <asp:ListItem Value="普通">普通</asp:ListItem>
    </asp:RadioButtonList>
    <asp:Button ID="btCoursegrade" runat="server" Text="添加" OnClick="BtCourseGradeClick" />
</div>
<asp:GridView ID="GridView2" runat="server" AutoGenerateColumns="false" OnRowCreated="GridView2RowCreated" OnRowDeleting="GridView2RowDeleting"
    OnRowEditing="GridView2_RowEditing" OnRowCancelingEdit="GridView2_RowCancelingEdit" OnRowUpdating="GridView2_RowUpdating" OnRowDataBound="GridView2RowDataBound">
    <Columns>
        <asp:BoundField DataField="id" HeaderText="id" ReadOnly="true" />
        <asp:BoundField DataField="coursecode" HeaderText="类别编码" ReadOnly="true" />
        <asp:TemplateField HeaderText="类别名称">
            <ItemTemplate><%# Eval("coursename") %></ItemTemplate>
            <EditItemTemplate><asp:TextBox ID="TextBox1" runat="server" Text='<%# Eval("coursename") %>' /></EditItemTemplate>
        </asp:TemplateField>
        <asp:BoundField DataField="categories" HeaderText="类型" ReadOnly="true" />
        <asp:CommandField ShowEditButton="true" EditText="修改" UpdateText="更新" CancelText="取消" />
        <asp:TemplateField HeaderText="删除">
            <ItemTemplate><asp:LinkButton ID="lbtDel" runat="server" CommandName="Delete" Text="删除" OnClientClick="return confirm('确定删除该类别？');" /></ItemTemplate>
        </asp:TemplateField>
    </Columns>
</asp:GridView>
</form>
</body>
</html>
