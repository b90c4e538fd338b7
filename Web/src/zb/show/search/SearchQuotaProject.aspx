<%@ Page Language="C#" AutoEventWireup="true" CodeBehind="SearchQuotaProject.aspx.cs" Inherits="Web.zb.show.search.SearchQuotaProject" %>
<!DOCTYPE html>
<html>
<head id="Head1" runat="server"><meta charset="utf-8" /><title>指标文件查询</title><link rel="stylesheet" href="/css/site.css" />
</head>
<body>
<form id="fom" runat="server">
<h4>指标文件查询</h4>
<div>年度 <asp:DropDownList ID="ddlYears" runat="server" AutoPostBack="true" OnSelectedIndexChanged="DdlYearsSelectedIndexChanged" />
    <asp:Button ID="BtExcel" runat="server" Text="导出Excel" OnClick="BtExcelClick" CausesValidation="false" /></div>
<div id="divSearch" runat="server" visible="false">在结果中查找 <asp:TextBox ID="tbSearch" runat="server" /> <asp:Button ID="btSearch" runat="server" Text="查找" OnClick="BtSearchClick" CausesValidation="false" /></div>
<asp:GridView ID="GridView1" runat="server" AutoGenerateColumns="false" ShowFooter="true" OnRowDataBound="GridView1RowDataBound" OnRowCreated="GridView1RowCreated" OnSelectedIndexChanging="GridView1SelectedIndexChanging">
    <Columns>
        <asp:BoundField DataField="编号" HeaderText="编号" />
        <asp:BoundField DataField="项目名称" HeaderText="项目名称" />
        <asp:BoundField DataField="金额" HeaderText="金额" />
        <asp:BoundField DataField="备注" HeaderText="备注" />
        <asp:BoundField DataField="管理员" HeaderText="管理员" />
        <asp:BoundField DataField="时间" HeaderText="时间" />
        <asp:CommandField ShowSelectButton="true" SelectText="指标明细" />
    </Columns>
</asp:GridView>
</form>
</body>
</html>
