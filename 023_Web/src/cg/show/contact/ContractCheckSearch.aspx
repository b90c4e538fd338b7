<%@ Page Language="C#" AutoEventWireup="true" CodeBehind="ContractCheckSearch.aspx.cs" Inherits="Web.cg.show.contact.ContractCheckSearch" %>
<!DOCTYPE html>
<html>
<head id="Head1" runat="server"><meta charset="utf-8" /><title></title><link rel="stylesheet" href="/css/site.css" /></head>
<body>
<form id="fom" runat="server">
    <asp:DropDownList ID="ddlYears" runat="server" />
    <asp:TextBox ID="tbName" runat="server" />
    <asp:TextBox ID="tbCom" runat="server" />
    <asp:Button ID="btQuery2" runat="server" Text="btQuery2" />
    <asp:GridView ID="GridView1" runat="server" OnRowDataBound="GridView1RowDataBound" OnRowCreated="GridView1RowCreated" />
    <table><tr><td id="allowpage" runat="server"></td></tr></table>
</form>
</body>
</html>
