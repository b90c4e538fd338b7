<%@ Page Language="C#" AutoEventWireup="true" CodeBehind="JHL_ReturnSearch.aspx.cs" Inherits="Web.sb.show.JHReturnSearch" %>
<!DOCTYPE html>
<html>
<head id="Head1" runat="server"><meta charset="utf-8" /><title>归还查询</title><link rel="stylesheet" href="/css/site.css" /></head>
<body>
<form id="fom" runat="server">
<h4>归还查询</h4>
<div>
    查询方式 <asp:DropDownList ID="ddl" runat="server" AutoPostBack="true" OnSelectedIndexChanged="DdlSelectedIndexChanged">
        <asp:ListItem Value="设备类别">设备类别</asp:ListItem>
        <asp:ListItem Value="设备">设备</asp:ListItem>
        <asp:ListItem Value="借用人">借用人</asp:ListItem>
        <asp:ListItem Value="归还凭证">归还凭证</asp:ListItem>
    </asp:DropDownList>
    <asp:DropDownList ID="ddlCategories" runat="server" />
    <asp:TextBox ID="tb" runat="server" Visible="false" />
    <span id="spanDate" runat="server">归还时间 <asp:TextBox ID="tbGettime_Star" runat="server" Width="90" /> 至 <asp:TextBox ID="tbGettime_End" runat="server" Width="90" /></span>
    <asp:Button ID="btCha" runat="server" Text="查询" OnClick="BtChaClick" />
    <asp:Label ID="lbMessage" runat="server" />
</div>
<div id="divSearch" runat="server" visible="false">在结果中搜索 <asp:TextBox ID="tbSearch" runat="server" /> <asp:Button ID="btSearch" runat="server" Text="搜索" OnClick="BtSearchClick" /></div>
<asp:GridView ID="GridView1" runat="server" AutoGenerateColumns="true" OnRowCreated="GridView1RowCreated" />
<asp:Button ID="btPrintView" runat="server" Text="打印预览" OnClick="BtPrintViewClick" Visible="false" />
<asp:Button ID="btExcel" runat="server" Text="导出Excel" OnClick="BtExcelClick" Visible="false" />
</form>
</body>
</html>
