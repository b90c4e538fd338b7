<%@ Page Language="C#" AutoEventWireup="true" CodeBehind="GetCodeImg.aspx.cs" Inherits="Web.share.wechat.GetCodeImg" %>
<!DOCTYPE html>
<html>
<head runat="server"><meta charset="utf-8" /><title>微信绑定</title></head>
<body>
<form id="form1" runat="server">
<p>未设置微信公众号，无法生成绑定二维码。</p>
</form>
</body>
</html>
