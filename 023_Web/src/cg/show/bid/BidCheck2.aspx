<%@ Page Language="C#" AutoEventWireup="true" CodeBehind="BidCheck2.aspx.cs" Inherits="Web.cg.show.bid.BidCheck2" %>
<!DOCTYPE html>
<html>
<head id="Head1" runat="server"><meta charset="utf-8" /><title></title><link rel="stylesheet" href="/css/site.css" /></head>
<body>
<form id="fom" runat="server">
    <asp:HyperLink ID="HyperLink1" runat="server" />
    <asp:Panel ID="pnApp" runat="server" />
    <asp:GridView ID="GridView1" runat="server" OnSelectedIndexChanging="GridView1SelectedIndexChanging" OnRowDataBound="GridView1RowDataBound" OnRowCreated="GridView1RowCreated" />
    <table id="tb_checdedmore" runat="server"><tr><td></td></tr></table>
    <asp:RadioButtonList ID="rblAudited_more" runat="server" />
    <asp:Button ID="btCheck" runat="server" Text="btCheck" />
    <asp:Panel ID="plSqgl" runat="server" />
    <asp:DropDownList ID="ddlSqgl" runat="server" />
    <asp:Button ID="btSqgl" runat="server" Text="btSqgl" OnClick="BtSqglClick" />
    <asp:Panel ID="pnApplist" runat="server" />
    <asp:Label ID="lbBiaoti" runat="server" />
    <asp:Label ID="lbIouid" runat="server" />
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
