<%@ Page Language="C#" AutoEventWireup="true" CodeBehind="HGuanli.aspx.cs" Inherits="Web.helps.zb.HGuanli" %>
<!DOCTYPE html>
<html>
<head runat="server"><meta charset="utf-8" /><title>指标管理说明</title><link rel="stylesheet" href="/css/site.css" /></head>
<body>
<form id="form1" runat="server">
<h4>指标管理说明</h4>
<ul>
    <li>新建指标文件：选择年度，系统生成文号，填写标题、金额和说明。</li>
    <li>指标文件与分配：在指标文件下按预算单位分配指标（支付方式、经济分类、功能分类、资金性质），已有支付的指标不能修改或删除；可打印指标通知。</li>
    <li>导入指标：按模板上传 Excel 文件批量导入指标。</li>
    <li>预算单位、分类代码：维护预算单位及四类代码。</li>
    <li>单位人员角色：为预算单位指定人员角色——审核（录入支付）、复审（审批支付）、使用（查看本单位）、查询（跨单位查询）。</li>
</ul>
</form>
</body>
</html>
