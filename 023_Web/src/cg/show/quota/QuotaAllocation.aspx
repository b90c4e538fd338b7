<%@ Page Language="C#" AutoEventWireup="true" CodeBehind="QuotaAllocation.aspx.cs" Inherits="Web.cg.show.quota.QuotaAllocation" %>
<!DOCTYPE html>
<html>
<head id="Head1" runat="server"><meta charset="utf-8" /><title></title><link rel="stylesheet" href="/css/site.css" /></head>
<body>
<form id="fom" runat="server">
    <asp:Label ID="LbBalance" runat="server" />
    <div id="divTitle" runat="server"></div>
    <asp:DropDownList ID="DdlDepartment" runat="server" />
    <asp:DropDownList ID="ddlDate" runat="server" />
    <asp:TextBox ID="tbApp" runat="server" />
    <asp:TextBox ID="tbCompany" runat="server" />
    <asp:Button ID="btCha" runat="server" Text="btCha" OnClick="BtChaClick" />
    <asp:Label ID="lbMessage" runat="server" />
    <asp:GridView ID="gvPayList" runat="server" OnSelectedIndexChanging="GvPayListSelectedIndexChanging" OnRowCreated="GvPayListRowCreated" />
    <div id="thisBG" runat="server"></div>
    <div id="showMask" runat="server"></div>
    <asp:Label ID="lbDepartment" runat="server" />
    <asp:Label ID="lbConId" runat="server" />
    <asp:Label ID="lbTiTle" runat="server" />
    <asp:Label ID="LbId" runat="server" />
    <div id="divPlan" runat="server"></div>
    <asp:GridView ID="gvPayPlan" runat="server" OnRowCreated="GvPayPlanRowCreated" />
    <asp:GridView ID="GridView1" runat="server" />
    <asp:Label ID="LbPrictType" runat="server" />
    <asp:Label ID="LbPrice" runat="server" />
    <asp:Label ID="LbPayed" runat="server" />
    <asp:Label ID="lbOtherPrice" runat="server" />
    <asp:Label ID="LbMoney" runat="server" />
    <asp:Label ID="LbPayNote" runat="server" />
    <asp:TextBox ID="TbMoney" runat="server" />
    <asp:Label ID="amountBig" runat="server" />
    <asp:Button ID="btUp" runat="server" Text="btUp" OnClick="BtUpClick" />
    <asp:RequiredFieldValidator ID="RequiredFieldValidator4" runat="server" ControlToValidate="TbMoney" Display="Dynamic" ErrorMessage="*" />
    <asp:RegularExpressionValidator ID="RegularExpressionValidator20" runat="server" ControlToValidate="TbMoney" ValidationExpression=".*" Display="Dynamic" ErrorMessage="*" />
    <asp:Label ID="lbEditId" runat="server" />
    <asp:Literal ID="Literal1" runat="server" />
</form>
</body>
</html>
