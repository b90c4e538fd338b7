<%@ Page Language="C#" AutoEventWireup="true" CodeBehind="MaintenanceDetails.aspx.cs" Inherits="Web.cg.show.maintenance.MaintenanceDetails" %>
<!DOCTYPE html>
<html>
<head id="Head1" runat="server"><meta charset="utf-8" /><title></title><link rel="stylesheet" href="/css/site.css" /></head>
<body>
<form id="fom" runat="server">
    <asp:Panel ID="plZong" runat="server" />
    <asp:HyperLink ID="HyperLink2" runat="server" />
    <asp:LinkButton ID="LinkButton2" runat="server" Text="LinkButton2" OnClick="LinkButton2_Click" />
    <asp:Label ID="lbConid" runat="server" />
    <asp:Label ID="lbConname" runat="server" />
    <asp:GridView ID="GridView1" runat="server" OnSelectedIndexChanging="GridView1SelectedIndexChanging" OnRowCreated="GridView1RowCreated" OnRowDataBound="GridView1RowDataBound" />
    <div id="thisBG" runat="server"></div>
    <div id="showMask" runat="server"></div>
    <asp:Button ID="BtDel" runat="server" Text="BtDel" OnClick="BtDelClick" />
    <asp:Label ID="LbId" runat="server" />
    <div id="viewbiaoti" runat="server"></div>
    <div id="viewneirong" runat="server"></div>
    <asp:Label ID="lbFujian" runat="server" />
    <asp:BulletedList ID="BulletedList1" runat="server" OnClick="BulletedList1Click" />
    <asp:Button ID="BtEdit" runat="server" Text="BtEdit" OnClick="BtEditClick" />
    <asp:Button ID="BtC" runat="server" Text="BtC" OnClick="BtCClick" />
    <asp:Literal ID="Literal1" runat="server" />
</form>
</body>
</html>
