<%@ Page Language="C#" AutoEventWireup="true" CodeBehind="LInventory.aspx.cs" Inherits="Web.sb.admin.LInventory" %>
<!DOCTYPE html>
<html>
<head id="Head1" runat="server"><meta charset="utf-8" /><title>盘点</title><link rel="stylesheet" href="/css/site.css" /></head>
<body>
<form id="form1" runat="server" defaultbutton="btTijiao">
<h4>盘点扫描</h4>
<div>
    类别 <asp:DropDownList ID="ddlCategories" runat="server" AutoPostBack="true" OnSelectedIndexChanged="DdlCategoriesSelectedIndexChanged" />
    设备编号 <asp:TextBox ID="tbDevicenumber" runat="server" />
    数量 <asp:TextBox ID="tbNumber" runat="server" Text="1" Width="50" />
    <asp:Button ID="btTijiao" runat="server" Text="确认" OnClick="BtTijiaoClick" />
    <asp:Label ID="Label1" runat="server" />
</div>
<asp:GridView ID="GridView1" runat="server" AutoGenerateColumns="true" OnRowCreated="GridView1RowCreated" />
</form>
</body>
</html>
