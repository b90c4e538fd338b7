<%@ Page Language="C#" AutoEventWireup="true" CodeBehind="MaintenanceDetailsAdd.aspx.cs" Inherits="Web.cg.show.maintenance.MaintenanceDetailsAdd" %>
<!DOCTYPE html>
<html>
<head id="Head1" runat="server"><meta charset="utf-8" /><title></title><link rel="stylesheet" href="/css/site.css" /></head>
<body>
<form id="fom" runat="server">
    <asp:Panel ID="plZong" runat="server" />
    <asp:LinkButton ID="LinkButton2" runat="server" Text="LinkButton2" OnClick="LinkButton2_Click" />
    <asp:Label ID="lbConid" runat="server" />
    <asp:Label ID="lbConname" runat="server" />
    <asp:TextBox ID="tbTitle" runat="server" />
    <asp:RequiredFieldValidator ID="RequiredFieldValidator9" runat="server" ControlToValidate="tbTitle" Display="Dynamic" ErrorMessage="*" />
    <asp:HiddenField ID="HiddenField1" runat="server" />
    <asp:Button ID="BtGoAtt" runat="server" Text="BtGoAtt" OnClick="BtGoAttClick" />
    <asp:Button ID="btAddNotice" runat="server" Text="btAddNotice" OnClick="BtAddNoticeClick" />
</form>
</body>
</html>
