<%@ Page Language="C#" AutoEventWireup="true" CodeBehind="LInventoryStar.aspx.cs" Inherits="Web.sb.admin.LInventoryStar" %>
<!DOCTYPE html>
<html>
<head id="Head1" runat="server"><meta charset="utf-8" /><title>开始盘点</title><link rel="stylesheet" href="/css/site.css" /></head>
<body>
<form id="form1" runat="server">
<h4>开始盘点（生成盘点清单）</h4>
<div>
    类别 <asp:DropDownList ID="ddlCategories" runat="server" />
    <asp:Button ID="btShengcheng" runat="server" Text="生成盘点清单" OnClick="BtShengchengClick" OnClientClick="return confirm('按当前库存生成盘点清单？');" />
</div>
<div><a href="LInventory.aspx">盘点扫描</a> | <a href="LInventorySelect.aspx">盘点结果</a></div>
</form>
</body>
</html>
