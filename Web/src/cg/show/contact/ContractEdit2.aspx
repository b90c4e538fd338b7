<%@ Page Language="C#" AutoEventWireup="true" CodeBehind="ContractEdit2.aspx.cs" Inherits="Web.cg.show.contact.ContractEdit2" %>
<!DOCTYPE html>
<html>
<head id="Head1" runat="server"><meta charset="utf-8" /><title>合同签订</title><link rel="stylesheet" href="/css/site.css" /></head>
<body>
<form id="fom" runat="server">
<div id="zong" runat="server">
    <div><asp:LinkButton ID="linklist" runat="server" Text="返回列表" OnClick="LinkListClick" CausesValidation="false" /></div>
    <h3>合同签订</h3>
    <table>
        <tr><td>编号</td><td><asp:Label ID="lbConid" runat="server" /></td></tr>
        <tr><td>合同名称</td><td><asp:Label ID="lbConname" runat="server" /></td></tr>
        <tr><td>合同草案</td><td><asp:BulletedList ID="blContractPlan" runat="server" DisplayMode="LinkButton" OnClick="BlContractPlanClick" /></td></tr>
        <tr><td>合同金额</td><td><asp:Label ID="lbPrice" runat="server" Text="0" /> 元（<asp:Label ID="lbNumChinese" runat="server" />）　固定价格：<asp:Label ID="LbFixedPrice" runat="server" />　验收：<asp:Label ID="lbCheckState" runat="server" />　审计：<asp:Label ID="LbAudit" runat="server" /></td></tr>
        <tr><td>供应商</td><td><asp:Label ID="lbCompany" runat="server" />　执照：<asp:Label ID="lbBusinesslicense" runat="server" />　联系人：<asp:Label ID="lbLiaison" runat="server" />　电话：<asp:Label ID="lbTel" runat="server" />　邮箱：<asp:Label ID="lbEmail" runat="server" />　地址：<asp:Label ID="lbAddress" runat="server" /></td></tr>
        <tr><td>授权签字人</td><td><asp:TextBox ID="tbConsigner" runat="server" /> <asp:RegularExpressionValidator ID="RegularExpressionValidator30" runat="server" ControlToValidate="tbConsigner" ValidationGroup="sign" ValidationExpression="^[\s\S]{0,50}$" Display="Dynamic" ErrorMessage="不超过50字" /></td></tr>
        <tr><td>开户银行</td><td><asp:TextBox ID="tbDepositbank" runat="server" /> <asp:RegularExpressionValidator ID="RegularExpressionValidator31" runat="server" ControlToValidate="tbDepositbank" ValidationGroup="sign" ValidationExpression="^[\s\S]{0,50}$" Display="Dynamic" ErrorMessage="不超过50字" /></td></tr>
        <tr><td>银行账号</td><td><asp:TextBox ID="tbBankaccount" runat="server" /> <asp:RegularExpressionValidator ID="RegularExpressionValidator32" runat="server" ControlToValidate="tbBankaccount" ValidationGroup="sign" ValidationExpression="^[\s\S]{0,50}$" Display="Dynamic" ErrorMessage="不超过50字" /></td></tr>
        <tr><td>合同扫描件</td><td><asp:FileUpload ID="FileUpload1" runat="server" /> <asp:Button ID="btUpload" runat="server" Text="上传" OnClick="BtUploadClick" CausesValidation="false" />
        <asp:Label ID="lbFileNameList" runat="server" Text="附件（勾选保留）：" Visible="false" />
        <asp:CheckBoxList ID="cblFileList" runat="server" RepeatDirection="Horizontal" /></td></tr>
        <tr><td>付款计划</td><td>已计划 <asp:Label ID="LbPriceA" runat="server" Text="0" /> 元（<asp:Label ID="LbPriceB" runat="server" Text="0" />%），未计划 <asp:Label ID="LbPriceC" runat="server" Text="0" /> 元
        <asp:GridView ID="GridView1" runat="server" AutoGenerateColumns="false" OnRowCreated="GridView1RowCreated" OnRowDeleting="GridView1RowDeleting">
            <Columns>
                <asp:BoundField DataField="payorder" HeaderText="期次" />
                <asp:BoundField DataField="price" HeaderText="金额" />
                <asp:BoundField DataField="paydate" HeaderText="付款日期" />
                <asp:BoundField DataField="note" HeaderText="说明" />
                <asp:TemplateField HeaderText="删除"><ItemTemplate><asp:LinkButton ID="LbtDel" runat="server" CommandName="Delete" Text="删除" Visible="false" CausesValidation="false" /></ItemTemplate></asp:TemplateField>
                <asp:BoundField DataField="id" HeaderText="id" />
            </Columns>
        </asp:GridView>
        <asp:Panel ID="Panel1" runat="server" Visible="false">
            付款日期 <asp:TextBox ID="tbPayDate" runat="server" /> <asp:RegularExpressionValidator ID="RegularExpressionValidator35" runat="server" ControlToValidate="tbPayDate" ValidationGroup="pay" ValidationExpression="^\d{4}-\d{1,2}-\d{1,2}( [\d:]+)?$" Display="Dynamic" ErrorMessage="日期格式为 2024-01-31" />
            金额（或百分比，如 30%） <asp:TextBox ID="tbPrice" runat="server" />
            <asp:Button ID="btAddPay" runat="server" Text="添加付款计划" OnClick="BtAddPayClick" ValidationGroup="pay" />
        </asp:Panel></td></tr>
        <tr><td>合同编号</td><td><asp:TextBox ID="tbConotherid" runat="server" /> <asp:RegularExpressionValidator ID="RegularExpressionValidator33" runat="server" ControlToValidate="tbConotherid" ValidationGroup="sign" ValidationExpression="^[\s\S]{0,50}$" Display="Dynamic" ErrorMessage="不超过50字" /></td></tr>
        <tr><td>签订人</td><td><asp:TextBox ID="tbSignname" runat="server" /> <asp:RegularExpressionValidator ID="RegularExpressionValidator34" runat="server" ControlToValidate="tbSignname" ValidationGroup="sign" ValidationExpression="^[\s\S]{0,50}$" Display="Dynamic" ErrorMessage="不超过50字" /></td></tr>
        <tr><td>签订日期</td><td><asp:TextBox ID="tbSigndate" runat="server" /> <asp:RegularExpressionValidator ID="RegularExpressionValidator19" runat="server" ControlToValidate="tbSigndate" ValidationGroup="sign" ValidationExpression="^\d{4}-\d{1,2}-\d{1,2}( [\d:]+)?$" Display="Dynamic" ErrorMessage="日期格式为 2024-01-31" /></td></tr>
        <tr><td><asp:Label ID="lb1" runat="server" Text="结束日期" /></td><td><asp:TextBox ID="tbEnddate" runat="server" /> <asp:RegularExpressionValidator ID="RegularExpressionValidator5" runat="server" ControlToValidate="tbEnddate" ValidationGroup="sign" ValidationExpression="^\d{4}-\d{1,2}-\d{1,2}( [\d:]+)?$" Display="Dynamic" ErrorMessage="日期格式为 2024-01-31" /></td></tr>
        <tr><td>操作</td><td><asp:DropDownList ID="ddlState" runat="server" AutoPostBack="true" OnSelectedIndexChanged="DdlStateSelectedIndexChanged"><asp:ListItem Value="审批通过" Text="保存" /><asp:ListItem Value="完成" Text="签订完成" /></asp:DropDownList>
            <asp:CheckBox ID="CheckBox1" runat="server" Text="将供应商加入本部门供应商库" Visible="false" />
            <asp:Button ID="btAddNotice" runat="server" Text="确定" OnClick="BtAddNoticeClick" ValidationGroup="sign" /></td></tr>
    </table>
</div>
</form>
</body>
</html>
