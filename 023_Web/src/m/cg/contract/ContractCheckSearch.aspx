<%@ Page Language="C#" AutoEventWireup="true" CodeBehind="ContractCheckSearch.aspx.cs" Inherits="Web.m.cg.contract.ContractCheckSearch" %>
<!DOCTYPE html>
<html>
<head id="Head1" runat="server"><meta charset="utf-8" /><title></title><link rel="stylesheet" href="/css/site.css" /></head>
<body>
<form id="fom" runat="server">
    <asp:HyperLink ID="HyperLink3" runat="server" />
    <asp:DataList ID="dlShow" runat="server" OnItemCommand="DlShowItemCommand"><ItemTemplate><%# Container.DataItem %></ItemTemplate></asp:DataList>
    <asp:Panel ID="plList" runat="server" />
    <asp:Label ID="lbid" runat="server" />
    <asp:Label ID="lbTitle" runat="server" />
    <asp:Label ID="lbOtherid" runat="server" />
    <asp:Label ID="lbCompany" runat="server" />
    <asp:Label ID="lbConsigner" runat="server" />
    <asp:Label ID="lbAddress" runat="server" />
    <asp:Label ID="lbTel" runat="server" />
    <asp:Label ID="lbEmail" runat="server" />
    <asp:Label ID="lbDepositbank" runat="server" />
    <asp:Label ID="lbBankaccount" runat="server" />
    <asp:Label ID="lbBusinesslicense" runat="server" />
    <asp:BulletedList ID="blFujian" runat="server" OnClick="BlFujianClick" />
    <asp:Label ID="lbPrice" runat="server" />
    <asp:Label ID="lbSignname" runat="server" />
    <asp:Label ID="lbSigndate" runat="server" />
    <asp:Label ID="lbEnddate" runat="server" />
    <asp:Label ID="lbState" runat="server" />
    <asp:Label ID="lbManager" runat="server" />
    <asp:Label ID="lbManagername" runat="server" />
    <asp:Label ID="lbManagertime" runat="server" />
    <asp:Label ID="lbCheckTitle" runat="server" />
    <asp:Label ID="lbCheckerCount" runat="server" />
    <asp:DataList ID="dlCheck" runat="server" OnItemDataBound="DlCheckItemDataBound"><ItemTemplate><%# Container.DataItem %></ItemTemplate></asp:DataList>
    <asp:Button ID="btBack" runat="server" Text="btBack" OnClick="BtBackClick" />
</form>
</body>
</html>
