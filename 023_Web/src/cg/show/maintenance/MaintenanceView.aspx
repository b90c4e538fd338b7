<%@ Page Language="C#" AutoEventWireup="true" CodeBehind="MaintenanceView.aspx.cs" Inherits="Web.cg.show.maintenance.MaintenanceView" %>
<!DOCTYPE html>
<html>
<head id="Head1" runat="server"><meta charset="utf-8" /><title></title><link rel="stylesheet" href="/css/site.css" /></head>
<body>
<form id="fom" runat="server">
    <asp:GridView ID="GridView1" runat="server" OnSelectedIndexChanging="GridView1SelectedIndexChanging" OnRowCreated="GridView1RowCreated" />
    <div id="thisBG" runat="server"></div>
    <div id="showMask" runat="server"></div>
    <div id="viewbiaoti" runat="server"></div>
    <div id="viewneirong" runat="server"></div>
    <asp:Label ID="lbFujian" runat="server" />
    <asp:BulletedList ID="BulletedList1" runat="server" OnClick="BulletedList1Click" />
    <asp:Button ID="BtC" runat="server" Text="BtC" OnClick="BtCClick" />
    <asp:Literal ID="Literal1" runat="server" />
</form>
</body>
</html>
