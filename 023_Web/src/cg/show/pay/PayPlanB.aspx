<%@ Page Language="C#" AutoEventWireup="true" CodeBehind="PayPlanB.aspx.cs" Inherits="Web.cg.show.pay.PayPlanB" %>
<!DOCTYPE html>
<html>
<head id="Head1" runat="server"><meta charset="utf-8" /><title></title><link rel="stylesheet" href="/css/site.css" /></head>
<body>
<form id="fom" runat="server">
    <asp:HyperLink ID="HyperLink1" runat="server" />
    <asp:HyperLink ID="HyperLink2" runat="server" />
    <asp:HyperLink ID="HyperLink3" runat="server" />
    <asp:HyperLink ID="HyperLink4" runat="server" />
    <asp:Label ID="lbIouid" runat="server" />
    <asp:Label ID="lbTitle" runat="server" />
    <asp:Label ID="LbPriceA" runat="server" />
    <asp:Button ID="BtComplete" runat="server" Text="BtComplete" OnClick="BtCompleteClick" />
    <asp:GridView ID="GridView1" runat="server" OnRowDeleting="GridView1RowDeleting" OnRowCreated="GridView1RowCreated" />
    <asp:TextBox ID="tbPayDate" runat="server" />
    <asp:RegularExpressionValidator ID="RegularExpressionValidator35" runat="server" ControlToValidate="tbPayDate" ValidationExpression=".*" Display="Dynamic" ErrorMessage="*" />
    <asp:TextBox ID="tbPrice" runat="server" />
    <asp:Button ID="btAddPay" runat="server" Text="btAddPay" OnClick="BtAddPayClick" />
</form>
</body>
</html>
