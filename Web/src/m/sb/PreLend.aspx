<%@ Page Language="C#" AutoEventWireup="true" CodeBehind="PreLend.aspx.cs" Inherits="Web.m.sb.PreLend" %>
<!DOCTYPE html>
<html>
<head id="Head1" runat="server"><meta charset="utf-8" /><meta name="viewport" content="width=device-width, initial-scale=1" /><title>设备预借</title><link rel="stylesheet" href="/css/site.css" />
<style>.item { border-bottom: 1px solid #ccc; padding: 4px 0; }</style>
</head>
<body>
<form id="fom" runat="server">
<div>
    <asp:ImageButton ID="imgBHome" runat="server" ImageUrl="/images/blank.gif" AlternateText="主页" OnClick="ImgBHomeClick" CausesValidation="false" />
    <asp:Label ID="lbbiaoti" runat="server" Text="设备借还" />
    <asp:ImageButton ID="imgBExit" runat="server" ImageUrl="/images/blank.gif" AlternateText="退出" OnClick="ImgBExitClick" CausesValidation="false" />
</div>
<div>
    操作：<asp:RadioButtonList ID="rblCaozuo" runat="server" RepeatDirection="Horizontal" RepeatLayout="Flow" AutoPostBack="true" OnSelectedIndexChanged="RblCaozuoSelectedIndexChanged">
        <asp:ListItem Value="借用">预借设备</asp:ListItem>
        <asp:ListItem Value="领用">预领物品</asp:ListItem>
    </asp:RadioButtonList>
</div>
<div>
    查询：<asp:RadioButtonList ID="rblChaxun" runat="server" RepeatDirection="Horizontal" RepeatLayout="Flow" AutoPostBack="true" OnSelectedIndexChanged="RblChaxunSelectedIndexChanged">
        <asp:ListItem Value="借用">借用</asp:ListItem>
        <asp:ListItem Value="归还">归还</asp:ListItem>
        <asp:ListItem Value="领用">领用</asp:ListItem>
        <asp:ListItem Value="延期">延期</asp:ListItem>
    </asp:RadioButtonList>
</div>
<div><asp:LinkButton ID="lbtPrelend" runat="server" Text="查看预借" OnClick="LbtPreLendClick" CausesValidation="false" /></div>
<div id="divstorage" runat="server">
    类别 <asp:DropDownList ID="ddlCategories" runat="server" />
    名称 <asp:TextBox ID="tbDevicename" runat="server" />
    <asp:Button ID="tbSub" runat="server" Text="查询" OnClick="TbSubClick" />
    <asp:DataList ID="DataList1" runat="server" OnItemCommand="DataList1ItemCommand">
        <ItemTemplate><div class="item">
            <asp:Label ID="Label6" runat="server" Text='<%# Eval("devicenumber") %>' /> <%# Eval("devicename") %> <%# Eval("type") %><br />
            类别：<%# Eval("categoriesname") %>，库存：<%# Eval("actualinventory") %> <%# Eval("unit") %>
            <asp:LinkButton ID="LinkButton1" runat="server" CommandName="prelend" Text="预借" CausesValidation="false" />
        </div></ItemTemplate>
    </asp:DataList>
</div>
<div id="divshowprelend" runat="server" visible="false">
    <asp:Label ID="lbShowprelend" runat="server" />
    <asp:DataList ID="DataList2" runat="server" OnItemCommand="DataList2ItemCommand">
        <ItemTemplate><div class="item">
            <asp:Label ID="Label6" runat="server" Text='<%# Eval("devicenumber") %>' /> <%# Eval("devicename") %> <%# Eval("type") %><br />
            数量：<asp:Label ID="Label13" runat="server" Text='<%# Eval("lendnumber") %>' /> <%# Eval("unit") %>，应还日期：<%# Eval("plansreturndate") %>
            <asp:LinkButton ID="LinkButton1" runat="server" CommandName="cancel" Text="取消预借" CausesValidation="false" />
        </div></ItemTemplate>
    </asp:DataList>
    <asp:Button ID="btnBack" runat="server" Text="继续借用" OnClick="BtnBackClick" CausesValidation="false" />
</div>
</form>
</body>
</html>
