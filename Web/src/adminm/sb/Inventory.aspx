<%@ Page Language="C#" AutoEventWireup="true" CodeBehind="Inventory.aspx.cs" Inherits="Web.adminm.sb.Inventory" %>
<!DOCTYPE html>
<html>
<head id="Head1" runat="server"><meta charset="utf-8" /><meta name="viewport" content="width=device-width, initial-scale=1" /><title>盘点</title><link rel="stylesheet" href="/css/site.css" />
<style>.item { border-bottom: 1px solid #ccc; padding: 4px 0; }</style>
</head>
<body>
<form id="fom" runat="server" defaultbutton="tijiao">
<div>
    <asp:ImageButton ID="imgBHome" runat="server" ImageUrl="/images/blank.gif" AlternateText="主页" OnClick="ImgBHomeClick" CausesValidation="false" />
    <asp:Label ID="lbbiaoti" runat="server" Text="盘点" />
    <asp:ImageButton ID="imgBExit" runat="server" ImageUrl="/images/blank.gif" AlternateText="退出" OnClick="ImgBExitClick" CausesValidation="false" />
    <a href="/adminm/sb/Main.aspx">设备借还菜单</a>
</div>
<div><asp:LinkButton ID="lbtList" runat="server" Text="查看盘点清单" OnClick="LbtListClick" CausesValidation="false" /></div>
<div>
    设备编号 <asp:TextBox ID="tbDevice" runat="server" />
    数量 <asp:TextBox ID="tbNumber" runat="server" Text="1" Width="50" />
    <asp:Button ID="tijiao" runat="server" Text="确认" OnClick="TijiaoClick" ValidationGroup="sel" />
    <asp:RequiredFieldValidator ID="RequiredFieldValidator9" runat="server" ControlToValidate="tbDevice" ValidationGroup="sel" Display="Dynamic" ErrorMessage="请输入设备编号" />
    <asp:Label ID="Label1" runat="server" />
</div>
<asp:Panel ID="Panel2" runat="server" Visible="false">
    类别 <asp:DropDownList ID="ddlCategories" runat="server" />
    <asp:DataList ID="DataList1" runat="server">
        <ItemTemplate><div class="item">
            <%# Eval("devicenumber") %> <%# Eval("devicename") %>，账面：<%# Eval("actualinventory") %>，已盘：<%# Eval("checknumber") %>，<%# Eval("inventorystate") %>
        </div></ItemTemplate>
    </asp:DataList>
    <asp:Button ID="btnBack" runat="server" Text="返回" OnClick="BtnBackClick" CausesValidation="false" />
</asp:Panel>
</form>
</body>
</html>
