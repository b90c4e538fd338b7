<%@ Page Language="C#" AutoEventWireup="true" CodeBehind="SupplementView.aspx.cs" Inherits="Web.cg.show.supplement.cg.SupplementView" %>
<!DOCTYPE html>
<html>
<head id="Head1" runat="server"><meta charset="utf-8" /><title></title><link rel="stylesheet" href="/css/site.css" /></head>
<body>
<form id="fom" runat="server">
    <table id="tbList" runat="server"><tr><td></td></tr></table>
    <asp:HyperLink ID="hlPrint" runat="server" />
    <asp:Label ID="lbTitle" runat="server" />
    <asp:Label ID="lbAppiouid" runat="server" />
    <asp:Label ID="lbBudget" runat="server" />
    <asp:Label ID="lbStaffid" runat="server" />
    <asp:Label ID="lbStaff" runat="server" />
    <asp:Label ID="lbApplicationdate" runat="server" />
    <asp:Label ID="lbBid" runat="server" />
    <asp:Label ID="lbContract" runat="server" />
    <asp:Label ID="lbMaintenance" runat="server" />
    <asp:Label ID="lbFunds" runat="server" />
    <asp:Label ID="lbState" runat="server" />
    <asp:Label ID="lbFujian" runat="server" />
    <asp:BulletedList ID="blApp" runat="server" />
    <asp:Panel ID="plAppList" runat="server" />
    <asp:GridView ID="gvAppList" runat="server" OnRowCreated="GvAppListRowCreated" />
    <asp:Button ID="btEditBid" runat="server" Text="btEditBid" />
    <asp:Label ID="BidTiTle" runat="server" />
    <asp:Label ID="lbBidagent" runat="server" />
    <asp:Label ID="lbContacts" runat="server" />
    <asp:Label ID="lbBidagenttel" runat="server" />
    <asp:Label ID="lbBidagentemail" runat="server" />
    <asp:Label ID="lbBidnoticeid" runat="server" />
    <asp:BulletedList ID="blBid" runat="server" />
    <asp:HyperLink ID="hlBidWeb" runat="server" />
    <asp:Label ID="lbBiddatestar" runat="server" />
    <asp:Label ID="lbBidopendate" runat="server" />
    <asp:Label ID="lbWinbider" runat="server" />
    <asp:Label ID="lbWinbidprice" runat="server" />
    <asp:BulletedList ID="blWin" runat="server" />
    <asp:Button ID="btEditContact" runat="server" Text="btEditContact" />
    <asp:Label ID="lbContractTitle" runat="server" />
    <asp:Label ID="lbOtherid" runat="server" />
    <asp:Label ID="lbCompany" runat="server" />
    <asp:Label ID="lbBusinesslicense" runat="server" />
    <asp:Label ID="lbConsigner" runat="server" />
    <asp:Label ID="lbLiaison" runat="server" />
    <asp:Label ID="lbTel" runat="server" />
    <asp:Label ID="lbEmail" runat="server" />
    <asp:Label ID="lbAddress" runat="server" />
    <asp:Label ID="lbDepositbank" runat="server" />
    <asp:Label ID="lbBankaccount" runat="server" />
    <asp:BulletedList ID="blCon" runat="server" />
    <asp:Label ID="lbPrice" runat="server" />
    <asp:Label ID="LbFixedPrice" runat="server" />
    <asp:GridView ID="GridView2" runat="server" />
    <asp:Label ID="lbSignname" runat="server" />
    <asp:Label ID="lbCheckState" runat="server" />
    <asp:Label ID="LbAudit" runat="server" />
    <asp:Label ID="lbSigndate" runat="server" />
    <asp:Label ID="lbEnddate" runat="server" />
    <div id="divPmCheck" runat="server"></div>
    <asp:Button ID="btEditPmCheck" runat="server" Text="btEditPmCheck" />
    <asp:Label ID="lbFinalPrice" runat="server" />
    <asp:Label ID="lbCheckDate" runat="server" />
    <asp:Label ID="lbCheck" runat="server" />
    <asp:LinkButton ID="lbtCheck" runat="server" Text="lbtCheck" OnClick="LbtCheckClick" />
    <asp:LinkButton ID="lbtProjectChange" runat="server" Text="lbtProjectChange" />
    <asp:Label ID="LbAuditPrice" runat="server" />
    <asp:Label ID="LbAuditDate" runat="server" />
    <asp:LinkButton ID="LbtAudit" runat="server" Text="LbtAudit" OnClick="LbtAuditClick" />
    <asp:DataList ID="dtlCheckList" runat="server"><ItemTemplate><%# Container.DataItem %></ItemTemplate></asp:DataList>
    <asp:Button ID="btSub" runat="server" Text="btSub" OnClick="BtSubClick" />
    <asp:Button ID="btBack" runat="server" Text="btBack" OnClick="BtBackClick" />
</form>
</body>
</html>
