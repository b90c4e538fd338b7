<%@ Page Language="C#" AutoEventWireup="true" CodeBehind="Lct.aspx.cs" Inherits="Web.helps.cg.Lct" %>
<!DOCTYPE html>
<html>
<head id="Head1" runat="server"><meta charset="utf-8" /><title>采购流程</title><link rel="stylesheet" href="/css/site.css" /></head>
<body>
<form id="form1" runat="server">
    <h3>采购管理流程</h3>
    <ol>
        <li>采购申请：填写项目名称与采购清单，提交后进入部门审核。</li>
        <li>部门审核（申请）：按级别逐级审核；金额达到审批额度时转入审批。</li>
        <li>审批（申请管理）：审批通过或不通过，可转审或共享审批。</li>
        <li>采购受理（采购）：确定类别、采购方式（直采 / 竞争性采购 / 申请人自行采购 / 侯选供方邀请）、是否签订合同、维保与资金类别。</li>
        <li>直接采购：登记实购清单与付款计划，采购完成。</li>
        <li>竞争性采购：采购方案 → 审核 → 审批 → 公告与结果。</li>
        <li>合同：合同条款 → 审核 → 审批 → 签订与付款计划，进入项目实施。</li>
        <li>项目实施、审计、维保。</li>
        <li>付款：付款计划 → 付款申请 → 额度分配（专项支付） → 财务付款。</li>
    </ol>
</form>
</body>
</html>
