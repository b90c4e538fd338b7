<%@ Page Language="C#" AutoEventWireup="true" CodeBehind="LXieyi.aspx.cs" Inherits="Web.admin.LXieyi" %>
<!DOCTYPE html>
<html>
<head id="Head1" runat="server"><meta charset="utf-8" /><title>软件许可协议</title></head>
<body>
<form id="form1" runat="server">
<table style="width:100%"><tr><td id="xieyi" runat="server"></td></tr></table>
</form>
</body>
</html>
