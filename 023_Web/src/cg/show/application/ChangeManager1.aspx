<%@ Page Language="C#" AutoEventWireup="true" CodeBehind="ChangeManager1.aspx.cs" Inherits="Web.cg.show.application.ChangeManager1" %>
<!DOCTYPE html>
<html>
<head id="Head1" runat="server"><meta charset="utf-8" /><title></title><link rel="stylesheet" href="/css/site.css" /></head>
<body>
<form id="fom" runat="server">
    <asp:GridView ID="GridView1" runat="server" OnRowDataBound="GridView1RowDataBound" OnRowCreated="GridView1RowCreated" />
    <asp:Panel ID="pl" runat="server" />
    <asp:DropDownList ID="ddlSqgl" runat="server" />
    <asp:Button ID="btSqgl" runat="server" Text="btSqgl" OnClick="BtSqglClick" />
</form>
</body>
</html>
