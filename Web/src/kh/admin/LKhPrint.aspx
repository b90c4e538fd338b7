<%@ Page Language="C#" AutoEventWireup="true" CodeBehind="LKhPrint.aspx.cs" Inherits="Web.kh.admin.LKhPrint" %>
<!DOCTYPE html>
<html>
<head id="Head1" runat="server"><meta charset="utf-8" /><title>打印</title></head>
<body>
<form id="form1" runat="server">
<h3 style="text-align:center"><asp:Label ID="lbTitle" runat="server" /></h3>
<asp:GridView ID="GridView1" runat="server" AutoGenerateColumns="true" OnRowCreated="GridView1RowCreated" Width="100%" />
</form>
</body>
</html>
