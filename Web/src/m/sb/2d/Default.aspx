<%@ Page Language="C#" AutoEventWireup="true" CodeBehind="../_2d/Default.aspx.cs" Inherits="Web.m.sb._2d.Default" %>
<!DOCTYPE html>
<html>
<head id="Head1" runat="server"><meta charset="utf-8" /><meta name="viewport" content="width=device-width, initial-scale=1" /><title>设备信息</title><link rel="stylesheet" href="/css/site.css" /></head>
<body>
<form id="fom" runat="server">
<asp:DataList ID="dlShow" runat="server">
    <ItemTemplate>
        <div>设备编号：<%# Eval("devicenumber") %></div>
        <div>设备名称：<%# Eval("devicename") %></div>
        <div>型号：<%# Eval("type") %></div>
        <div>配置：<%# Eval("configuration") %></div>
        <div>序列号：<%# Eval("sn") %></div>
        <div>保修期：<%# Eval("warrantydate") %></div>
        <div>状态：<%# Eval("state") %></div>
        <div>借用人：<%# Eval("lenderid") %> <%# Eval("lender") %></div>
        <div>借用时间：<%# Eval("lenddate") %></div>
        <div>应还日期：<%# Eval("plansreturndate") %></div>
    </ItemTemplate>
</asp:DataList>
</form>
</body>
</html>
