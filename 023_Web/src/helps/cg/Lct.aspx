<%@ Page Language="C#" AutoEventWireup="true" CodeBehind="Lct.aspx.cs" Inherits="Web.helps.cg.Lct" %>
<!DOCTYPE html>
<html>
<head id="Head1" runat="server"><meta charset="utf-8" /><title></title><link rel="stylesheet" href="/css/site.css" /></head>
<body>
<form id="form1" runat="server">
    <asp:ImageMap ID="ImageMap1" runat="server" />
</form>
</body>
</html>
