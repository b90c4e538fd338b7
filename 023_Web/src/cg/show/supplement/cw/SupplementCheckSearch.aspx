<%@ Page Language="C#" AutoEventWireup="true" CodeBehind="SupplementCheckSearch.aspx.cs" Inherits="Web.cg.show.supplement.cw.SupplementCheckSearch" %>
<!DOCTYPE html>
<html>
<head id="Head1" runat="server"><meta charset="utf-8" /><title></title><link rel="stylesheet" href="/css/site.css" /></head>
<body>
<form id="fom" runat="server">
    <div id="zong" runat="server"></div>
    <asp:DropDownList ID="ddlYears" runat="server" OnSelectedIndexChanged="DdlYearsSelectedIndexChanged" AutoPostBack="true" />
    <asp:GridView ID="GridView1" runat="server" OnSelectedIndexChanging="GridView1SelectedIndexChanging" OnRowCreated="GridView1RowCreated" />
</form>
</body>
</html>
