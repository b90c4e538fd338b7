<%@ Page Language="C#" AutoEventWireup="true" CodeBehind="Head.aspx.cs" Inherits="Web.share.Head" %>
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
            <span class="who">
                <asp:Label ID="lbManagersName" runat="server" />（<asp:Label ID="lbManagersLoginName" runat="server" />）
                <asp:Label ID="lbRank" runat="server" />
            </span>
        </div>
    </form>
</body>
</html>
