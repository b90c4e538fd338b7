<%@ Page Language="C#" AutoEventWireup="true" CodeBehind="ApplicationSearchA.aspx.cs" Inherits="Web.cg.show.application.ApplicationSearchA" %>
<!DOCTYPE html>
<html>
<head id="Head1" runat="server"><meta charset="utf-8" /><title></title><link rel="stylesheet" href="/css/site.css" /></head>
<body>
<form id="fom" runat="server">
    <div id="divsearchone" runat="server"></div>
    <asp:TextBox ID="tbName" runat="server" />
    <asp:Button ID="btnQuery" runat="server" Text="btnQuery" OnClick="BtnQueryClick" />
    <asp:LinkButton ID="lbtSearchmore" runat="server" Text="lbtSearchmore" />
    <div id="divsearchmore" runat="server"></div>
    <asp:DropDownList ID="ddlYears" runat="server" OnSelectedIndexChanged="DdlYearsSelectedIndexChanged" AutoPostBack="true" />
    <asp:DropDownList ID="ddlMonth" runat="server" />
    <asp:DropDownList ID="ddlBid" runat="server" />
    <asp:DropDownList ID="ddlContract" runat="server" />
    <asp:DropDownList ID="ddlMintenance" runat="server" />
    <asp:DropDownList ID="ddlPay" runat="server" />
    <asp:DropDownList ID="DdlDepartment" runat="server" OnSelectedIndexChanged="DdlDepartment_SelectedIndexChanged" AutoPostBack="true" />
    <asp:DropDownList ID="ddlManager" runat="server" />
    <asp:TextBox ID="tbStaffid" runat="server" />
    <asp:Button ID="btQuery2" runat="server" Text="btQuery2" />
    <asp:LinkButton ID="lbtSearch" runat="server" Text="lbtSearch" OnClick="LbtSearchClick" />
    <div id="divSearch" runat="server"></div>
    <asp:TextBox ID="tbSearch" runat="server" />
    <asp:Button ID="btSearch" runat="server" Text="btSearch" OnClick="BtSearchClick" />
    <asp:GridView ID="GridView1" runat="server" OnSelectedIndexChanging="GridView1SelectedIndexChanging" OnRowDataBound="GridView1RowDataBound" OnRowCreated="GridView1RowCreated" />
    <asp:Button ID="BtExcel" runat="server" Text="BtExcel" OnClick="BtExcelClick" />
    <div id="thisBG" runat="server"></div>
    <div id="showMask" runat="server"></div>
    <asp:HyperLink ID="hlPrint" runat="server" />
    <asp:Label ID="lbTitle" runat="server" />
    <asp:Label ID="lbAppiouid" runat="server" />
    <asp:Button ID="btDel" runat="server" Text="btDel" OnClick="BtDelClick" />
    <asp:Label ID="lbBudget" runat="server" />
    <asp:Label ID="lbNumChinese" runat="server" />
    <asp:Label ID="lbStaffid" runat="server" />
    <asp:Label ID="lbStaff" runat="server" />
    <asp:Label ID="lbApplicationdate" runat="server" />
    <asp:Label ID="lbBid" runat="server" />
    <asp:Label ID="lbContract" runat="server" />
    <asp:Label ID="lbMaintenance" runat="server" />
    <asp:Label ID="lbState" runat="server" />
    <asp:Label ID="lbFujian" runat="server" />
    <asp:BulletedList ID="BulletedList1" runat="server" OnClick="BulletedList1Click" />
    <asp:Label ID="lbCheckTitle" runat="server" />
    <asp:Label ID="lbCheckerCount" runat="server" />
    <asp:DataList ID="dlCheck" runat="server" OnItemDataBound="DlCheckItemDataBound"><ItemTemplate><%# Container.DataItem %></ItemTemplate></asp:DataList>
    <asp:Panel ID="plAppList" runat="server" />
    <asp:GridView ID="gvAppList" runat="server" />
    <asp:Panel ID="plDirectprocurement" runat="server" />
    <asp:GridView ID="gvDirectprocurement" runat="server" />
    <asp:Panel ID="plPay" runat="server" />
    <asp:GridView ID="gvPay" runat="server" />
    <asp:HyperLink ID="hlbid" runat="server" />
    <asp:HyperLink ID="hlcontacts" runat="server" />
    <asp:HyperLink ID="hlpm" runat="server" />
    <asp:HyperLink ID="hlpmcheck" runat="server" />
    <asp:HyperLink ID="hlmaintenance" runat="server" />
    <asp:Button ID="BtC" runat="server" Text="BtC" OnClick="BtCClick" />
    <asp:Literal ID="Literal1" runat="server" />
</form>
</body>
</html>
