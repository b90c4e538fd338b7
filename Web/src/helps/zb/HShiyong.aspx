<%@ Page Language="C#" AutoEventWireup="true" CodeBehind="HShiyong.aspx.cs" Inherits="Web.helps.zb.HShiyong" %>
<!DOCTYPE html>
<html>
<head runat="server"><meta charset="utf-8" /><title>指标使用查询说明</title><link rel="stylesheet" href="/css/site.css" /></head>
<body>
<form id="form1" runat="server">
<h4>指标使用查询说明</h4>
<ul>
    <li>指标查询：查看本单位的指标及余额。</li>
    <li>支付查询：查看本单位的支付记录。</li>
</ul>
</form>
</body>
</html>
