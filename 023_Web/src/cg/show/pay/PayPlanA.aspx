<%@ Page Language="C#" AutoEventWireup="true" CodeBehind="PayPlanA.aspx.cs" Inherits="Web.cg.show.pay.PayPlanA" %>
<!DOCTYPE html>
<html>
<head id="Head1" runat="server"><meta charset="utf-8" /><title></title><link rel="stylesheet" href="/css/site.css" /></head>
<body>
<form id="fom" runat="server">
    <asp:HyperLink ID="HyperLink1" runat="server" />
    <asp:HyperLink ID="HyperLink2" runat="server" />
    <asp:HyperLink ID="HyperLink3" runat="server" />
    <asp:HyperLink ID="HyperLink4" runat="server" />
    <asp:TextBox ID="TbIouid" runat="server" />
    <asp:Button ID="Button1" runat="server" Text="Button1" OnClick="Button1_Click" />
    <asp:RequiredFieldValidator ID="RequiredFieldValidator9" runat="server" ControlToValidate="TbIouid" Display="Dynamic" ErrorMessage="*" />
    <asp:Panel ID="Panel2" runat="server" />
    <asp:Label ID="lbIouid" runat="server" />
    <asp:Label ID="lbTitle" runat="server" />
    <asp:Label ID="LbContractPrice" runat="server" />
    <div id="SpanFinal" runat="server"></div>
    <asp:Label ID="LbFinalPrice" runat="server" />
    <div id="SpanAudit" runat="server"></div>
    <asp:Label ID="LbAuditPrice" runat="server" />
    <asp:Label ID="LbNote" runat="server" />
    <asp:Label ID="LbPrice" runat="server" />
    <asp:Label ID="LbPriceA" runat="server" />
    <asp:Label ID="LbPriceB" runat="server" />
    <asp:Label ID="LbPriceC" runat="server" />
    <asp:GridView ID="GridView1" runat="server" OnRowDeleting="GridView1RowDeleting" OnRowCreated="GridView1RowCreated" />
    <asp:Panel ID="Panel1" runat="server" />
    <asp:TextBox ID="tbPayDate" runat="server" />
    <asp:RegularExpressionValidator ID="RegularExpressionValidator35" runat="server" ControlToValidate="tbPayDate" ValidationExpression=".*" Display="Dynamic" ErrorMessage="*" />
    <asp:TextBox ID="tbPrice" runat="server" />
    <asp:Button ID="btAddPay" runat="server" Text="btAddPay" OnClick="BtAddPayClick" />
</form>
</body>
</html>
