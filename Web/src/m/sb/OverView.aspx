<%@ Page Language="C#" AutoEventWireup="true" CodeBehind="OverView.aspx.cs" Inherits="Web.m.sb.OverView" %>
<!DOCTYPE html>
<html>
<head id="Head1" runat="server"><meta charset="utf-8" /><meta name="viewport" content="width=device-width, initial-scale=1" /><title>设备借还</title><link rel="stylesheet" href="/css/site.css" />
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
<h4><asp:Label ID="lbTitle" runat="server" /></h4>
<asp:DataList ID="DataList1" runat="server" OnItemCommand="DataList1ItemCommand" OnItemDataBound="DataList1ItemDataBound">
    <ItemTemplate><div class="item">
        <asp:Label ID="Labela1" runat="server" Visible="false" Text='<%# Eval("id") %>' />
        <%# Eval("devicenumber") %> <%# Eval("devicename") %> <%# Eval("type") %><br />
        数量：<%# Eval("lendnumber") %> <%# Eval("unit") %>，已还：<%# Eval("returnnumber") %><br />
        借用时间：<%# Eval("lenddate") %>，应还日期：<%# Eval("plansreturndate", "{0:yyyy-MM-dd}") %><br />
        状态：<asp:Label ID="Label7" runat="server" Text='<%# Eval("devicestate") %>' />
        <asp:LinkButton ID="LinkButton1" runat="server" CommandName="yanqi" Text="申请延期" CausesValidation="false" />
    </div></ItemTemplate>
</asp:DataList>
<asp:DataList ID="DataList2" runat="server" Visible="false">
    <ItemTemplate><div class="item">
        <%# Eval("devicenumber") %> <%# Eval("devicename") %> <%# Eval("type") %><br />
        归还数量：<%# Eval("returnnumber") %> <%# Eval("unit") %>，状态：<%# Eval("returnstate") %><br />
        归还时间：<%# Eval("returndate") %>，凭证：<%# Eval("receiptid") %>
    </div></ItemTemplate>
</asp:DataList>
<asp:DataList ID="DataList3" runat="server" Visible="false">
    <ItemTemplate><div class="item">
        <%# Eval("devicenumber") %> <%# Eval("devicename") %> <%# Eval("type") %><br />
        领用数量：<%# Eval("getnumber") %> <%# Eval("unit") %>，领用时间：<%# Eval("getdate") %>
    </div></ItemTemplate>
</asp:DataList>
<asp:DataList ID="DataList4" runat="server" Visible="false" OnItemCommand="DataList4ItemCommand" OnItemDataBound="DataList4ItemDataBound">
    <ItemTemplate><div class="item">
        <asp:Label ID="Labela1" runat="server" Visible="false" Text='<%# Eval("id") %>' />
        <%# Eval("devicename") %> <%# Eval("type") %>，数量：<%# Eval("lendnumber") %><br />
        原应还：<%# Eval("plansreturndate", "{0:yyyy-MM-dd}") %>，申请延至：<%# Eval("plansreturndate_new", "{0:yyyy-MM-dd}") %><br />
        审批：<asp:Label ID="Label4" runat="server" Text='<%# Eval("ratify") %>' />
        <asp:LinkButton ID="LinkButton1" runat="server" CommandName="del" Text="撤销" CausesValidation="false" />
    </div></ItemTemplate>
</asp:DataList>
</form>
</body>
</html>
