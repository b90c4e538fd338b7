<%@ Page Language="C#" AutoEventWireup="true" CodeBehind="LRepairPrint.aspx.cs" Inherits="Web.wx.admin.LRepairPrint" %>
<!DOCTYPE html>
<html>
<head id="Head1" runat="server"><meta charset="utf-8" /><title>打印</title><link rel="stylesheet" href="/css/site.css" /></head>
<body>
<form id="form1" runat="server">
<h3 style="text-align:center"><asp:Label ID="lbTitle" runat="server" /></h3>
<asp:GridView ID="GridView1" runat="server" AutoGenerateColumns="true" OnRowCreated="GridView1RowCreated" Width="100%" />
<p><input type="button" value="打印" onclick="window.print()" /></p>
</form>
</body>
</html>
