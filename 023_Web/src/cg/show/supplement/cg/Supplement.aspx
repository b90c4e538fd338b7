<%@ Page Language="C#" AutoEventWireup="true" CodeBehind="Supplement.aspx.cs" Inherits="Web.cg.show.supplement.cg.Supplement" %>
<!DOCTYPE html>
<html>
<head id="Head1" runat="server"><meta charset="utf-8" /><title></title><link rel="stylesheet" href="/css/site.css" /></head>
<body>
<form id="fom" runat="server">
    <div id="zong" runat="server"></div>
    <asp:LinkButton ID="linklist" runat="server" Text="linklist" />
    <asp:TextBox ID="tbAppDate" runat="server" />
    <asp:RegularExpressionValidator ID="RegularExpressionValidator5" runat="server" ControlToValidate="tbAppDate" ValidationExpression=".*" Display="Dynamic" ErrorMessage="*" />
    <asp:DropDownList ID="DdlDepartment" runat="server" />
    <asp:TextBox ID="tbTitle" runat="server" />
    <asp:RequiredFieldValidator ID="RequiredFieldValidator9" runat="server" ControlToValidate="tbTitle" Display="Dynamic" ErrorMessage="*" />
    <asp:Button ID="btAddList" runat="server" Text="btAddList" OnClick="BtAddListClick" />
</form>
</body>
</html>
