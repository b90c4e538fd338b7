<%@ Page Language="C#" AutoEventWireup="true" CodeBehind="PayPlan.aspx.cs" Inherits="Web.cg.show.pay.PayPlan" %>
<!DOCTYPE html>
<html>
<head id="Head1" runat="server"><meta charset="utf-8" /><title></title><link rel="stylesheet" href="/css/site.css" /></head>
<body>
<form id="fom" runat="server">
    <asp:HyperLink ID="HyperLink1" runat="server" />
    <asp:HyperLink ID="HyperLink2" runat="server" />
    <asp:HyperLink ID="HyperLink3" runat="server" />
    <asp:HyperLink ID="HyperLink4" runat="server" />
    <div id="divSearch1" runat="server"></div>
    <asp:TextBox ID="tbSearch1" runat="server" />
    <asp:Button ID="BtSearch1" runat="server" Text="BtSearch1" OnClick="BtSearch1Click" />
    <asp:GridView ID="Gv" runat="server" OnSelectedIndexChanging="GvSelectedIndexChanging" OnRowCreated="GvRowCreated" />
    <asp:Button ID="BtExcel1" runat="server" Text="BtExcel1" OnClick="BtExcel1Click" />
    <div id="thisBG" runat="server"></div>
    <div id="showMask" runat="server"></div>
    <asp:Button ID="BtC" runat="server" Text="BtC" OnClick="BtCClick" />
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
    <asp:GridView ID="GridView1" runat="server" OnRowCreated="GridView1RowCreated" OnRowDeleting="GridView1RowDeleting" />
    <asp:Panel ID="Panel1" runat="server" />
    <asp:TextBox ID="tbPayDate" runat="server" />
    <asp:RegularExpressionValidator ID="RegularExpressionValidator35" runat="server" ControlToValidate="tbPayDate" ValidationExpression=".*" Display="Dynamic" ErrorMessage="*" />
    <asp:TextBox ID="tbPrice" runat="server" />
    <asp:TextBox ID="TextBox1" runat="server" />
    <asp:Button ID="btAddPay" runat="server" Text="btAddPay" OnClick="BtAddPayClick" />
    <asp:Literal ID="Literal1" runat="server" />
</form>
</body>
</html>
