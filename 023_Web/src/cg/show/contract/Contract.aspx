<%@ Page Language="C#" AutoEventWireup="true" CodeBehind="Contract.aspx.cs" Inherits="Web.cg.show.contract.Contract" %>
<!DOCTYPE html>
<html>
<head id="Head1" runat="server"><meta charset="utf-8" /><title></title><link rel="stylesheet" href="/css/site.css" /></head>
<body>
<form id="fom" runat="server">
    <asp:Panel ID="plZong" runat="server" />
    <asp:Panel ID="plList" runat="server" />
    <asp:Panel ID="plBid" runat="server" />
    <asp:GridView ID="gvBid" runat="server" OnSelectedIndexChanging="GvBidSelectedIndexChanging" OnRowCreated="GvBidRowCreated" />
    <asp:Panel ID="plNoBid" runat="server" />
    <asp:GridView ID="gvBidNot" runat="server" OnSelectedIndexChanging="GvBidNotSelectedIndexChanging" />
    <asp:GridView ID="GridView1" runat="server" OnRowDataBound="GridView1RowDataBound" />
</form>
</body>
</html>
