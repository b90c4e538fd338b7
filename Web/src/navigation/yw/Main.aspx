<%@ Page Language="C#" AutoEventWireup="true" CodeBehind="Main.aspx.cs" Inherits="Web.navigation.yw.Main" %>
<%@ Register Src="~/share/Foot.ascx" TagPrefix="uc" TagName="Foot" %>
<!DOCTYPE html>
<html>
<head id="Head1" runat="server">
    <meta charset="utf-8" />
    <title><asp:Literal ID="lstitle" runat="server" Text="管理中心" /></title>
    <link rel="stylesheet" href="/css/site.css" />
</head>
<body class="frames">
    <iframe name="head" src="/share/DefaultHead.aspx" class="fhead"></iframe>
    <div class="fbody">
        <iframe name="left" src="/navigation/yw/Left.aspx" class="fleft"></iframe>
        <iframe name="main" src="/yw/Desk.aspx" class="fmain"></iframe>
    </div>
    <uc:Foot ID="foot1" runat="server" />
</body>
</html>
