<%@ Page Language="C#" AutoEventWireup="true" CodeBehind="ContractEdit1.aspx.cs" Inherits="Web.cg.show.contact.ContractEdit1" %>
<!DOCTYPE html>
<html>
<head id="Head1" runat="server"><meta charset="utf-8" /><title>合同编辑</title><link rel="stylesheet" href="/css/site.css" /></head>
<body>
<form id="fom" runat="server">
<div id="zong" runat="server">
    <div><asp:LinkButton ID="linklist" runat="server" Text="返回列表" OnClick="LinkListClick" CausesValidation="false" /></div>
    <h3>合同条款</h3>
    <table>
        <tr><td>编号</td><td><asp:Label ID="lbConid" runat="server" />　部门：<asp:Label ID="lbDepartment" runat="server" /></td></tr>
        <tr><td>合同名称</td><td><asp:TextBox ID="tbConname" runat="server" Width="300" />
            <asp:RequiredFieldValidator ID="RequiredFieldValidator9" runat="server" ControlToValidate="tbConname" ValidationGroup="con" Display="Dynamic" ErrorMessage="请填写合同名称" /> <asp:RegularExpressionValidator ID="RegularExpressionValidator28" runat="server" ControlToValidate="tbConname" ValidationGroup="con" ValidationExpression="^[\s\S]{0,100}$" Display="Dynamic" ErrorMessage="不超过100字" /></td></tr>
        <tr><td>供应商</td><td><asp:TextBox ID="tbCompany" runat="server" Width="300" /> <asp:DropDownList ID="ddlEnterprise" runat="server" AutoPostBack="true" OnSelectedIndexChanged="DdlEnterpriseSelectedIndexChanged" Visible="false" /> <asp:RegularExpressionValidator ID="RegularExpressionValidator29" runat="server" ControlToValidate="tbCompany" ValidationGroup="con" ValidationExpression="^[\s\S]{0,100}$" Display="Dynamic" ErrorMessage="不超过100字" /></td></tr>
        <tr><td>联系人</td><td><asp:TextBox ID="tbLiaison" runat="server" /> <asp:RegularExpressionValidator ID="RegularExpressionValidator32" runat="server" ControlToValidate="tbLiaison" ValidationGroup="con" ValidationExpression="^[\s\S]{0,50}$" Display="Dynamic" ErrorMessage="不超过50字" /></td></tr>
        <tr><td>地址</td><td><asp:TextBox ID="tbAddress" runat="server" Width="300" /> <asp:RegularExpressionValidator ID="RegularExpressionValidator30" runat="server" ControlToValidate="tbAddress" ValidationGroup="con" ValidationExpression="^[\s\S]{0,100}$" Display="Dynamic" ErrorMessage="不超过100字" /></td></tr>
        <tr><td>电话</td><td><asp:TextBox ID="tbTel" runat="server" /> <asp:RegularExpressionValidator ID="RegularExpressionValidator2" runat="server" ControlToValidate="tbTel" ValidationGroup="con" ValidationExpression="^[0-9\-+() ]{0,20}$" Display="Dynamic" ErrorMessage="电话格式有误" /></td></tr>
        <tr><td>邮箱</td><td><asp:TextBox ID="tbEmail" runat="server" /> <asp:RegularExpressionValidator ID="RegularExpressionValidator3" runat="server" ControlToValidate="tbEmail" ValidationGroup="con" ValidationExpression="^([\w.\-]+@[\w\-]+(\.[\w\-]+)+)?$" Display="Dynamic" ErrorMessage="邮箱格式有误" /> <asp:RegularExpressionValidator ID="RegularExpressionValidator14" runat="server" ControlToValidate="tbEmail" ValidationGroup="con" ValidationExpression="^[\s\S]{0,100}$" Display="Dynamic" ErrorMessage="不超过100字" /></td></tr>
        <tr><td>营业执照号</td><td><asp:TextBox ID="tbBusinesslicense" runat="server" /> <asp:RegularExpressionValidator ID="RegularExpressionValidator31" runat="server" ControlToValidate="tbBusinesslicense" ValidationGroup="con" ValidationExpression="^[\s\S]{0,50}$" Display="Dynamic" ErrorMessage="不超过50字" /></td></tr>
        <tr><td>合同草案</td><td><asp:FileUpload ID="FileUpload1" runat="server" /> <asp:Button ID="btUpload" runat="server" Text="上传" OnClick="BtUploadClick" CausesValidation="false" />
        <asp:Label ID="lbFileNameList" runat="server" Text="附件（勾选保留）：" Visible="false" />
        <asp:CheckBoxList ID="cblFileList" runat="server" RepeatDirection="Horizontal" /></td></tr>
        <tr><td>合同金额（元）</td><td><asp:TextBox ID="tbPrice" runat="server" /> <asp:Label ID="amountBig" runat="server" /> <asp:RegularExpressionValidator ID="RegularExpressionValidator20" runat="server" ControlToValidate="tbPrice" ValidationGroup="con" ValidationExpression="^\d+(\.\d{1,2})?$" Display="Dynamic" ErrorMessage="金额为数字" /></td></tr>
        <tr><td>固定价格</td><td><asp:RadioButtonList ID="RblFixedPrice" runat="server" RepeatDirection="Horizontal"><asp:ListItem Value="是" /><asp:ListItem Value="否" /></asp:RadioButtonList></td></tr>
        <tr><td>需要验收</td><td><asp:RadioButtonList ID="rblCheckstate" runat="server" RepeatDirection="Horizontal"><asp:ListItem Value="是" /><asp:ListItem Value="否" /></asp:RadioButtonList></td></tr>
        <tr><td>需要审计</td><td><asp:RadioButtonList ID="RblAudit" runat="server" RepeatDirection="Horizontal"><asp:ListItem Value="是" /><asp:ListItem Value="否" /></asp:RadioButtonList></td></tr>
        <tr><td>操作</td><td><asp:DropDownList ID="ddlState" runat="server"><asp:ListItem Value="编辑" Text="保存" /><asp:ListItem Value="待审核" Text="提交审核" /></asp:DropDownList>
            <asp:Button ID="btAddNotice" runat="server" Text="确定" OnClick="BtAddNoticeClick" ValidationGroup="con" /></td></tr>
    </table>
</div>
</form>
</body>
</html>
