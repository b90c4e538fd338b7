<%@ Page Language="C#" AutoEventWireup="true" CodeBehind="PlanPrint.aspx.cs" Inherits="Web.sy.show.PlanPrint" %>
<!DOCTYPE html>
<html>
<head id="Head1" runat="server"><meta charset="utf-8" /><title>打印</title>
<style>table { border-collapse: collapse; } td, th { border: 1px solid #333; padding: 2px 4px; } @media print { .noprint { display: none; } }</style></head>
<body>
<form id="form1" runat="server">
<div class="noprint"><a href="javascript:window.print();">打印</a></div>
<h3 style="text-align:center"><asp:Label ID="lbTitle" runat="server" /></h3>
<div><asp:Label ID="lbbianhao" runat="server" /> <asp:Label ID="lbDate" runat="server" /></div>
<asp:GridView ID="GridView1" runat="server" AutoGenerateColumns="true" />
</form>
</body>
</html>
