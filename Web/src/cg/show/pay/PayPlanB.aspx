<%@ Page Language="C#" AutoEventWireup="true" CodeBehind="PayPlanB.aspx.cs" Inherits="Web.cg.show.pay.PayPlanB" %>
<!DOCTYPE html>
<html>
<head id="Head1" runat="server"><meta charset="utf-8" /><title>付款计划（非固定金额）</title><link rel="stylesheet" href="/css/site.css" /></head>
<body>
<form id="fom" runat="server">
    <div class="nav">
        <asp:HyperLink ID="HyperLink1" runat="server" NavigateUrl="/cg/show/pay/PayPlan.aspx" Text="付款计划" />
        <asp:HyperLink ID="HyperLink2" runat="server" NavigateUrl="/cg/show/pay/PayPlanA.aspx" Text="调整付款计划" />
        <asp:HyperLink ID="HyperLink3" runat="server" NavigateUrl="/cg/show/pay/PayAdd.aspx" Text="付款申请" />
        <asp:HyperLink ID="HyperLink4" runat="server" NavigateUrl="/cg/show/pay/PayView1.aspx" Text="付款记录" />
    </div>
    <h3>付款计划（非固定金额合同）</h3>
    <div>项目：<asp:Label ID="lbTitle" runat="server" />（<asp:Label ID="lbIouid" runat="server" />）　已计划：<asp:Label ID="LbPriceA" runat="server" Text="0" /> 元
        <asp:Button ID="BtComplete" runat="server" Text="完成付款计划" OnClick="BtCompleteClick" CausesValidation="false" OnClientClick="return confirm('以已计划金额作为合同最终金额，完成付款计划？');" /></div>
    <asp:GridView ID="GridView1" runat="server" AutoGenerateColumns="false" OnRowCreated="GridView1RowCreated" OnRowDeleting="GridView1RowDeleting">
            <Columns>
                <asp:BoundField DataField="payorder" HeaderText="期次" />
                <asp:BoundField DataField="price" HeaderText="金额" />
                <asp:BoundField DataField="paydate" HeaderText="付款日期" />
                <asp:BoundField DataField="note" HeaderText="说明" />
                <asp:TemplateField HeaderText="删除"><ItemTemplate><asp:LinkButton ID="LbtDel" runat="server" CommandName="Delete" Text="删除" Visible="false" CausesValidation="false" OnClientClick="return confirm('删除该期付款计划？');" /></ItemTemplate></asp:TemplateField>
                <asp:BoundField DataField="id" HeaderText="id" />
            </Columns>
        </asp:GridView>
    <div>付款日期 <asp:TextBox ID="tbPayDate" runat="server" /><asp:RegularExpressionValidator ID="RegularExpressionValidator35" runat="server" ControlToValidate="tbPayDate" ValidationGroup="pay" ValidationExpression="^\d{4}-\d{1,2}-\d{1,2}$" Display="Dynamic" ErrorMessage="日期格式为 2024-01-31" />
        金额 <asp:TextBox ID="tbPrice" runat="server" />
        <asp:Button ID="btAddPay" runat="server" Text="添加付款计划" OnClick="BtAddPayClick" ValidationGroup="pay" /></div>
</form>
</body>
</html>
