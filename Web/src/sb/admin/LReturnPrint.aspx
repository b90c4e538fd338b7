<%@ Page Language="C#" AutoEventWireup="true" CodeBehind="LReturn.aspx.cs" Inherits="Web.sb.admin.LReturnPrint" %>
<!DOCTYPE html>
<html>
<head id="Head1" runat="server"><meta charset="utf-8" /><title>设备归还凭证</title><link rel="stylesheet" href="/css/site.css" /></head>
<body>
<form id="form1" runat="server">
<h3 style="text-align:center"><asp:Label ID="lbTitle" runat="server" /></h3>
<div><asp:Label ID="lbLender" runat="server" /> &nbsp; <asp:Label ID="lbReceiptid" runat="server" /></div>
    <asp:DataList ID="DataList1" runat="server">
        <HeaderTemplate>设备编号 | 设备名称 | 类别 | 型号 | 单位 | 借用数量 | 本次归还 | 未还数量 | 归还说明 | 借用时间 | 归还时间 | 接收人</HeaderTemplate>
        <ItemTemplate><%# Eval("devicenumber") %> | <%# Eval("devicename") %> | <%# Eval("categories") %> | <%# Eval("type") %> | <%# Eval("unit") %> |
            <%# Eval("lendnumber") %> | <%# Eval("returnnumber") %> | <%# Eval("notreturnnumber") %> | <%# Eval("returnnote") %> | <%# Eval("lenddate") %> | <%# Eval("returndate") %> | <%# Eval("manager") %></ItemTemplate>
    </asp:DataList>
<div style="margin-top:30px"><asp:Label ID="lbLerderWord" runat="server" /></div>
<input type="button" value="打印" onclick="window.print();" />
</form>
</body>
</html>
