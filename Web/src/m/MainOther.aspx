<%@ Page Language="C#" AutoEventWireup="true" CodeBehind="MainOther.aspx.cs" Inherits="Web.m.MainOther" %>
<!DOCTYPE html>
<html>
<head id="Head1" runat="server"><meta charset="utf-8" /><meta name="viewport" content="width=device-width, initial-scale=1" /><title>首页</title>
<link rel="stylesheet" href="/css/site.css" /></head>
<body>
<form id="form1" runat="server">
<div id="tdgz" runat="server"></div>
<asp:LinkButton ID="lbQuit" runat="server" Text="退出" OnClick="LbQuitClick" CausesValidation="false" />
</form>
</body>
</html>
