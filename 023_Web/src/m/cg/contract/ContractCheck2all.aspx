<%@ Page Language="C#" AutoEventWireup="true" CodeBehind="ContractCheck2all.aspx.cs" Inherits="Web.m.cg.contract.ContractCheck2all" %>
<!DOCTYPE html>
<html>
<head id="Head1" runat="server"><meta charset="utf-8" /><title></title><link rel="stylesheet" href="/css/site.css" /></head>
<body>
<form id="fom" runat="server">
    <asp:HyperLink ID="HyperLink3" runat="server" />
    <asp:HyperLink ID="HyperLink1" runat="server" />
    <asp:DataList ID="dlShow" runat="server" OnItemCommand="DlShowItemCommand"><ItemTemplate><%# Container.DataItem %></ItemTemplate></asp:DataList>
    <asp:Panel ID="plList" runat="server" />
    <asp:Label ID="lbBiaoti" runat="server" />
    <asp:Label ID="lbIouid" runat="server" />
    <asp:Label ID="lbCompany" runat="server" />
    <asp:Label ID="lbPrice" runat="server" />
    <asp:Label ID="lbDepartment" runat="server" />
    <asp:BulletedList ID="BulletedList1" runat="server" OnClick="BulletedList1Click" />
    <asp:Label ID="lbCheckTitle" runat="server" />
    <asp:Label ID="lbCheckerCount" runat="server" />
    <asp:DataList ID="dlCheck" runat="server" OnItemDataBound="DlCheckItemDataBound"><ItemTemplate><%# Container.DataItem %></ItemTemplate></asp:DataList>
    <table id="tableChecking" runat="server"><tr><td></td></tr></table>
    <asp:RadioButtonList ID="rblAudited" runat="server" />
    <asp:TextBox ID="tbChecknote" runat="server" />
    <asp:Button ID="btTijiao" runat="server" Text="btTijiao" OnClick="BtTijiaoClick" />
    <asp:Button ID="btBack" runat="server" Text="btBack" OnClick="BtBackClick" />
</form>
</body>
</html>
