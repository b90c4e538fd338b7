<%@ Page Language="C#" AutoEventWireup="true" CodeBehind="LoginLog.aspx.cs" Inherits="Web.yw.LoginLog" %>
<!DOCTYPE html>
<html>
<head id="Head1" runat="server"><meta charset="utf-8" /><title>登录日志</title>
<link rel="stylesheet" href="/css/site.css" /></head>
<body>
<form id="fom" runat="server">
<asp:GridView ID="GridView1" runat="server" Width="100%" OnRowDataBound="GridView1RowDataBound" OnRowCreated="GridView1RowCreated" />
</form>
</body>
</html>
