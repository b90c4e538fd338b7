<%@ Page Language="C#" AutoEventWireup="true" CodeBehind="SearchA.aspx.cs" Inherits="Web.zb.show.search.SearchA" %>
<!DOCTYPE html>
<html>
<head id="Head1" runat="server"><meta charset="utf-8" /><title></title><link rel="stylesheet" href="/css/site.css" /></head>
<body>
<form id="fom" runat="server">
    <asp:Label ID="LbRowSum" runat="server" />
    <asp:DropDownList ID="DdlNum" runat="server" />
    <asp:DropDownList ID="DdlYears" runat="server" OnSelectedIndexChanged="DdlYearsSelectedIndexChanged" AutoPostBack="true" />
    <asp:DropDownList ID="DdlAgency" runat="server" OnSelectedIndexChanged="DdlAgencySelectedIndexChanged" AutoPostBack="true" />
    <asp:TextBox ID="date1" runat="server" />
    <asp:TextBox ID="date2" runat="server" />
    <asp:CheckBox ID="CheckBox3" runat="server" />
    <asp:RequiredFieldValidator ID="RequiredFieldValidator1" runat="server" ControlToValidate="date2" Display="Dynamic" ErrorMessage="*" />
    <asp:RequiredFieldValidator ID="RequiredFieldValidator2" runat="server" ControlToValidate="date2" Display="Dynamic" ErrorMessage="*" />
    <asp:RegularExpressionValidator ID="RegularExpressionValidator2" runat="server" ControlToValidate="date2" ValidationExpression=".*" Display="Dynamic" ErrorMessage="*" />
    <asp:RegularExpressionValidator ID="RegularExpressionValidator5" runat="server" ControlToValidate="date2" ValidationExpression=".*" Display="Dynamic" ErrorMessage="*" />
    <asp:DropDownList ID="DdlFunctionalCategory" runat="server" />
    <asp:DropDownList ID="DdlEconomicCategory" runat="server" />
    <asp:DropDownList ID="DdlDisburseType" runat="server" />
    <asp:DropDownList ID="DdlFundCategory" runat="server" />
    <asp:DropDownList ID="DdlQuotaTitle" runat="server" OnSelectedIndexChanged="DdlQuotaTitleSelectedIndexChanged" AutoPostBack="true" />
    <asp:Button ID="btQuery2" runat="server" Text="btQuery2" />
    <div id="allowpage" runat="server"></div>
    <div id="divSearch" runat="server"></div>
    <asp:TextBox ID="tbSearch" runat="server" />
    <asp:Button ID="btSearch" runat="server" Text="btSearch" OnClick="BtSearchClick" />
    <asp:GridView ID="GridView1" runat="server" OnRowDataBound="GridView1RowDataBound" OnRowCreated="GridView1RowCreated" OnSelectedIndexChanging="GridView1_SelectedIndexChanging" />
    <div id="allowpage1" runat="server"></div>
    <asp:Button ID="BtPrint" runat="server" Text="BtPrint" OnClick="BtPrintClick" />
    <div id="SpHeight" runat="server"></div>
    <asp:TextBox ID="TbHeight" runat="server" />
    <asp:RegularExpressionValidator ID="RegularExpressionValidator1" runat="server" ControlToValidate="TbHeight" ValidationExpression=".*" Display="Dynamic" ErrorMessage="*" />
    <asp:RequiredFieldValidator ID="RequiredFieldValidator10" runat="server" ControlToValidate="TbHeight" Display="Dynamic" ErrorMessage="*" />
    <asp:Button ID="BtExcel" runat="server" Text="BtExcel" OnClick="BtExcelClick" />
</form>
</body>
</html>
