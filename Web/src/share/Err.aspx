<%@ Page Language="C#" AutoEventWireup="true" CodeBehind="Err.aspx.cs" Inherits="Web.share.Err" %>
<!DOCTYPE html>
<html>
<head runat="server"><meta charset="utf-8" /><title>出错了</title></head>
<body>
<form id="form1" runat="server">
<p>系统出现错误，请返回重试或联系管理员。 <a href="/Default.aspx">返回首页</a></p>
</form>
</body>
</html>
