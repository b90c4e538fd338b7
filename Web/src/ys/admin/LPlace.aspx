<%@ Page Language="C#" AutoEventWireup="true" CodeBehind="LPlace.aspx.cs" Inherits="Web.ys.admin.LPlace" %>
<!DOCTYPE html>
<html>
<head id="Head1" runat="server"><meta charset="utf-8" /><title>取件地点</title><link rel="stylesheet" href="/css/site.css" /></head>
<body>
<form id="form1" runat="server">
<h4>取件地点</h4>
<div>
    取件地点 <asp:TextBox ID="tbPlace" runat="server" MaxLength="50" />
    <asp:Button ID="btPlace" runat="server" Text="添加" OnClick="BtPlaceClick" />
    <asp:Label ID="lbMessageManager" runat="server" CssClass="err" />
</div>
<asp:GridView ID="GridView1" runat="server" AutoGenerateColumns="false" OnRowDeleting="GridView1RowDeleting" OnRowCreated="GridView1RowCreated">
    <Columns>
        <asp:BoundField DataField="place" HeaderText="取件地点" />
        <asp:TemplateField HeaderText="删除"><ItemTemplate><asp:LinkButton ID="lbtDel" runat="server" CommandName="Delete" Text="删除" CausesValidation="false" OnClientClick="return confirm('确定删除？');" /></ItemTemplate></asp:TemplateField>
    </Columns>
</asp:GridView>
</form>
</body>
</html>
