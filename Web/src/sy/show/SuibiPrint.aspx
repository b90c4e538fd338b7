<%@ Page Language="C#" AutoEventWireup="true" CodeBehind="SuibiPrint.aspx.cs" Inherits="Web.sy.show.SuibiPrint" %>
<!DOCTYPE html>
<html>
<head id="Head1" runat="server"><meta charset="utf-8" /><title>打印</title>
<style>@media print { .noprint { display: none; } }</style></head>
<body>
<form id="form1" runat="server">
<div class="noprint"><a href="javascript:window.print();">打印</a></div>
<h3 style="text-align:center"><asp:Label ID="lbTitle" runat="server" /></h3>
<div><asp:Label ID="lbbianhao" runat="server" /> <asp:Label ID="lbDate" runat="server" /></div>
<asp:DataList ID="DataList1" runat="server">
    <ItemTemplate><div style="border-bottom:1px solid #999;padding:4px;"><b><%# Eval("sytitle") %></b> <%# Eval("teachername") %> <%# Eval("plandate") %><br /><%# HttpUtility.HtmlEncode(Eval("sycontents").ToString()) %></div></ItemTemplate>
</asp:DataList>
</form>
</body>
</html>
