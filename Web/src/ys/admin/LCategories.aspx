<%@ Page Language="C#" AutoEventWireup="true" CodeBehind="LCategories.aspx.cs" Inherits="Web.ys.admin.LCategories" %>
<!DOCTYPE html>
<html>
<head id="Head1" runat="server"><meta charset="utf-8" /><title>文件类别</title><link rel="stylesheet" href="/css/site.css" /></head>
<body>
<form id="form1" runat="server">
<h4>文件类别</h4>
<div>
    文件类别 <asp:TextBox ID="tbPlace" runat="server" MaxLength="50" />
    <asp:Button ID="btPlace" runat="server" Text="添加" OnClick="BtPlaceClick" />
    <asp:Label ID="lbMessageManager" runat="server" CssClass="err" />
</div>
<asp:GridView ID="GridView1" runat="server" AutoGenerateColumns="false" OnRowDeleting="GridView1RowDeleting" OnRowCreated="GridView1RowCreated">
    <Columns>
        <asp:BoundField DataField="categories" HeaderText="文件类别" />
        <asp:TemplateField HeaderText="删除"><ItemTemplate><asp:LinkButton ID="lbtDel" runat="server" CommandName="Delete" Text="删除" CausesValidation="false" OnClientClick="return confirm('确定删除？');" /></ItemTemplate></asp:TemplateField>
    </Columns>
</asp:GridView>
</form>
</body>
</html>
