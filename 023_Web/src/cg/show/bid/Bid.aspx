<%@ Page Language="C#" AutoEventWireup="true" CodeBehind="Bid.aspx.cs" Inherits="Web.cg.show.bid.Bid" %>
<!DOCTYPE html>
<html>
<head id="Head1" runat="server"><meta charset="utf-8" /><title></title><link rel="stylesheet" href="/css/site.css" /></head>
<body>
<form id="fom" runat="server">
    <asp:Panel ID="plZong" runat="server" />
    <asp:Panel ID="plAdd" runat="server" />
    <asp:GridView ID="GridView2" runat="server" OnSelectedIndexChanging="GridView2SelectedIndexChanging" OnRowCreated="GridView2RowCreated" />
    <asp:Panel ID="plEdit" runat="server" />
    <asp:GridView ID="GridView1" runat="server" OnRowDataBound="GridView1RowDataBound" />
</form>
</body>
</html>
