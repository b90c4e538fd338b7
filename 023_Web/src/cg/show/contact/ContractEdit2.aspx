<%@ Page Language="C#" AutoEventWireup="true" CodeBehind="ContractEdit2.aspx.cs" Inherits="Web.cg.show.contact.ContractEdit2" %>
<!DOCTYPE html>
<html>
<head id="Head1" runat="server"><meta charset="utf-8" /><title></title><link rel="stylesheet" href="/css/site.css" /></head>
<body>
<form id="fom" runat="server">
    <div id="zong" runat="server"></div>
    <asp:LinkButton ID="linklist" runat="server" Text="linklist" OnClick="LinkListClick" />
    <asp:Label ID="lbConid" runat="server" />
    <asp:Label ID="lbConname" runat="server" />
    <asp:BulletedList ID="blContractPlan" runat="server" OnClick="BlContractPlanClick" />
    <asp:Label ID="lbPrice" runat="server" />
    <asp:Label ID="lbNumChinese" runat="server" />
    <asp:Label ID="LbFixedPrice" runat="server" />
    <asp:Label ID="lbCheckState" runat="server" />
    <asp:Label ID="LbAudit" runat="server" />
    <asp:Label ID="lbCompany" runat="server" />
    <asp:Label ID="lbBusinesslicense" runat="server" />
    <asp:Label ID="lbLiaison" runat="server" />
    <asp:Label ID="lbTel" runat="server" />
    <asp:Label ID="lbEmail" runat="server" />
    <asp:Label ID="lbAddress" runat="server" />
    <asp:TextBox ID="tbConsigner" runat="server" />
    <asp:RegularExpressionValidator ID="RegularExpressionValidator30" runat="server" ControlToValidate="tbConsigner" ValidationExpression=".*" Display="Dynamic" ErrorMessage="*" />
    <asp:TextBox ID="tbDepositbank" runat="server" />
    <asp:RegularExpressionValidator ID="RegularExpressionValidator31" runat="server" ControlToValidate="tbDepositbank" ValidationExpression=".*" Display="Dynamic" ErrorMessage="*" />
    <asp:TextBox ID="tbBankaccount" runat="server" />
    <asp:RegularExpressionValidator ID="RegularExpressionValidator32" runat="server" ControlToValidate="tbBankaccount" ValidationExpression=".*" Display="Dynamic" ErrorMessage="*" />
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
    <asp:TextBox ID="tbPrice" runat="server" />
    <asp:Button ID="btAddPay" runat="server" Text="btAddPay" OnClick="BtAddPayClick" />
    <asp:TextBox ID="tbConotherid" runat="server" />
    <asp:RegularExpressionValidator ID="RegularExpressionValidator33" runat="server" ControlToValidate="tbConotherid" ValidationExpression=".*" Display="Dynamic" ErrorMessage="*" />
    <asp:TextBox ID="tbSignname" runat="server" />
    <asp:RegularExpressionValidator ID="RegularExpressionValidator34" runat="server" ControlToValidate="tbSignname" ValidationExpression=".*" Display="Dynamic" ErrorMessage="*" />
    <asp:TextBox ID="tbSigndate" runat="server" />
    <asp:Label ID="lb1" runat="server" />
    <asp:TextBox ID="tbEnddate" runat="server" />
    <asp:RegularExpressionValidator ID="RegularExpressionValidator19" runat="server" ControlToValidate="tbEnddate" ValidationExpression=".*" Display="Dynamic" ErrorMessage="*" />
    <asp:RegularExpressionValidator ID="RegularExpressionValidator5" runat="server" ControlToValidate="tbEnddate" ValidationExpression=".*" Display="Dynamic" ErrorMessage="*" />
    <asp:DropDownList ID="ddlState" runat="server" OnSelectedIndexChanged="DdlStateSelectedIndexChanged" AutoPostBack="true" />
    <asp:CheckBox ID="CheckBox1" runat="server" />
    <asp:Button ID="btAddNotice" runat="server" Text="btAddNotice" OnClick="BtAddNoticeClick" />
</form>
</body>
</html>
