<%@ Page Language="C#" AutoEventWireup="true" CodeBehind="ContractView.aspx.cs" Inherits="Web.cg.show.contract.ContractView" %>
<!DOCTYPE html>
<html>
<head id="Head1" runat="server"><meta charset="utf-8" /><title></title><link rel="stylesheet" href="/css/site.css" /></head>
<body>
<form id="fom" runat="server">
    <asp:Label ID="lbTitle1" runat="server" />
    <asp:Label ID="lbid" runat="server" />
    <asp:Label ID="lbTitle" runat="server" />
    <asp:BulletedList ID="blPlan" runat="server" />
    <asp:Label ID="lbCompany" runat="server" />
    <asp:Label ID="lbBusinesslicense" runat="server" />
    <asp:Label ID="lbConsigner" runat="server" />
    <asp:Label ID="lbLiaison" runat="server" />
    <asp:Label ID="lbTel" runat="server" />
    <asp:Label ID="lbEmail" runat="server" />
    <asp:Label ID="lbAddress" runat="server" />
    <asp:Label ID="lbDepositbank" runat="server" />
    <asp:Label ID="lbBankaccount" runat="server" />
    <asp:BulletedList ID="blFujian" runat="server" OnClick="BlFujianClick" />
    <asp:Label ID="lbPrice" runat="server" />
    <asp:Label ID="lbNumChinese" runat="server" />
    <asp:Label ID="lbSignname" runat="server" />
    <asp:Label ID="lbCheckState" runat="server" />
    <asp:Label ID="LbAudit" runat="server" />
    <asp:Label ID="lbSigndate" runat="server" />
    <asp:Label ID="lbEnddate" runat="server" />
    <asp:Label ID="lbOtherid" runat="server" />
    <asp:Label ID="lbState" runat="server" />
    <asp:Label ID="lbManager" runat="server" />
    <asp:Label ID="lbManagername" runat="server" />
    <asp:Label ID="lbManagertime" runat="server" />
    <asp:Label ID="lbCheckTitle" runat="server" />
    <asp:Label ID="lbCheckerCount" runat="server" />
    <asp:DataList ID="dlCheck" runat="server" OnItemDataBound="DlCheckItemDataBound"><ItemTemplate><%# Container.DataItem %></ItemTemplate></asp:DataList>
</form>
</body>
</html>
