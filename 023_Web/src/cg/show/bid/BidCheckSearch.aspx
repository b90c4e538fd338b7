<%@ Page Language="C#" AutoEventWireup="true" CodeBehind="BidCheckSearch.aspx.cs" Inherits="Web.cg.show.bid.BidCheckSearch" %>
<!DOCTYPE html>
<html>
<head id="Head1" runat="server"><meta charset="utf-8" /><title></title><link rel="stylesheet" href="/css/site.css" /></head>
<body>
<form id="fom" runat="server">
    <asp:DropDownList ID="ddlYears" runat="server" />
    <asp:DropDownList ID="DdlDepartment" runat="server" />
    <asp:GridView ID="GridView1" runat="server" OnRowDataBound="GridView1RowDataBound" OnRowCreated="GridView1RowCreated" />
</form>
</body>
</html>
