<%@ Page Language="C#" AutoEventWireup="true" CodeBehind="Pay.aspx.cs" Inherits="Web.cg.show.pay.Pay" %>
<!DOCTYPE html>
<html>
<head id="Head1" runat="server"><meta charset="utf-8" /><title></title><link rel="stylesheet" href="/css/site.css" /></head>
<body>
<form id="fom" runat="server">
    <div id="divTitle" runat="server"></div>
    <asp:DropDownList ID="ddlFunds" runat="server" />
    <asp:DropDownList ID="ddlDepartment" runat="server" />
    <asp:DropDownList ID="ddlDate" runat="server" />
    <asp:TextBox ID="tbApp" runat="server" />
    <asp:TextBox ID="tbCompany" runat="server" />
    <asp:Button ID="btCha" runat="server" Text="btCha" OnClick="BtChaClick" />
    <asp:Label ID="lbMessage" runat="server" />
    <asp:GridView ID="gvPayList" runat="server" OnSelectedIndexChanging="GvPayListSelectedIndexChanging" OnRowCreated="GvPayListRowCreated" />
    <div id="thisBG" runat="server"></div>
    <div id="showMask" runat="server"></div>
    <asp:Label ID="lbConId" runat="server" />
    <asp:Label ID="lbTiTle" runat="server" />
    <asp:Label ID="lbFundsview" runat="server" />
    <asp:Label ID="LbDep" runat="server" />
    <div id="DivM1" runat="server"></div>
    <asp:Label ID="LbM10" runat="server" />
    <div id="DivM2" runat="server"></div>
    <asp:Label ID="LbM21" runat="server" />
    <asp:Label ID="LbM22" runat="server" />
    <asp:Label ID="LbM23" runat="server" />
    <asp:Label ID="LbM24" runat="server" />
    <asp:Label ID="LbM25" runat="server" />
    <div id="divPlan" runat="server"></div>
    <asp:GridView ID="gvPayPlan" runat="server" />
    <asp:GridView ID="GridView1" runat="server" OnSelectedIndexChanging="GridView1SelectedIndexChanging" OnRowCreated="GridView1RowCreated" />
    <asp:Panel ID="plUp" runat="server" />
    <asp:Label ID="LbPrictType" runat="server" />
    <asp:Label ID="LbPrice" runat="server" />
    <asp:Label ID="LbPayed" runat="server" />
    <asp:Label ID="lbOtherPrice" runat="server" />
    <asp:Label ID="lbPayorderFinish" runat="server" />
    <asp:Label ID="lbFunds" runat="server" />
    <asp:Label ID="lbPayState" runat="server" />
    <asp:Button ID="btDel" runat="server" Text="btDel" OnClick="BtDelClick" />
    <asp:Label ID="lbId" runat="server" />
    <asp:Label ID="lbRowIndex" runat="server" />
    <asp:Label ID="lbplanPlanpayDate" runat="server" />
    <asp:Label ID="lbplanMoney" runat="server" />
    <asp:Button ID="btMoling" runat="server" Text="btMoling" OnClick="BtMolingClick" />
    <asp:Label ID="amountBig" runat="server" />
    <asp:TextBox ID="tbMoney" runat="server" />
    <asp:Label ID="LbQuota" runat="server" />
    <asp:RequiredFieldValidator ID="RequiredFieldValidator1" runat="server" ControlToValidate="tbMoney" Display="Dynamic" ErrorMessage="*" />
    <asp:TextBox ID="tbPayDate" runat="server" />
    <asp:RequiredFieldValidator ID="RequiredFieldValidator3" runat="server" ControlToValidate="tbPayDate" Display="Dynamic" ErrorMessage="*" />
    <asp:TextBox ID="tbDocId" runat="server" />
    <asp:LinkButton ID="LinkButton1" runat="server" Text="LinkButton1" OnClick="LinkButton1Click" />
    <asp:Button ID="BtDelFile" runat="server" Text="BtDelFile" OnClick="BtDelFileClick" />
    <asp:FileUpload ID="FileUpload1" runat="server" />
    <asp:Button ID="btUpload" runat="server" Text="btUpload" OnClick="BtUploadClick" />
    <asp:TextBox ID="tbPayNote" runat="server" />
    <asp:Button ID="btUp" runat="server" Text="btUp" OnClick="BtUpClick" />
    <asp:Label ID="lbEditId" runat="server" />
    <asp:Button ID="BtC" runat="server" Text="BtC" OnClick="BtCClick" />
    <asp:Literal ID="Literal1" runat="server" />
</form>
</body>
</html>
