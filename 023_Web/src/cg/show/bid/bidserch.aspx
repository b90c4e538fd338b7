<%@ Page Language="C#" AutoEventWireup="true" CodeBehind="bidserch.aspx.cs" Inherits="Web.cg.show.bid.BidSerch" %>
<!DOCTYPE html>
<html>
<head id="Head1" runat="server"><meta charset="utf-8" /><title></title><link rel="stylesheet" href="/css/site.css" /></head>
<body>
<form id="fom" runat="server">
    <asp:DropDownList ID="ddlYears" runat="server" />
    <asp:DropDownList ID="DdlDepartment" runat="server" OnSelectedIndexChanged="DdlDepartment_SelectedIndexChanged" AutoPostBack="true" />
    <asp:DropDownList ID="ddlManager" runat="server" />
    <div id="divSearch" runat="server"></div>
    <asp:TextBox ID="tbSearch" runat="server" />
    <asp:Button ID="btSearch" runat="server" Text="btSearch" OnClick="BtSearchClick" />
    <asp:GridView ID="GridView1" runat="server" OnRowDataBound="GridView1RowDataBound" OnRowCreated="GridView1RowCreated" OnSelectedIndexChanging="GridView1_SelectedIndexChanging" />
    <asp:Button ID="BtExcel" runat="server" Text="BtExcel" OnClick="BtExcelClick" />
    <div id="thisBG" runat="server"></div>
    <div id="showMask" runat="server"></div>
    <table id="table_NoticeView" runat="server"><tr><td></td></tr></table>
    <asp:Label ID="lbTitle1" runat="server" />
    <asp:Label ID="lbBidid" runat="server" />
    <asp:Label ID="lbTitle" runat="server" />
    <asp:BulletedList ID="blFangan" runat="server" />
    <asp:Label ID="lbBidagent" runat="server" />
    <asp:Label ID="lbContacts" runat="server" />
    <asp:Label ID="lbBidagenttel" runat="server" />
    <asp:Label ID="lbBidagentemail" runat="server" />
    <asp:Label ID="lbBidnoticeid" runat="server" />
    <asp:BulletedList ID="blFujian" runat="server" OnClick="BlFujianClick" />
    <asp:HyperLink ID="hlBidWeb" runat="server" />
    <asp:Label ID="lbBiddatestar" runat="server" />
    <asp:Label ID="lbBidopendate" runat="server" />
    <asp:Label ID="lbWinbider" runat="server" />
    <asp:Label ID="lbWinbidprice" runat="server" />
    <asp:Label ID="lbNumChinese" runat="server" />
    <asp:BulletedList ID="blWinbidnotice" runat="server" />
    <asp:Label ID="lbState" runat="server" />
    <asp:Label ID="lbManager" runat="server" />
    <asp:Label ID="lbManagername" runat="server" />
    <asp:Label ID="lbManagertime" runat="server" />
    <asp:Label ID="lbCheckTitle" runat="server" />
    <asp:Label ID="lbCheckerCount" runat="server" />
    <asp:DataList ID="dlCheck" runat="server" OnItemDataBound="DlCheckItemDataBound"><ItemTemplate><%# Container.DataItem %></ItemTemplate></asp:DataList>
    <asp:Button ID="BtC" runat="server" Text="BtC" OnClick="BtCClick" />
    <asp:Literal ID="Literal1" runat="server" />
</form>
</body>
</html>
