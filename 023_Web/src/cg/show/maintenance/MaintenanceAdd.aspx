<%@ Page Language="C#" AutoEventWireup="true" CodeBehind="MaintenanceAdd.aspx.cs" Inherits="Web.cg.show.maintenance.MaintenanceAdd" %>
<!DOCTYPE html>
<html>
<head id="Head1" runat="server"><meta charset="utf-8" /><title></title><link rel="stylesheet" href="/css/site.css" /></head>
<body>
<form id="fom" runat="server">
    <asp:HyperLink ID="HyperLink2" runat="server" />
    <asp:DropDownList ID="ddlApp" runat="server" OnSelectedIndexChanged="DdlAppSelectedIndexChanged" AutoPostBack="true" />
    <asp:TextBox ID="tbMaintenanceCom" runat="server" />
    <asp:RequiredFieldValidator ID="RequiredFieldValidator9" runat="server" ControlToValidate="tbMaintenanceCom" Display="Dynamic" ErrorMessage="*" />
    <asp:TextBox ID="tbMaintenanceEnddate" runat="server" />
    <asp:RequiredFieldValidator ID="RequiredFieldValidator12" runat="server" ControlToValidate="tbMaintenanceEnddate" Display="Dynamic" ErrorMessage="*" />
    <asp:RegularExpressionValidator ID="RegularExpressionValidator5" runat="server" ControlToValidate="tbMaintenanceEnddate" ValidationExpression=".*" Display="Dynamic" ErrorMessage="*" />
    <asp:TextBox ID="tbMaintenanceContacts" runat="server" />
    <asp:TextBox ID="tbMaintenanceTel" runat="server" />
    <asp:Button ID="btAdd" runat="server" Text="btAdd" OnClick="BtAddClick" />
</form>
</body>
</html>
