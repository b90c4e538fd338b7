<%@ Page Language="C#" AutoEventWireup="true" CodeBehind="MaintenanceList.aspx.cs" Inherits="Web.cg.show.maintenance.MaintenanceList" %>
<!DOCTYPE html>
<html>
<head id="Head1" runat="server"><meta charset="utf-8" /><title></title><link rel="stylesheet" href="/css/site.css" /></head>
<body>
<form id="fom" runat="server">
    <asp:HyperLink ID="HyperLink2" runat="server" />
    <asp:GridView ID="GridView1" runat="server" OnSelectedIndexChanging="GridView1SelectedIndexChanging" OnRowCreated="GridView1RowCreated" />
    <div id="thisBG" runat="server"></div>
    <div id="showMask" runat="server"></div>
    <asp:Label ID="lbappiouid" runat="server" />
    <asp:Label ID="lbTitle" runat="server" />
    <asp:TextBox ID="tbupmaintenanceenddate" runat="server" />
    <asp:RequiredFieldValidator ID="RequiredFieldValidator1" runat="server" ControlToValidate="tbupmaintenanceenddate" Display="Dynamic" ErrorMessage="*" />
    <asp:RegularExpressionValidator ID="RegularExpressionValidator1" runat="server" ControlToValidate="tbupmaintenanceenddate" ValidationExpression=".*" Display="Dynamic" ErrorMessage="*" />
    <asp:TextBox ID="tbupmaintenancecom" runat="server" />
    <asp:TextBox ID="tbupmaintenancecontacts" runat="server" />
    <asp:TextBox ID="tbupmaintenancetel" runat="server" />
    <asp:DropDownList ID="ddlState" runat="server" />
    <asp:Button ID="btUp" runat="server" Text="btUp" OnClick="BtUpClick" />
    <asp:Literal ID="Literal1" runat="server" />
</form>
</body>
</html>
