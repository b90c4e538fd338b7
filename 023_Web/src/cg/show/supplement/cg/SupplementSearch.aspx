<%@ Page Language="C#" AutoEventWireup="true" CodeBehind="SupplementSearch.aspx.cs" Inherits="Web.cg.show.supplement.cg.SupplementSearch" %>
<!DOCTYPE html>
<html>
<head id="Head1" runat="server"><meta charset="utf-8" /><title></title><link rel="stylesheet" href="/css/site.css" /></head>
<body>
<form id="fom" runat="server">
    <div id="zong" runat="server"></div>
    <asp:RadioButtonList ID="RadioButtonList1" runat="server" OnSelectedIndexChanged="RadioButtonList1_SelectedIndexChanged" AutoPostBack="true" />
    <asp:GridView ID="GridView1" runat="server" OnSelectedIndexChanging="GridView1SelectedIndexChanging" OnRowDeleting="GridView1RowDeleting" OnRowCreated="GridView1RowCreated" />
</form>
</body>
</html>
