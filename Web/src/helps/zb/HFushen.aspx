<%@ Page Language="C#" AutoEventWireup="true" CodeBehind="HFushen.aspx.cs" Inherits="Web.helps.zb.HFushen" %>
<!DOCTYPE html>
<html>
<head runat="server"><meta charset="utf-8" /><title>支付复审说明</title><link rel="stylesheet" href="/css/site.css" /></head>
<body>
<form id="form1" runat="server">
<h4>支付复审说明</h4>
<ul>
    <li>待复审支付：逐条或批量审批本单位录入的支付，结果为“复审通过”或“不通过”。</li>
    <li>复审记录：查看已复审的支付。</li>
</ul>
</form>
</body>
</html>
