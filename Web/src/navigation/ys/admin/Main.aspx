<%@ Page Language="C#" AutoEventWireup="true" CodeBehind="Main.aspx.cs" Inherits="Web.navigation.ys.admin.Main" %>
<%@ Register Src="~/share/Foot.ascx" TagPrefix="uc" TagName="Foot" %>
<!DOCTYPE html>
<html>
<head id="Head1" runat="server"><meta charset="utf-8" /><title>文印管理</title>
<link rel="stylesheet" href="/css/site.css" />
</head>
<body style="margin:0">
<form id="form1" runat="server" class="frames">
    <div><asp:Literal ID="lstitle" runat="server" Text="文印管理" /><%= Session["headtext"] %></div>
    <iframe id="head" name="head" src="/share/Head.aspx" class="fhead"></iframe>
    <div class="fbody">
        <iframe id="left" name="left" class="fleft" src="/navigation/ys/admin/Left.aspx"></iframe>
        <iframe id="main" name="main" class="fmain" src="/ys/admin/Desk.aspx"></iframe>
    </div>
    <uc:Foot ID="foot1" runat="server" />
</form>
</body>
</html>
