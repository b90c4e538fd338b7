<%@ Page Language="C#" AutoEventWireup="true" CodeBehind="SearchLend.aspx.cs" Inherits="Web.adminm.sb.SearchLend" %>
<!DOCTYPE html>
<html>
<head id="Head1" runat="server"><meta charset="utf-8" /><meta name="viewport" content="width=device-width, initial-scale=1" /><title>借用查询</title><link rel="stylesheet" href="/css/site.css" />
<style>.item { border-bottom: 1px solid #ccc; padding: 4px 0; }</style>
</head>
<body>
<form id="fom" runat="server" defaultbutton="tijiao">
<div>
    <asp:ImageButton ID="imgBHome" runat="server" ImageUrl="/images/blank.gif" AlternateText="主页" OnClick="ImgBHomeClick" CausesValidation="false" />
    <asp:Label ID="lbbiaoti" runat="server" Text="借用查询" />
    <asp:ImageButton ID="imgBExit" runat="server" ImageUrl="/images/blank.gif" AlternateText="退出" OnClick="ImgBExitClick" CausesValidation="false" />
    <a href="/adminm/sb/Main.aspx">设备借还菜单</a>
</div>
<div>
    <asp:RadioButtonList ID="RadioButtonList1" runat="server" RepeatDirection="Horizontal" RepeatLayout="Flow" AutoPostBack="true" OnSelectedIndexChanged="RadioButtonList1_SelectedIndexChanged">
        <asp:ListItem Value="设备" Selected="True">按设备编号</asp:ListItem>
        <asp:ListItem Value="借用人">按借用人</asp:ListItem>
    </asp:RadioButtonList>
    <asp:TextBox ID="tbStaff" runat="server" />
    <asp:Button ID="tijiao" runat="server" Text="查询" OnClick="TijiaoClick" ValidationGroup="sel" />
    <asp:RequiredFieldValidator ID="RequiredFieldValidator9" runat="server" ControlToValidate="tbStaff" ValidationGroup="sel" Display="Dynamic" ErrorMessage="请输入" />
</div>
<asp:DataList ID="DataList1" runat="server">
    <ItemTemplate><div class="item">
        <%# Eval("devicenumber") %> <%# Eval("devicename") %> <%# Eval("type") %><br />
        借用人：<%# Eval("lenderid") %> <%# Eval("lender") %>，数量：<%# Eval("lendnumber") %>，已还：<%# Eval("returnnumber") %><br />
        借用时间：<%# Eval("lenddate") %>，应还：<%# Eval("plansreturndate") %>，状态：<%# Eval("devicestate") %>
    </div></ItemTemplate>
</asp:DataList>
</form>
</body>
</html>
