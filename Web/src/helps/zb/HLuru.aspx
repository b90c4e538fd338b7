<%@ Page Language="C#" AutoEventWireup="true" CodeBehind="HLuru.aspx.cs" Inherits="Web.helps.zb.HLuru" %>
<!DOCTYPE html>
<html>
<head runat="server"><meta charset="utf-8" /><title>支付录入说明</title><link rel="stylesheet" href="/css/site.css" /></head>
<body>
<form id="form1" runat="server">
<h4>支付录入说明</h4>
<ul>
    <li>录入支付：选择本单位的指标，填写支付金额与说明，提交后状态为“待复审”。</li>
    <li>当天录入且未复审的支付可以删除。</li>
    <li>已录入支付：查看本单位已录入的支付；复审不通过的支付可修改后重新提交。</li>
    <li>单位指标查询：查看本单位指标及余额。</li>
</ul>
</form>
</body>
</html>
