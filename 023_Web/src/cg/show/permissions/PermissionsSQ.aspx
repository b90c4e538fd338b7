<%@ Page Language="C#" AutoEventWireup="true" CodeBehind="PermissionsSQ.aspx.cs" Inherits="Web.cg.show.permissions.PermissionsSQ" %>
<!DOCTYPE html>
<html>
<head id="Head1" runat="server"><meta charset="utf-8" /><title></title><link rel="stylesheet" href="/css/site.css" /></head>
<body>
<form id="fom" runat="server">
    <asp:HyperLink ID="HyperLink1" runat="server" />
    <asp:HyperLink ID="HyperLink2" runat="server" />
    <asp:HyperLink ID="HyperLink3" runat="server" />
    <asp:HyperLink ID="HyperLink4" runat="server" />
    <asp:HyperLink ID="HyperLink5" runat="server" />
    <asp:DropDownList ID="ddlDepartment" runat="server" OnSelectedIndexChanged="DdlDepartmentSelectedIndexChanged" AutoPostBack="true" />
    <asp:TextBox ID="tbStaffnumber" runat="server" />
    <asp:DropDownList ID="ddlRank" runat="server" />
    <asp:TextBox ID="tbQuotaApp" runat="server" />
    <asp:Button ID="btAdd" runat="server" Text="btAdd" OnClick="BtAddClick" />
    <asp:RequiredFieldValidator ID="RequiredFieldValidator4" runat="server" ControlToValidate="tbQuotaApp" Display="Dynamic" ErrorMessage="*" />
    <asp:RegularExpressionValidator ID="RegularExpressionValidator20" runat="server" ControlToValidate="tbQuotaApp" ValidationExpression=".*" Display="Dynamic" ErrorMessage="*" />
    <asp:GridView ID="gvList" runat="server" OnRowDeleting="GvListRowDeleting" OnRowCreated="GvListRowCreated" />
</form>
</body>
</html>
