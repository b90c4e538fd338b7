<%@ Page Language="C#" AutoEventWireup="true" CodeBehind="SupplementPayB.aspx.cs" Inherits="Web.cg.show.supplement.cw.SupplementPayB" %>
<!DOCTYPE html>
<html>
<head id="Head1" runat="server"><meta charset="utf-8" /><title></title><link rel="stylesheet" href="/css/site.css" /></head>
<body>
<form id="fom" runat="server">
    <asp:Panel ID="plZong" runat="server" />
    <asp:Label ID="lbAppiouid" runat="server" />
    <asp:Label ID="lbTitle" runat="server" />
    <asp:Label ID="LbPriceA" runat="server" />
    <asp:GridView ID="GridView1" runat="server" OnRowDeleting="GridView1RowDeleting" OnRowCreated="GridView1RowCreated" />
    <asp:Label ID="lbPayorder" runat="server" />
    <table id="table_AddPay" runat="server"><tr><td></td></tr></table>
    <asp:TextBox ID="tbplanPlanpay" runat="server" />
    <asp:RequiredFieldValidator ID="RequiredFieldValidator12" runat="server" ControlToValidate="tbplanPlanpay" Display="Dynamic" ErrorMessage="*" />
    <asp:TextBox ID="tbplanMoney" runat="server" />
    <asp:RequiredFieldValidator ID="RequiredFieldValidator10" runat="server" ControlToValidate="tbplanMoney" Display="Dynamic" ErrorMessage="*" />
    <asp:TextBox ID="tbDocId" runat="server" />
    <asp:RequiredFieldValidator ID="RequiredFieldValidator13" runat="server" ControlToValidate="tbDocId" Display="Dynamic" ErrorMessage="*" />
    <asp:TextBox ID="tbPayNote" runat="server" />
    <asp:Button ID="btAddPay" runat="server" Text="btAddPay" OnClick="BtAddPayClick" />
    <asp:Button ID="btAddNotice0" runat="server" Text="btAddNotice0" OnClick="BtAddNotice0Click" />
</form>
</body>
</html>
