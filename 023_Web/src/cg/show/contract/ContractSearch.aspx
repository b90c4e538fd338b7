<%@ Page Language="C#" AutoEventWireup="true" CodeBehind="ContractSearch.aspx.cs" Inherits="Web.cg.show.contract.ContractSearch" %>
<!DOCTYPE html>
<html>
<head id="Head1" runat="server"><meta charset="utf-8" /><title></title><link rel="stylesheet" href="/css/site.css" /></head>
<body>
<form id="fom" runat="server">
    <asp:DropDownList ID="ddlYears" runat="server" />
    <asp:DropDownList ID="DdlDepartment" runat="server" OnSelectedIndexChanged="DdlDepartment_SelectedIndexChanged" AutoPostBack="true" />
    <asp:DropDownList ID="ddlManager" runat="server" />
    <asp:TextBox ID="tbName" runat="server" />
    <asp:TextBox ID="tbCom" runat="server" />
    <asp:Button ID="btQuery2" runat="server" Text="btQuery2" />
    <asp:Panel ID="plZong" runat="server" />
    <div id="divSearch" runat="server"></div>
    <asp:TextBox ID="tbSearch" runat="server" />
    <asp:Button ID="btSearch" runat="server" Text="btSearch" OnClick="BtSearchClick" />
    <asp:GridView ID="GridView1" runat="server" OnRowDataBound="GridView1RowDataBound" OnRowCreated="GridView1RowCreated" OnSelectedIndexChanging="GridView1_SelectedIndexChanging" />
    <asp:Button ID="BtExcel" runat="server" Text="BtExcel" OnClick="BtExcelClick" />
    <table><tr><td id="allowpage" runat="server"></td></tr></table>
    <div id="thisBG" runat="server"></div>
    <div id="showMask" runat="server"></div>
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
    <asp:Label ID="LbFixedPrice" runat="server" />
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
    <asp:Button ID="BtC" runat="server" Text="BtC" OnClick="BtCClick" />
    <asp:Literal ID="Literal1" runat="server" />
</form>
</body>
</html>
