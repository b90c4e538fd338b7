<%@ Page Language="C#" AutoEventWireup="true" CodeBehind="LPrint.aspx.cs" Inherits="Web.sb.admin.LPrint" %>
<!DOCTYPE html>
<html>
<head id="Head1" runat="server"><meta charset="utf-8" /><title>打印</title><link rel="stylesheet" href="/css/site.css" />
<style>table { border-collapse: collapse; } td, th { border: 1px solid #000; padding: 2px 4px; }</style>
</head>
<body>
<form id="form1" runat="server">
<h3 style="text-align:center"><asp:Label ID="lbTitle" runat="server" /></h3>
<asp:GridView ID="GridView1" runat="server" AutoGenerateColumns="true" OnRowCreated="GridView1RowCreated" />
<input type="button" value="打印" onclick="window.print();" />
</form>
</body>
</html>
