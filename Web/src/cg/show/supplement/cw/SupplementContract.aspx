<%@ Page Language="C#" AutoEventWireup="true" CodeBehind="SupplementContract.aspx.cs" Inherits="Web.cg.show.supplement.cw.SupplementContract" %>
<!DOCTYPE html>
<html>
<head id="Head1" runat="server"><meta charset="utf-8" /><title>补录：合同</title><link rel="stylesheet" href="/css/site.css" /></head>
<body>
<form id="fom" runat="server">
<div id="zong" runat="server">
    <h3>补录：合同</h3>
    <table>
        <tr><td>编号</td><td><asp:Label ID="lbAppiouid" runat="server" />　部门：<asp:Label ID="lbDepartment" runat="server" />　采购人：<asp:Label ID="lbManager" runat="server" /> <asp:Label ID="lbManagerName" runat="server" /></td></tr>
        <tr><td>项目名称</td><td><asp:Label ID="lbTitle" runat="server" /></td></tr>
        <tr><td>供应商</td><td><asp:TextBox ID="tbCompany" runat="server" Width="300" /> <asp:DropDownList ID="ddlEnterprise" runat="server" AutoPostBack="true" OnSelectedIndexChanged="DdlEnterpriseSelectedIndexChanged" />
            <asp:CheckBox ID="CheckBox1" runat="server" Text="加入本部门供应商库" Visible="false" /> <asp:RegularExpressionValidator ID="RegularExpressionValidator29" runat="server" ControlToValidate="tbCompany" ValidationGroup="main" ValidationExpression="^[\s\S]{0,100}$" Display="Dynamic" ErrorMessage="不超过100字" /> <asp:RequiredFieldValidator ID="RequiredFieldValidator1" runat="server" ControlToValidate="tbCompany" ValidationGroup="main" Display="Dynamic" ErrorMessage="请填写供应商" /></td></tr>
        <tr><td>联系人</td><td><asp:TextBox ID="tbLiaison" runat="server" /> <asp:RegularExpressionValidator ID="RegularExpressionValidator1" runat="server" ControlToValidate="tbLiaison" ValidationGroup="main" ValidationExpression="^[\s\S]{0,50}$" Display="Dynamic" ErrorMessage="不超过50字" /></td></tr>
        <tr><td>地址</td><td><asp:TextBox ID="tbAddress" runat="server" Width="300" /> <asp:RegularExpressionValidator ID="RegularExpressionValidator30" runat="server" ControlToValidate="tbAddress" ValidationGroup="main" ValidationExpression="^[\s\S]{0,100}$" Display="Dynamic" ErrorMessage="不超过100字" /></td></tr>
        <tr><td>电话</td><td><asp:TextBox ID="tbTel" runat="server" /> <asp:RegularExpressionValidator ID="RegularExpressionValidator2" runat="server" ControlToValidate="tbTel" ValidationGroup="main" ValidationExpression="^[0-9\-+() ]{0,20}$" Display="Dynamic" ErrorMessage="电话格式有误" /></td></tr>
        <tr><td>邮箱</td><td><asp:TextBox ID="tbEmail" runat="server" /> <asp:RegularExpressionValidator ID="RegularExpressionValidator3" runat="server" ControlToValidate="tbEmail" ValidationGroup="main" ValidationExpression="^([\w.\-]+@[\w\-]+(\.[\w\-]+)+)?$" Display="Dynamic" ErrorMessage="邮箱格式有误" /> <asp:RegularExpressionValidator ID="RegularExpressionValidator14" runat="server" ControlToValidate="tbEmail" ValidationGroup="main" ValidationExpression="^[\s\S]{0,100}$" Display="Dynamic" ErrorMessage="不超过100字" /></td></tr>
        <tr><td>营业执照号</td><td><asp:TextBox ID="tbBusinesslicense" runat="server" /> <asp:RegularExpressionValidator ID="RegularExpressionValidator31" runat="server" ControlToValidate="tbBusinesslicense" ValidationGroup="main" ValidationExpression="^[\s\S]{0,50}$" Display="Dynamic" ErrorMessage="不超过50字" /></td></tr>
        <tr><td>合同金额（元）</td><td><asp:TextBox ID="tbPrice" runat="server" /> <asp:Label ID="amountBig" runat="server" /> <asp:RegularExpressionValidator ID="RegularExpressionValidator20" runat="server" ControlToValidate="tbPrice" ValidationGroup="main" ValidationExpression="^\d+(\.\d{1,2})?$" Display="Dynamic" ErrorMessage="金额为数字" /> <asp:RequiredFieldValidator ID="RequiredFieldValidator2" runat="server" ControlToValidate="tbPrice" ValidationGroup="main" Display="Dynamic" ErrorMessage="请填写合同金额" /></td></tr>
        <tr><td>固定价格</td><td><asp:RadioButtonList ID="RblFixedPrice" runat="server" RepeatDirection="Horizontal"><asp:ListItem Value="是" /><asp:ListItem Value="否" /></asp:RadioButtonList></td></tr>
        <tr><td>需要验收</td><td><asp:RadioButtonList ID="rblCheckstate" runat="server" RepeatDirection="Horizontal" AutoPostBack="true" OnSelectedIndexChanged="RblCheckstateSelectedIndexChanged"><asp:ListItem Value="是" /><asp:ListItem Value="否" /></asp:RadioButtonList></td></tr>
        <tr><td>需要审计</td><td><asp:RadioButtonList ID="RblAudit" runat="server" RepeatDirection="Horizontal"><asp:ListItem Value="是" /><asp:ListItem Value="否" /></asp:RadioButtonList></td></tr>
        <tr><td>合同文本</td><td><asp:FileUpload ID="FileUpload1" runat="server" /> <asp:Button ID="btUpload" runat="server" Text="上传" OnClick="BtUploadClick" CausesValidation="false" />
        <asp:Label ID="lbFileNameList" runat="server" Text="附件（勾选保留）：" Visible="false" />
        <asp:CheckBoxList ID="cblFileList" runat="server" RepeatDirection="Horizontal" /></td></tr>
        <tr><td>付款计划</td><td>已计划 <asp:Label ID="LbPriceA" runat="server" Text="0" /> 元（<asp:Label ID="LbPriceB" runat="server" Text="0" />%），未计划 <asp:Label ID="LbPriceC" runat="server" Text="0" /> 元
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
            <asp:Panel ID="Panel1" runat="server" Visible="false">
                付款日期 <asp:TextBox ID="tbPayDate" runat="server" /> <asp:RegularExpressionValidator ID="RegularExpressionValidator35" runat="server" ControlToValidate="tbPayDate" ValidationGroup="pay" ValidationExpression="^\d{4}-\d{1,2}-\d{1,2}( [\d:]+)?$" Display="Dynamic" ErrorMessage="日期格式为 2024-01-31" />
                比例或金额（如 30% 或 3000） <asp:TextBox ID="TextBox1" runat="server" />
                <asp:Button ID="btAddPay" runat="server" Text="添加付款计划" OnClick="BtAddPayClick" ValidationGroup="pay" />
            </asp:Panel></td></tr>
        <tr><td>授权签字人</td><td><asp:TextBox ID="tbConsigner" runat="server" /> <asp:RegularExpressionValidator ID="RegularExpressionValidator4" runat="server" ControlToValidate="tbConsigner" ValidationGroup="main" ValidationExpression="^[\s\S]{0,50}$" Display="Dynamic" ErrorMessage="不超过50字" /></td></tr>
        <tr><td>开户银行</td><td><asp:TextBox ID="tbDepositbank" runat="server" /> <asp:RegularExpressionValidator ID="RegularExpressionValidator5" runat="server" ControlToValidate="tbDepositbank" ValidationGroup="main" ValidationExpression="^[\s\S]{0,50}$" Display="Dynamic" ErrorMessage="不超过50字" /></td></tr>
        <tr><td>银行账号</td><td><asp:TextBox ID="tbBankaccount" runat="server" /> <asp:RegularExpressionValidator ID="RegularExpressionValidator32" runat="server" ControlToValidate="tbBankaccount" ValidationGroup="main" ValidationExpression="^[\s\S]{0,50}$" Display="Dynamic" ErrorMessage="不超过50字" /></td></tr>
        <tr><td>合同编号</td><td><asp:TextBox ID="tbConotherid" runat="server" /> <asp:RegularExpressionValidator ID="RegularExpressionValidator33" runat="server" ControlToValidate="tbConotherid" ValidationGroup="main" ValidationExpression="^[\s\S]{0,50}$" Display="Dynamic" ErrorMessage="不超过50字" /></td></tr>
        <tr><td>签订人</td><td><asp:TextBox ID="tbSignname" runat="server" /> <asp:RegularExpressionValidator ID="RegularExpressionValidator34" runat="server" ControlToValidate="tbSignname" ValidationGroup="main" ValidationExpression="^[\s\S]{0,50}$" Display="Dynamic" ErrorMessage="不超过50字" /></td></tr>
        <tr><td>签订日期</td><td><asp:TextBox ID="tbSigndate" runat="server" /></td></tr>
        <tr><td><asp:Label ID="lb1" runat="server" Text="结束日期" /></td><td><asp:TextBox ID="tbEnddate" runat="server" /> <asp:RegularExpressionValidator ID="RegularExpressionValidator19" runat="server" ControlToValidate="tbEnddate" ValidationGroup="main" ValidationExpression="^\d{4}-\d{1,2}-\d{1,2}( [\d:]+)?$" Display="Dynamic" ErrorMessage="日期格式为 2024-01-31" /> <asp:RegularExpressionValidator ID="RegularExpressionValidator6" runat="server" ControlToValidate="tbEnddate" ValidationGroup="main" ValidationExpression="^[\s\S]{0,30}$" Display="Dynamic" ErrorMessage="日期过长" /> <asp:RequiredFieldValidator ID="RequiredFieldValidator3" runat="server" ControlToValidate="tbEnddate" ValidationGroup="enddate" Display="Dynamic" ErrorMessage="请填写结束日期" /></td></tr>
        <tr><td></td><td><asp:Button ID="btAddNotice" runat="server" Text="保存并下一步" OnClick="BtAddNoticeClick" ValidationGroup="main" /></td></tr>
    </table>
</div>
</form>
</body>
</html>
