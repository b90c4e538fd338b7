<%@ Page Language="C#" AutoEventWireup="true" CodeBehind="ContractEdit1.aspx.cs" Inherits="Web.cg.show.contact.ContractEdit1" %>
<!DOCTYPE html>
<html>
<head id="Head1" runat="server"><meta charset="utf-8" /><title></title><link rel="stylesheet" href="/css/site.css" /></head>
<body>
<form id="fom" runat="server">
    <div id="zong" runat="server"></div>
    <asp:LinkButton ID="linklist" runat="server" Text="linklist" OnClick="LinkListClick" />
    <asp:Label ID="lbConid" runat="server" />
    <asp:Label ID="lbDepartment" runat="server" />
    <asp:TextBox ID="tbConname" runat="server" />
    <asp:RequiredFieldValidator ID="RequiredFieldValidator9" runat="server" ControlToValidate="tbConname" Display="Dynamic" ErrorMessage="*" />
    <asp:RegularExpressionValidator ID="RegularExpressionValidator28" runat="server" ControlToValidate="tbConname" ValidationExpression=".*" Display="Dynamic" ErrorMessage="*" />
    <asp:TextBox ID="tbCompany" runat="server" />
    <asp:DropDownList ID="ddlEnterprise" runat="server" OnSelectedIndexChanged="DdlEnterpriseSelectedIndexChanged" AutoPostBack="true" />
    <asp:RegularExpressionValidator ID="RegularExpressionValidator29" runat="server" ControlToValidate="ddlEnterprise" ValidationExpression=".*" Display="Dynamic" ErrorMessage="*" />
    <asp:TextBox ID="tbLiaison" runat="server" />
    <asp:RegularExpressionValidator ID="RegularExpressionValidator32" runat="server" ControlToValidate="tbLiaison" ValidationExpression=".*" Display="Dynamic" ErrorMessage="*" />
    <asp:TextBox ID="tbAddress" runat="server" />
    <asp:RegularExpressionValidator ID="RegularExpressionValidator30" runat="server" ControlToValidate="tbAddress" ValidationExpression=".*" Display="Dynamic" ErrorMessage="*" />
    <asp:TextBox ID="tbTel" runat="server" />
    <asp:RegularExpressionValidator ID="RegularExpressionValidator2" runat="server" ControlToValidate="tbTel" ValidationExpression=".*" Display="Dynamic" ErrorMessage="*" />
    <asp:TextBox ID="tbEmail" runat="server" />
    <asp:RegularExpressionValidator ID="RegularExpressionValidator3" runat="server" ControlToValidate="tbEmail" ValidationExpression=".*" Display="Dynamic" ErrorMessage="*" />
    <asp:RegularExpressionValidator ID="RegularExpressionValidator14" runat="server" ControlToValidate="tbEmail" ValidationExpression=".*" Display="Dynamic" ErrorMessage="*" />
    <asp:TextBox ID="tbBusinesslicense" runat="server" />
    <asp:RegularExpressionValidator ID="RegularExpressionValidator31" runat="server" ControlToValidate="tbBusinesslicense" ValidationExpression=".*" Display="Dynamic" ErrorMessage="*" />
    <asp:FileUpload ID="FileUpload1" runat="server" />
    <asp:Button ID="btUpload" runat="server" Text="btUpload" OnClick="BtUploadClick" />
    <asp:Label ID="lbFileNameList" runat="server" />
    <asp:CheckBoxList ID="cblFileList" runat="server" />
    <asp:TextBox ID="tbPrice" runat="server" />
    <asp:Label ID="amountBig" runat="server" />
    <asp:RegularExpressionValidator ID="RegularExpressionValidator20" runat="server" ControlToValidate="tbPrice" ValidationExpression=".*" Display="Dynamic" ErrorMessage="*" />
    <asp:RadioButtonList ID="RblFixedPrice" runat="server" />
    <asp:RadioButtonList ID="rblCheckstate" runat="server" />
    <asp:RadioButtonList ID="RblAudit" runat="server" />
    <asp:DropDownList ID="ddlState" runat="server" />
    <asp:Button ID="btAddNotice" runat="server" Text="btAddNotice" OnClick="BtAddNoticeClick" />
</form>
</body>
</html>
