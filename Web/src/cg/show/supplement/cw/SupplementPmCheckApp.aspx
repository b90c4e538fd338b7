<%@ Page Language="C#" AutoEventWireup="true" CodeBehind="SupplementPmCheckApp.aspx.cs" Inherits="Web.cg.show.supplement.cw.SupplementPmCheckApp" %>
<!DOCTYPE html>
<html>
<head id="Head1" runat="server"><meta charset="utf-8" /><title>补录：验收与结算</title><link rel="stylesheet" href="/css/site.css" /></head>
<body>
<form id="fom" runat="server">
<div id="zong" runat="server">
    <h3>补录：验收与结算</h3>
    <table>
        <tr><td>编号</td><td><asp:Label ID="lbAppiouid" runat="server" />　验收编号：<asp:Label ID="lbCheckappid" runat="server" /></td></tr>
        <tr><td>项目名称</td><td><asp:Label ID="lbTitle" runat="server" /></td></tr>
        <tr><td>验收结果</td><td><asp:DropDownList ID="ddlState" runat="server"><asp:ListItem Value="暂未验收" /><asp:ListItem Value="验收合格" /><asp:ListItem Value="验收不合格" /></asp:DropDownList></td></tr>
        <tr><td>结算金额（元）</td><td><asp:TextBox ID="tbFinalprice" runat="server" AutoPostBack="true" OnTextChanged="FinalpriceTextChanged" /></td></tr>
        <tr><td>验收日期</td><td><asp:TextBox ID="tbCheckdate" runat="server" /></td></tr>
        <tr><td>合同结束日期</td><td><asp:TextBox ID="tbContractEndDate" runat="server" /></td></tr>
        <tr><td>验收报告</td><td><asp:FileUpload ID="FileUpload1" runat="server" /> <asp:Button ID="btUpload" runat="server" Text="上传" OnClick="BtUploadClick" CausesValidation="false" />
            <asp:Label ID="lbFileNameList" runat="server" Text="已上传：" Visible="false" /><asp:LinkButton ID="LinkButton1" runat="server" OnClick="LinkButton1Click" CausesValidation="false" />
            <asp:Button ID="btDel" runat="server" Text="删除" OnClick="BtDelClick" Visible="false" CausesValidation="false" /></td></tr>
        <tr><td>项目变更</td><td><asp:FileUpload ID="FileUpload2" runat="server" /> <asp:Button ID="btUpload2" runat="server" Text="上传" OnClick="BtUpload2Click" CausesValidation="false" />
            <asp:Label ID="lbFileNameList2" runat="server" Text="已上传：" Visible="false" /><asp:LinkButton ID="LinkButton2" runat="server" OnClick="LinkButton1Click" CausesValidation="false" />
            <asp:Button ID="btDel2" runat="server" Text="删除" OnClick="BtDel2Click" Visible="false" CausesValidation="false" /></td></tr>
    </table>
    <asp:Panel ID="Panel1" runat="server" Visible="false">
        <h4>审计</h4>
        审计日期 <asp:TextBox ID="TbAuditDate" runat="server" /> <asp:RegularExpressionValidator ID="RegularExpressionValidator1" runat="server" ControlToValidate="TbAuditDate" ValidationGroup="audit" ValidationExpression="^\d{4}-\d{1,2}-\d{1,2}( [\d:]+)?$" Display="Dynamic" ErrorMessage="日期格式为 2024-01-31" />
        审计金额 <asp:TextBox ID="TbAuditprice" runat="server" />
        审计报告 <asp:FileUpload ID="FileUpload3" runat="server" /> <asp:Button ID="Button3" runat="server" Text="上传" OnClick="Button3Click" CausesValidation="false" />
        <asp:Label ID="lbFileNameList3" runat="server" Text="已上传：" /><asp:LinkButton ID="LinkButton3" runat="server" OnClick="LinkButton3Click" CausesValidation="false" />
        <asp:Button ID="BtDel3" runat="server" Text="删除" OnClick="BtDel3Click" Visible="false" CausesValidation="false" />
    </asp:Panel>
    <div id="DivPrice" runat="server" visible="false">
        <h4>付款计划</h4>
        已计划 <asp:Label ID="LbPriceA" runat="server" Text="0" /> 元（<asp:Label ID="LbPriceB" runat="server" Text="0" />%），未计划 <asp:Label ID="LbPriceC" runat="server" Text="0" /> 元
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
        <asp:Panel ID="PlPlanPay" runat="server" Visible="false">
            付款日期 <asp:TextBox ID="tbPayDate" runat="server" /> <asp:RegularExpressionValidator ID="RegularExpressionValidator35" runat="server" ControlToValidate="tbPayDate" ValidationGroup="pay" ValidationExpression="^\d{4}-\d{1,2}-\d{1,2}( [\d:]+)?$" Display="Dynamic" ErrorMessage="日期格式为 2024-01-31" />
            比例或金额（如 30% 或 3000） <asp:TextBox ID="tbPrice" runat="server" />
            <asp:Button ID="btAddPay" runat="server" Text="添加付款计划" OnClick="BtAddPayClick" ValidationGroup="pay" />
        </asp:Panel>
    </div>
    <asp:Button ID="btAddNotice" runat="server" Text="保存并下一步" OnClick="BtAddNoticeClick" />
</div>
</form>
</body>
</html>
