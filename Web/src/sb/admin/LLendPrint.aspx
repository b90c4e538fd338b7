<%@ Page Language="C#" AutoEventWireup="true" CodeBehind="LLendPrint.aspx.cs" Inherits="Web.sb.admin.LLendPrint" %>
<!DOCTYPE html>
<html>
<head id="Head1" runat="server"><meta charset="utf-8" /><title>设备借出凭证</title><link rel="stylesheet" href="/css/site.css" />
<style>table.v td { border: 1px solid #000; padding: 2px 6px; } table.v { border-collapse: collapse; }</style>
</head>
<body>
<form id="form1" runat="server">
<h3 style="text-align:center"><asp:Label ID="lbTitle" runat="server" /></h3>
<div><asp:Label ID="lbLender" runat="server" /> &nbsp; <asp:Label ID="lbIouid" runat="server" /></div>
<asp:DataList ID="DataList1" runat="server" RepeatLayout="Table" CssClass="v">
    <HeaderTemplate>设备编号 | 设备名称 | 类别 | 型号 | 配置 | 数量 | 单位 | 借用时间 | 计划归还日期 | 办理人</HeaderTemplate>
    <ItemTemplate>
        <%# Eval("设备编号") %> | <%# Eval("设备名称") %> | <%# Eval("类别") %> | <%# Eval("型号") %> | <%# Eval("配置") %> |
        <%# Eval("借用数量") %> | <%# Eval("单位") %> | <%# Eval("借用时间") %> | <%# Eval("计划归还日期") %> | <%# Eval("办理人") %>
    </ItemTemplate>
</asp:DataList>
<div style="margin-top:30px"><asp:Label ID="lbLerderWord" runat="server" /></div>
<input type="button" value="打印" onclick="window.print();" />
</form>
</body>
</html>
