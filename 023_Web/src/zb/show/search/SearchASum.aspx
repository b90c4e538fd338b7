<%@ Page Language="C#" AutoEventWireup="true" CodeBehind="SearchASum.aspx.cs" Inherits="Web.zb.show.search.SearchASum" %>
<!DOCTYPE html>
<html>
<head id="Head1" runat="server"><meta charset="utf-8" /><title></title><link rel="stylesheet" href="/css/site.css" /></head>
<body>
<form id="fom" runat="server">
    <asp:DropDownList ID="DdlYears" runat="server" OnSelectedIndexChanged="DdlYearsSelectedIndexChanged" AutoPostBack="true" />
    <asp:TextBox ID="date1" runat="server" />
    <asp:TextBox ID="date2" runat="server" />
    <asp:DropDownList ID="DdlFunctionalCategory" runat="server" />
    <asp:DropDownList ID="DdlEconomicCategory" runat="server" />
    <asp:DropDownList ID="DdlDisburseType" runat="server" />
    <asp:DropDownList ID="DdlFundCategory" runat="server" />
    <asp:Button ID="btQuery2" runat="server" Text="btQuery2" />
    <asp:RequiredFieldValidator ID="RequiredFieldValidator1" runat="server" ControlToValidate="DdlFundCategory" Display="Dynamic" ErrorMessage="*" />
    <asp:RequiredFieldValidator ID="RequiredFieldValidator2" runat="server" ControlToValidate="DdlFundCategory" Display="Dynamic" ErrorMessage="*" />
    <asp:RegularExpressionValidator ID="RegularExpressionValidator2" runat="server" ControlToValidate="DdlFundCategory" ValidationExpression=".*" Display="Dynamic" ErrorMessage="*" />
    <asp:RegularExpressionValidator ID="RegularExpressionValidator5" runat="server" ControlToValidate="DdlFundCategory" ValidationExpression=".*" Display="Dynamic" ErrorMessage="*" />
    <asp:GridView ID="GridView1" runat="server" OnRowDataBound="GridView1RowDataBound" OnRowCreated="GridView1RowCreated" />
    <asp:Button ID="BtExcel" runat="server" Text="BtExcel" OnClick="BtExcelClick" />
</form>
</body>
</html>
