<%@ Page Language="C#" AutoEventWireup="true" CodeBehind="Main.aspx.cs" Inherits="Web.navigation.other.Main" %>
<!DOCTYPE html>
<html>
<head runat="server"><meta charset="utf-8" /><title>维修管理</title></head>
<body>
<form id="form1" runat="server">
</form>
</body>
</html>
