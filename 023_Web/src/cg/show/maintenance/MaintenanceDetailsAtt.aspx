<%@ Page Language="C#" AutoEventWireup="true" CodeBehind="MaintenanceDetailsAtt.aspx.cs" Inherits="Web.cg.show.maintenance.MaintenanceDetailsAtt" %>
<!DOCTYPE html>
<html>
<head id="Head1" runat="server"><meta charset="utf-8" /><title></title><link rel="stylesheet" href="/css/site.css" /></head>
<body>
<form id="fom" runat="server">
    <asp:LinkButton ID="LinkButton2" runat="server" Text="LinkButton2" OnClick="LinkButton2_Click" />
    <asp:Label ID="lbConid" runat="server" />
    <asp:Label ID="lbConname" runat="server" />
    <asp:Label ID="LbTitle" runat="server" />
    <asp:Label ID="LbId" runat="server" />
    <asp:FileUpload ID="FileUpload2" runat="server" />
    <asp:Button ID="BtUpload" runat="server" Text="BtUpload" OnClick="BtUploadClick" />
    <asp:Repeater ID="RPTAttachments" runat="server" OnItemCommand="RPTAttachments_ItemCommand"><ItemTemplate><%# Container.DataItem %></ItemTemplate></asp:Repeater>
    <asp:Button ID="BtAttAdd" runat="server" Text="BtAttAdd" OnClick="BtAttAddClick" />
</form>
</body>
</html>
