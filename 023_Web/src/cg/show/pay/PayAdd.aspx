<%@ Page Language="C#" AutoEventWireup="true" CodeBehind="PayAdd.aspx.cs" Inherits="Web.cg.show.pay.PayAdd" %>
<!DOCTYPE html>
<html>
<head id="Head1" runat="server"><meta charset="utf-8" /><title></title><link rel="stylesheet" href="/css/site.css" /></head>
<body>
<form id="fom" runat="server">
    <asp:HyperLink ID="HyperLink1" runat="server" />
    <asp:HyperLink ID="HyperLink2" runat="server" />
    <asp:HyperLink ID="HyperLink3" runat="server" />
    <asp:DropDownList ID="ddlFunds" runat="server" />
    <asp:DropDownList ID="ddlDate" runat="server" />
    <asp:TextBox ID="tbApp" runat="server" />
    <asp:TextBox ID="tbCompany" runat="server" />
    <asp:Button ID="btCha" runat="server" Text="btCha" OnClick="BtChaClick" />
    <div id="divSearch1" runat="server"></div>
    <asp:TextBox ID="tbSearch1" runat="server" />
    <asp:Button ID="BtSearch1" runat="server" Text="BtSearch1" OnClick="BtSearch1Click" />
    <asp:GridView ID="gvPayList" runat="server" OnRowCreated="GvPayListRowCreated" />
    <asp:Button ID="BtExcel1" runat="server" Text="BtExcel1" OnClick="BtExcel1Click" />
    <div id="divSearch" runat="server"></div>
    <asp:TextBox ID="tbSearch" runat="server" />
    <asp:Button ID="btSearch" runat="server" Text="btSearch" OnClick="BtSearchClick" />
    <asp:GridView ID="gv1" runat="server" OnSelectedIndexChanging="Gv1SelectedIndexChanging" />
    <asp:Button ID="BtExcel" runat="server" Text="BtExcel" OnClick="BtExcelClick" />
    <div id="thisBG" runat="server"></div>
    <div id="showMask" runat="server"></div>
    <asp:Label ID="lbIouid" runat="server" />
    <asp:Label ID="lbTitle" runat="server" />
    <asp:GridView ID="GridView1" runat="server" OnRowDeleting="GridView1RowDeleting" OnRowCreated="GridView1RowCreated" />
    <asp:Button ID="btPayPrint" runat="server" Text="btPayPrint" OnClick="BtPayPrintClick" />
    <div id="divPlan" runat="server"></div>
    <asp:GridView ID="gvPayPlan" runat="server" />
    <asp:Panel ID="pnAddPay" runat="server" />
    <asp:Label ID="LbPrictType" runat="server" />
    <asp:Label ID="LbPrice" runat="server" />
    <asp:Label ID="LbPayed" runat="server" />
    <asp:Label ID="lbOtherPrice" runat="server" />
    <asp:Label ID="lbPayorder" runat="server" />
    <asp:TextBox ID="tbplanPlanpay" runat="server" />
    <asp:Button ID="BtSub" runat="server" Text="BtSub" OnClick="BtSubClick" />
    <asp:RequiredFieldValidator ID="RequiredFieldValidator12" runat="server" ControlToValidate="tbplanPlanpay" Display="Dynamic" ErrorMessage="*" />
    <asp:Label ID="amountBig" runat="server" />
    <asp:TextBox ID="tbplanMoney" runat="server" />
    <asp:RequiredFieldValidator ID="RequiredFieldValidator10" runat="server" ControlToValidate="tbplanMoney" Display="Dynamic" ErrorMessage="*" />
    <asp:Label ID="lbPayNote" runat="server" />
    <asp:TextBox ID="tbPayNote" runat="server" />
    <asp:Button ID="btAddNotice" runat="server" Text="btAddNotice" OnClick="BtAddNoticeClick" />
    <asp:Button ID="BtC" runat="server" Text="BtC" OnClick="BtCClick" />
    <asp:Literal ID="Literal1" runat="server" />
</form>
</body>
</html>
