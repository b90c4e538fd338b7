<%@ Page Language="C#" AutoEventWireup="true" CodeBehind="Kh.aspx.cs" Inherits="Web.m.kh.Kh" %>
<!DOCTYPE html>
<html>
<head id="Head1" runat="server"><meta charset="utf-8" /><title>我的考核结果</title><meta name="viewport" content="width=device-width, initial-scale=1" /><link rel="stylesheet" href="/css/site.css" /></head>
<body>
<form id="fom" runat="server">
<asp:Label ID="lbbiaoti" runat="server" />
结果类别 <asp:RadioButtonList ID="RadioButtonList1" runat="server" RepeatDirection="Horizontal" AutoPostBack="true" OnSelectedIndexChanged="TijiaoClick"><asp:ListItem Value="0" Selected="True">最终结果</asp:ListItem><asp:ListItem Value="1">考核得分</asp:ListItem><asp:ListItem Value="2">评价汇总</asp:ListItem><asp:ListItem Value="-1">评价明细</asp:ListItem></asp:RadioButtonList>
考核周期 <asp:RadioButtonList ID="RadioButtonList2" runat="server" RepeatDirection="Horizontal" AutoPostBack="true" OnSelectedIndexChanged="TijiaoClick" />
<asp:Label ID="lbRowscountview" runat="server" />
<div><asp:DetailsView ID="DetailsView1" runat="server" AutoGenerateRows="true" Width="100%" /></div>
<asp:ImageButton ID="imgBHome" runat="server" ImageUrl="/images/blank.gif" AlternateText="首页" OnClick="ImgBHomeClick" />首页
<asp:ImageButton ID="imgBExit" runat="server" ImageUrl="/images/blank.gif" AlternateText="退出" OnClick="ImgBExitClick" />退出
</form>
</body>
</html>
