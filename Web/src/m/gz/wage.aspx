<%@ Page Language="C#" AutoEventWireup="true" CodeBehind="wage.aspx.cs" Inherits="Web.m.gz.Wage" %>
<!DOCTYPE html>
<html>
<head id="Head1" runat="server"><meta charset="utf-8" /><title>工资查询</title><meta name="viewport" content="width=device-width, initial-scale=1" /><link rel="stylesheet" href="/css/site.css" /></head>
<body>
<form id="form1" runat="server">
<h3><asp:Label ID="lbbiaoti" runat="server" Text="工资查询" /></h3>
<asp:ImageButton ID="imgBHome" runat="server" ImageUrl="/images/blank.gif" AlternateText="首页" OnClick="ImgBHomeClick" />
<asp:ImageButton ID="imgBExit" runat="server" ImageUrl="/images/blank.gif" AlternateText="退出" OnClick="ImgBExitClick" />
<asp:RadioButtonList ID="rblProjectA" runat="server" RepeatDirection="Horizontal" AutoPostBack="true" OnSelectedIndexChanged="RblProjectASelectedIndexChanged" />
<asp:DetailsView ID="DetailsView1" runat="server" AutoGenerateRows="true" Width="100%" OnItemCreated="DetailsView1_ItemCreated" />
<div>
    <asp:LinkButton ID="lbtUp" runat="server" Text="上一月" OnClick="LbtUpClick" Visible="false" />
    <asp:LinkButton ID="lbtNext" runat="server" Text="下一月" OnClick="LBtNextClick" Visible="false" />
    <span style="display:none"><asp:Label ID="lbUp" runat="server" /><asp:Label ID="lbNext" runat="server" /></span>
</div>
</form>
</body>
</html>
