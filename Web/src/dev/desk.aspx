<%@ Page Language="C#" AutoEventWireup="true" CodeBehind="desk.aspx.cs" Inherits="Web.dev.Desk" %>
<!DOCTYPE html>
<html>
<head runat="server"><meta charset="utf-8" /><title>DEV管理</title></head>
<body>
<form id="form1" runat="server">
<h4>DEV管理</h4>
</form>
</body>
</html>
