<%@ Page Language="C#" AutoEventWireup="true" CodeBehind="SearchStorage.aspx.cs" Inherits="Web.adminm.sb.SearchStorage" %>
<!DOCTYPE html>
<html>
<head id="Head1" runat="server"><meta charset="utf-8" /><meta name="viewport" content="width=device-width, initial-scale=1" /><title>库存查询</title><link rel="stylesheet" href="/css/site.css" />
<style>.item { border-bottom: 1px solid #ccc; padding: 4px 0; }</style>
</head>
<body>
<form id="fom" runat="server" defaultbutton="tijiao">
<div>
    <asp:ImageButton ID="imgBHome" runat="server" ImageUrl="/images/blank.gif" AlternateText="主页" OnClick="ImgBHomeClick" CausesValidation="false" />
    <asp:Label ID="lbbiaoti" runat="server" Text="库存查询" />
    <asp:ImageButton ID="imgBExit" runat="server" ImageUrl="/images/blank.gif" AlternateText="退出" OnClick="ImgBExitClick" CausesValidation="false" />
    <a href="/adminm/sb/Main.aspx">设备借还菜单</a>
</div>
<div>
    <asp:DropDownList ID="DropDownList1" runat="server" />
    <asp:TextBox ID="tbStaff" runat="server" placeholder="名称/编号/序列号" />
    <asp:Button ID="tijiao" runat="server" Text="查询" OnClick="TijiaoClick" />
</div>
<asp:DataList ID="DataList1" runat="server">
    <ItemTemplate><div class="item">
        <%# Eval("devicenumber") %> <%# Eval("devicename") %> <%# Eval("type") %><br />
        库存：<%# Eval("actualinventory") %> <%# Eval("unit") %>，序列号：<%# Eval("sn") %>，状态：<%# Eval("state") %>
    </div></ItemTemplate>
</asp:DataList>
</form>
</body>
</html>
