<%@ Page Language="C#" AutoEventWireup="true" CodeBehind="adsPubliccgsupplementSupplementContract.aspx.cs" Inherits="Web.cg.show.supplement.cwgl.SupplementContract" %>
<!DOCTYPE html>
<html>
<head id="Head1" runat="server"><meta charset="utf-8" /><title></title><link rel="stylesheet" href="/css/site.css" /></head>
<body>
<form id="fom" runat="server">
    <div id="zong" runat="server"></div>
    <asp:Label ID="lbAppiouid" runat="server" />
    <asp:Label ID="lbManager" runat="server" />
    <asp:Label ID="lbManagerName" runat="server" />
    <asp:Label ID="lbDepartment" runat="server" />
    <asp:Label ID="lbTitle" runat="server" />
    <asp:TextBox ID="tbCompany" runat="server" />
    <asp:DropDownList ID="ddlEnterprise" runat="server" OnSelectedIndexChanged="DdlEnterpriseSelectedIndexChanged" AutoPostBack="true" />
    <asp:CheckBox ID="CheckBox1" runat="server" />
    <asp:RegularExpressionValidator ID="RegularExpressionValidator29" runat="server" ControlToValidate="ddlEnterprise" ValidationExpression=".*" Display="Dynamic" ErrorMessage="*" />
    <asp:RequiredFieldValidator ID="RequiredFieldValidator1" runat="server" ControlToValidate="ddlEnterprise" Display="Dynamic" ErrorMessage="*" />
    <asp:TextBox ID="tbLiaison" runat="server" />
    <asp:RegularExpressionValidator ID="RegularExpressionValidator1" runat="server" ControlToValidate="tbLiaison" ValidationExpression=".*" Display="Dynamic" ErrorMessage="*" />
    <asp:TextBox ID="tbAddress" runat="server" />
    <asp:RegularExpressionValidator ID="RegularExpressionValidator30" runat="server" ControlToValidate="tbAddress" ValidationExpression=".*" Display="Dynamic" ErrorMessage="*" />
    <asp:TextBox ID="tbTel" runat="server" />
    <asp:RegularExpressionValidator ID="RegularExpressionValidator2" runat="server" ControlToValidate="tbTel" ValidationExpression=".*" Display="Dynamic" ErrorMessage="*" />
    <asp:TextBox ID="tbEmail" runat="server" />
    <asp:RegularExpressionValidator ID="RegularExpressionValidator3" runat="server" ControlToValidate="tbEmail" ValidationExpression=".*" Display="Dynamic" ErrorMessage="*" />
    <asp:RegularExpressionValidator ID="RegularExpressionValidator14" runat="server" ControlToValidate="tbEmail" ValidationExpression=".*" Display="Dynamic" ErrorMessage="*" />
    <asp:TextBox ID="tbBusinesslicense" runat="server" />
    <asp:RegularExpressionValidator ID="RegularExpressionValidator31" runat="server" ControlToValidate="tbBusinesslicense" ValidationExpression=".*" Display="Dynamic" ErrorMessage="*" />
    <asp:TextBox ID="tbPrice" runat="server" />
    <asp:Label ID="amountBig" runat="server" />
    <asp:RegularExpressionValidator ID="RegularExpressionValidator20" runat="server" ControlToValidate="tbPrice" ValidationExpression=".*" Display="Dynamic" ErrorMessage="*" />
    <asp:RequiredFieldValidator ID="RequiredFieldValidator2" runat="server" ControlToValidate="tbPrice" Display="Dynamic" ErrorMessage="*" />
    <asp:RadioButtonList ID="RblFixedPrice" runat="server" />
    <asp:RadioButtonList ID="rblCheckstate" runat="server" OnSelectedIndexChanged="RblCheckstateSelectedIndexChanged" AutoPostBack="true" />
    <asp:RadioButtonList ID="RblAudit" runat="server" />
    <asp:FileUpload ID="FileUpload1" runat="server" />
    <asp:Button ID="btUpload" runat="server" Text="btUpload" OnClick="BtUploadClick" />
    <asp:Label ID="lbFileNameList" runat="server" />
    <asp:CheckBoxList ID="cblFileList" runat="server" />
    <asp:Label ID="LbPriceA" runat="server" />
    <asp:Label ID="LbPriceB" runat="server" />
    <asp:Label ID="LbPriceC" runat="server" />
    <asp:GridView ID="GridView1" runat="server" OnRowDeleting="GridView1RowDeleting" OnRowCreated="GridView1RowCreated" />
    <asp:Panel ID="Panel1" runat="server" />
    <asp:TextBox ID="tbPayDate" runat="server" />
    <asp:RegularExpressionValidator ID="RegularExpressionValidator35" runat="server" ControlToValidate="tbPayDate" ValidationExpression=".*" Display="Dynamic" ErrorMessage="*" />
    <asp:TextBox ID="TextBox1" runat="server" />
    <asp:Button ID="btAddPay" runat="server" Text="btAddPay" OnClick="BtAddPayClick" />
    <asp:TextBox ID="tbConsigner" runat="server" />
    <asp:RegularExpressionValidator ID="RegularExpressionValidator4" runat="server" ControlToValidate="tbConsigner" ValidationExpression=".*" Display="Dynamic" ErrorMessage="*" />
    <asp:TextBox ID="tbDepositbank" runat="server" />
    <asp:RegularExpressionValidator ID="RegularExpressionValidator5" runat="server" ControlToValidate="tbDepositbank" ValidationExpression=".*" Display="Dynamic" ErrorMessage="*" />
    <asp:TextBox ID="tbBankaccount" runat="server" />
    <asp:RegularExpressionValidator ID="RegularExpressionValidator32" runat="server" ControlToValidate="tbBankaccount" ValidationExpression=".*" Display="Dynamic" ErrorMessage="*" />
    <asp:TextBox ID="tbConotherid" runat="server" />
    <asp:RegularExpressionValidator ID="RegularExpressionValidator33" runat="server" ControlToValidate="tbConotherid" ValidationExpression=".*" Display="Dynamic" ErrorMessage="*" />
    <asp:TextBox ID="tbSignname" runat="server" />
    <asp:RegularExpressionValidator ID="RegularExpressionValidator34" runat="server" ControlToValidate="tbSignname" ValidationExpression=".*" Display="Dynamic" ErrorMessage="*" />
    <asp:TextBox ID="tbSigndate" runat="server" />
    <asp:Label ID="lb1" runat="server" />
    <asp:TextBox ID="tbEnddate" runat="server" />
    <asp:RegularExpressionValidator ID="RegularExpressionValidator19" runat="server" ControlToValidate="tbEnddate" ValidationExpression=".*" Display="Dynamic" ErrorMessage="*" />
    <asp:RegularExpressionValidator ID="RegularExpressionValidator6" runat="server" ControlToValidate="tbEnddate" ValidationExpression=".*" Display="Dynamic" ErrorMessage="*" />
    <asp:RequiredFieldValidator ID="RequiredFieldValidator3" runat="server" ControlToValidate="tbEnddate" Display="Dynamic" ErrorMessage="*" />
    <asp:Button ID="btAddNotice" runat="server" Text="btAddNotice" OnClick="BtAddNoticeClick" />
</form>
</body>
</html>
