<%@ Page Language="C#" AutoEventWireup="true" CodeBehind="LGetPrint.aspx.cs" Inherits="Web.sb.admin.LGetPrint" %>
<!DOCTYPE html>
<html>
<head id="Head1" runat="server"><meta charset="utf-8" /><title>设备领出凭证</title><link rel="stylesheet" href="/css/site.css" /></head>
<body>
<form id="form1" runat="server">
<h3 style="text-align:center"><asp:Label ID="lbTitle" runat="server" /></h3>
<div><asp:Label ID="lbGeter" runat="server" /> &nbsp; <asp:Label ID="lbIouid" runat="server" /></div>
<asp:DataList ID="DataList1" runat="server">
    <HeaderTemplate>物品编号 | 物品名称 | 型号 | 配置 | 数量 | 单位 | 领用说明 | 领用时间 | 办理人</HeaderTemplate>
    <ItemTemplate><%# Eval("devicenumber") %> | <%# Eval("devicename") %> | <%# Eval("type") %> | <%# Eval("configuration") %> |
        <%# Eval("getnumber") %> | <%# Eval("unit") %> | <%# Eval("getnote") %> | <%# Eval("getdate") %> | <%# Eval("manager") %></ItemTemplate>
</asp:DataList>
<div style="margin-top:30px"><asp:Label ID="lbLerderWord" runat="server" /></div>
<input type="button" value="打印" onclick="window.print();" />
</form>
</body>
</html>
