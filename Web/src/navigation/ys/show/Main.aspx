<%@ Page Language="C#" AutoEventWireup="true" CodeBehind="Main.aspx.cs" Inherits="Web.navigation.ys.show.Main" %>
<%@ Register Src="~/share/Foot.ascx" TagPrefix="uc" TagName="Foot" %>
<!DOCTYPE html>
<html>
<head id="Head1" runat="server"><meta charset="utf-8" /><title>文印申请</title>
<link rel="stylesheet" href="/css/site.css" />
</head>
<body style="margin:0">
<form id="form1" runat="server" class="frames">
    <div><asp:Literal ID="lstitle" runat="server" Text="文印申请" /><%= Session["headtext"] %></div>
    <iframe id="head" name="head" src="/share/DefaultHead.aspx" class="fhead"></iframe>
    <div class="fbody">
        <iframe id="left" name="left" class="fleft" src="/navigation/ys/show/Left.aspx"></iframe>
        <table style="flex:1;border-collapse:collapse"><tr><td id="diviframe" runat="server" style="padding:0;height:100%"><iframe id="main" name="main" src="/ys/show/Desk.aspx" style="width:100%;height:100%;border:0"></iframe></td></tr></table>
    </div>
    <uc:Foot ID="foot1" runat="server" />
</form>
</body>
</html>
