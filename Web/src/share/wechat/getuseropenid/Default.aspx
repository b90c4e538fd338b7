<%@ Page Language="C#" AutoEventWireup="true" CodeBehind="Default.aspx.cs" Inherits="Web.share.wechat.getuseropenid.Default" %>
<!DOCTYPE html>
<html>
<head runat="server"><meta charset="utf-8" /><meta name="viewport" content="width=device-width, initial-scale=1" /><title>微信绑定</title></head>
<body>
<form id="form1" runat="server">
<p>微信绑定</p>
</form>
</body>
</html>
