<%@ Page Language="C#" AutoEventWireup="true" CodeBehind="PayNoContractPrint.aspx.cs" Inherits="Web.cg.show.pay.PayNoContractPrint" %>
<!DOCTYPE html>
<html>
<head id="Head1" runat="server"><meta charset="utf-8" /><title></title><link rel="stylesheet" href="/css/site.css" /></head>
<body>
<form id="form1" runat="server">
    <asp:Label ID="lbDepartment" runat="server" />
    <asp:Label ID="lbIouid" runat="server" />
    <asp:Label ID="lbDate" runat="server" />
    <asp:Label ID="lbTitle" runat="server" />
    <asp:GridView ID="GridView2" runat="server" />
    <asp:Label ID="Label8" runat="server" />
    <asp:Label ID="Label9" runat="server" />
    <asp:GridView ID="GridView1" runat="server" />
    <asp:Label ID="lbThisPay" runat="server" />
</form>
</body>
</html>
