<%@ Page Language="C#" AutoEventWireup="true" CodeBehind="Default.aspx.cs" Inherits="Web.share.ic.Default" %>
<%@ Register Src="~/share/Foot.ascx" TagPrefix="uc" TagName="Foot" %>
<!DOCTYPE html>
<html>
<head id="Head1" runat="server"><meta charset="utf-8" /><title>刷卡登录</title>
<link rel="stylesheet" href="/css/site.css" /></head>
<body id="userlogin_body" runat="server">
<form id="form1" runat="server" defaultbutton="Button1">
<asp:ScriptManager ID="ScriptManager1" runat="server" />
<h1><asp:Label ID="biaoti" runat="server" Visible="false" /></h1>
<div class="login">
    <p>请刷卡：<asp:TextBox ID="TextBox1" runat="server" TextMode="Password" autocomplete="off" />
        <asp:Button ID="Button1" runat="server" Text="登录" OnClick="Button1Click1" /></p>
</div>
<asp:UpdatePanel ID="UpdatePanel1" runat="server"><ContentTemplate>
    <asp:Timer ID="t" runat="server" Interval="10000" OnTick="TTick" />
</ContentTemplate></asp:UpdatePanel>
<uc:Foot ID="foot1" runat="server" />
</form>
</body>
</html>
