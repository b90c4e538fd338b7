<%@ Page Language="C#" AutoEventWireup="true" CodeBehind="PayPrint.aspx.cs" Inherits="Web.cg.show.pay.PayPrint" %>
<!DOCTYPE html>
<html>
<head id="Head1" runat="server"><meta charset="utf-8" /><title></title><link rel="stylesheet" href="/css/site.css" /></head>
<body>
<form id="form1" runat="server">
    <asp:Label ID="lbDepartment" runat="server" />
    <asp:Label ID="lbIouid" runat="server" />
    <asp:Label ID="lbDate" runat="server" />
    <asp:Label ID="lbTitle" runat="server" />
    <asp:Label ID="LbCompany" runat="server" />
    <asp:Label ID="LbConPrice" runat="server" />
    <asp:Label ID="LbFinalPrice" runat="server" />
    <asp:Label ID="LbAuditPrice" runat="server" />
    <asp:Label ID="LbPayed" runat="server" />
    <asp:GridView ID="GridView1" runat="server" />
    <asp:Label ID="lbThisPay" runat="server" />
    <asp:Label ID="LbConPriceType" runat="server" />
</form>
</body>
</html>
