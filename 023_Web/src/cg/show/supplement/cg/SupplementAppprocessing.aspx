<%@ Page Language="C#" AutoEventWireup="true" CodeBehind="SupplementAppprocessing.aspx.cs" Inherits="Web.cg.show.supplement.cg.SupplementAppprocessing" %>
<!DOCTYPE html>
<html>
<head id="Head1" runat="server"><meta charset="utf-8" /><title></title><link rel="stylesheet" href="/css/site.css" /></head>
<body>
<form id="fom" runat="server">
    <asp:Label ID="lbTitle" runat="server" />
    <asp:Label ID="lbAppiouid" runat="server" />
    <asp:Label ID="lbBudget" runat="server" />
    <asp:Label ID="lbDepartment" runat="server" />
    <asp:Label ID="lbStaffid" runat="server" />
    <asp:Label ID="lbStaff" runat="server" />
    <asp:Label ID="lbApplicationdate" runat="server" />
    <asp:Label ID="lbState" runat="server" />
    <asp:Label ID="lbFujian" runat="server" />
    <asp:BulletedList ID="BulletedList1" runat="server" OnClick="BulletedList1Click" />
    <asp:GridView ID="gvAppList" runat="server" OnRowCreated="GvAppListRowCreated" />
    <asp:RadioButtonList ID="RblType" runat="server" />
    <asp:RadioButtonList ID="rblBid" runat="server" />
    <asp:RadioButtonList ID="rblFunds" runat="server" />
    <asp:Button ID="btTijiao" runat="server" Text="btTijiao" OnClick="BtTijiaoClick" />
</form>
</body>
</html>
