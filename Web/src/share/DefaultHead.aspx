<%@ Page Language="C#" AutoEventWireup="true" CodeBehind="DefaultHead.aspx.cs" Inherits="Web.share.DefaultHead" %>
<!DOCTYPE html>
<html>
<head>
    <meta charset="utf-8" />
    <title></title>
    <link rel="stylesheet" href="/css/site.css" />
</head>
<body>
    <form id="form1" runat="server">
        <div class="head">
            <span class="title"><asp:Label ID="lbBiaoti" runat="server" /><%: Session["headtext"] %></span>
            <span class="who"><asp:Label ID="lbStaffinfo" runat="server" /></span>
        </div>
    </form>
</body>
</html>
