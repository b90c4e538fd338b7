<%@ Page Language="C#" AutoEventWireup="true" CodeBehind="SupplementPay.aspx.cs" Inherits="Web.cg.show.supplement.cw.SupplementPay" %>
<!DOCTYPE html>
<html>
<head id="Head1" runat="server"><meta charset="utf-8" /><title>补录：付款记录</title><link rel="stylesheet" href="/css/site.css" /></head>
<body>
<form id="fom" runat="server">
<asp:Panel ID="plZong" runat="server">
    <h3>补录：付款记录</h3>
    <div>项目：<asp:Label ID="lbTitle" runat="server" />（<asp:Label ID="lbAppiouid" runat="server" />）</div>
    <div><asp:Label ID="LbPrictType" runat="server" />：<asp:Label ID="LbPrice" runat="server" /> 元，已付 <asp:Label ID="LbPayed" runat="server" /> 元，未付 <asp:Label ID="lbOtherPrice" runat="server" /> 元</div>
    <asp:GridView ID="GridView1" runat="server" AutoGenerateColumns="false" OnRowDeleting="GridView1RowDeleting" OnRowCreated="GridView1RowCreated" EmptyDataText="暂无付款记录">
        <Columns>
            <asp:BoundField DataField="id" HeaderText="id" />
            <asp:BoundField DataField="payorder" HeaderText="次序" />
            <asp:BoundField DataField="funds" HeaderText="支付类别" />
            <asp:BoundField DataField="planpaydate" HeaderText="计划日期" />
            <asp:BoundField DataField="planmoney" HeaderText="计划金额" />
            <asp:BoundField DataField="payeddate" HeaderText="付款日期" />
            <asp:BoundField DataField="money" HeaderText="实付金额" />
            <asp:BoundField DataField="docid" HeaderText="凭证号" />
            <asp:BoundField DataField="paynote" HeaderText="说明" />
            <asp:TemplateField HeaderText="删除"><ItemTemplate><asp:LinkButton ID="LinkButton1" runat="server" CommandName="Delete" Text="删除" Visible="false" CausesValidation="false" OnClientClick="return confirm('删除该付款记录？');" /></ItemTemplate></asp:TemplateField>
        </Columns>
    </asp:GridView>
    <table id="table_AddPay" runat="server">
        <tr><td>第 <asp:Label ID="lbPayorder" runat="server" /> 次付款</td><td></td></tr>
        <tr><td>付款日期</td><td><asp:TextBox ID="tbplanPlanpay" runat="server" /><asp:RequiredFieldValidator ID="RequiredFieldValidator12" runat="server" ControlToValidate="tbplanPlanpay" ValidationGroup="pay" Display="Dynamic" ErrorMessage="请填写付款日期" /></td></tr>
        <tr><td>付款金额</td><td><asp:TextBox ID="tbplanMoney" runat="server" /><asp:RequiredFieldValidator ID="RequiredFieldValidator10" runat="server" ControlToValidate="tbplanMoney" ValidationGroup="pay" Display="Dynamic" ErrorMessage="请填写金额" /></td></tr>
        <tr><td>凭证号</td><td><asp:TextBox ID="tbDocId" runat="server" /><asp:RequiredFieldValidator ID="RequiredFieldValidator13" runat="server" ControlToValidate="tbDocId" ValidationGroup="pay" Display="Dynamic" ErrorMessage="请填写凭证号" /></td></tr>
        <tr><td>说明</td><td><asp:TextBox ID="tbPayNote" runat="server" /></td></tr>
        <tr><td></td><td><asp:Button ID="btAddPay" runat="server" Text="添加付款记录" OnClick="BtAddPayClick" ValidationGroup="pay" /></td></tr>
    </table>
    <asp:Button ID="btAddNotice0" runat="server" Text="完成，返回审核" OnClick="BtAddNotice0Click" CausesValidation="false" />
</asp:Panel>
</form>
</body>
</html>
