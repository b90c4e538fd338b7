<%@ Page Language="C#" AutoEventWireup="true" CodeBehind="SearchASum.aspx.cs" Inherits="Web.zb.show.search.SearchASum" %>
<!DOCTYPE html>
<html>
<head id="Head1" runat="server"><meta charset="utf-8" /><title>分类汇总</title><link rel="stylesheet" href="/css/site.css" />
</head>
<body>
<form id="fom" runat="server">
<h4>分类汇总</h4>
<div>
    年度 <asp:DropDownList ID="DdlYears" runat="server" AutoPostBack="true" OnSelectedIndexChanged="DdlYearsSelectedIndexChanged" />
    日期 <asp:TextBox ID="date1" runat="server" Width="90" />
    <asp:RequiredFieldValidator ID="RequiredFieldValidator1" runat="server" ControlToValidate="date1" ValidationGroup="q" Display="Dynamic" ErrorMessage="*" />
    <asp:RegularExpressionValidator ID="RegularExpressionValidator2" runat="server" ControlToValidate="date1" ValidationExpression="^\d{4}-\d{1,2}-\d{1,2}$" ValidationGroup="q" Display="Dynamic" ErrorMessage="日期格式 yyyy-MM-dd" />
    至 <asp:TextBox ID="date2" runat="server" Width="90" />
    <asp:RequiredFieldValidator ID="RequiredFieldValidator2" runat="server" ControlToValidate="date2" ValidationGroup="q" Display="Dynamic" ErrorMessage="*" />
    <asp:RegularExpressionValidator ID="RegularExpressionValidator5" runat="server" ControlToValidate="date2" ValidationExpression="^\d{4}-\d{1,2}-\d{1,2}$" ValidationGroup="q" Display="Dynamic" ErrorMessage="日期格式 yyyy-MM-dd" />
    支付方式 <asp:DropDownList ID="DdlDisburseType" runat="server" />
    经济分类 <asp:DropDownList ID="DdlEconomicCategory" runat="server" />
    功能分类 <asp:DropDownList ID="DdlFunctionalCategory" runat="server" />
    资金性质 <asp:DropDownList ID="DdlFundCategory" runat="server" />
    <asp:Button ID="btQuery2" runat="server" Text="汇总" OnClick="DdlAgencySelectedIndexChanged" ValidationGroup="q" />
</div>
<asp:GridView ID="GridView1" runat="server" AutoGenerateColumns="true" OnRowDataBound="GridView1RowDataBound" OnRowCreated="GridView1RowCreated" />
<asp:Button ID="BtExcel" runat="server" Text="导出Excel" OnClick="BtExcelClick" CausesValidation="false" />
</form>
</body>
</html>
