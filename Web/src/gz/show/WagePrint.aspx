<%@ Page Language="C#" AutoEventWireup="true" CodeBehind="WagePrint.aspx.cs" Inherits="Web.gz.show.WagePrint" %>
<!DOCTYPE html>
<html>
<head id="Head1" runat="server"><meta charset="utf-8" /><title>打印</title></head>
<body>
<form id="form1" runat="server">
<h3 style="text-align:center"><asp:Label ID="lbTitle" runat="server" /></h3>
<asp:Panel ID="Panel1" runat="server"><asp:Label ID="lbbianhao" runat="server" /></asp:Panel>
<asp:GridView ID="GridView1" runat="server" AutoGenerateColumns="true" OnRowCreated="GridView1RowCreated" Width="100%" />
</form>
</body>
</html>
