<%@ Page Language="C#" AutoEventWireup="true" CodeBehind="SupplementBid.aspx.cs" Inherits="Web.cg.show.supplement.cg.SupplementBid" %>
<!DOCTYPE html>
<html>
<head id="Head1" runat="server"><meta charset="utf-8" /><title></title><link rel="stylesheet" href="/css/site.css" /></head>
<body>
<form id="fom" runat="server">
    <div id="zong" runat="server"></div>
    <asp:Label ID="lbAppiouid" runat="server" />
    <asp:Label ID="lbDepartment" runat="server" />
    <asp:TextBox ID="tbTitle" runat="server" />
    <asp:RequiredFieldValidator ID="RequiredFieldValidator9" runat="server" ControlToValidate="tbTitle" Display="Dynamic" ErrorMessage="*" />
    <asp:DropDownList ID="ddlBidagent" runat="server" OnSelectedIndexChanged="DdlBidagentSelectedIndexChanged" AutoPostBack="true" />
    <asp:Button ID="btAddBidAgent" runat="server" Text="btAddBidAgent" OnClick="BtAddBidAgentClick" />
    <asp:TextBox ID="tbContacts" runat="server" />
    <asp:RegularExpressionValidator ID="RegularExpressionValidator28" runat="server" ControlToValidate="tbContacts" ValidationExpression=".*" Display="Dynamic" ErrorMessage="*" />
    <asp:TextBox ID="tbBidagenttel" runat="server" />
    <asp:RegularExpressionValidator ID="RegularExpressionValidator2" runat="server" ControlToValidate="tbBidagenttel" ValidationExpression=".*" Display="Dynamic" ErrorMessage="*" />
    <asp:TextBox ID="tbBidagentemail" runat="server" />
    <asp:RegularExpressionValidator ID="RegularExpressionValidator3" runat="server" ControlToValidate="tbBidagentemail" ValidationExpression=".*" Display="Dynamic" ErrorMessage="*" />
    <asp:RegularExpressionValidator ID="RegularExpressionValidator10" runat="server" ControlToValidate="tbBidagentemail" ValidationExpression=".*" Display="Dynamic" ErrorMessage="*" />
    <asp:TextBox ID="tbBidnoticeid" runat="server" />
    <asp:RegularExpressionValidator ID="RegularExpressionValidator27" runat="server" ControlToValidate="tbBidnoticeid" ValidationExpression=".*" Display="Dynamic" ErrorMessage="*" />
    <asp:FileUpload ID="FileUpload1" runat="server" />
    <asp:Button ID="btUpload" runat="server" Text="btUpload" OnClick="BtUploadClick" />
    <asp:Label ID="lbFileNameList" runat="server" />
    <asp:CheckBoxList ID="cblFileList" runat="server" />
    <asp:TextBox ID="tbBidweb" runat="server" />
    <asp:TextBox ID="tbBiddatestar" runat="server" />
    <asp:RegularExpressionValidator ID="RegularExpressionValidator5" runat="server" ControlToValidate="tbBiddatestar" ValidationExpression=".*" Display="Dynamic" ErrorMessage="*" />
    <asp:TextBox ID="tbBidopendate" runat="server" />
    <asp:RegularExpressionValidator ID="RegularExpressionValidator6" runat="server" ControlToValidate="tbBidopendate" ValidationExpression=".*" Display="Dynamic" ErrorMessage="*" />
    <asp:TextBox ID="tbWinbider" runat="server" />
    <asp:RequiredFieldValidator ID="RequiredFieldValidator3" runat="server" ControlToValidate="tbWinbider" Display="Dynamic" ErrorMessage="*" />
    <asp:TextBox ID="tbWinbidprice" runat="server" />
    <asp:Label ID="amountBig" runat="server" />
    <asp:RegularExpressionValidator ID="RegularExpressionValidator17" runat="server" ControlToValidate="tbWinbidprice" ValidationExpression=".*" Display="Dynamic" ErrorMessage="*" />
    <asp:RequiredFieldValidator ID="RequiredFieldValidator4" runat="server" ControlToValidate="tbWinbidprice" Display="Dynamic" ErrorMessage="*" />
    <asp:FileUpload ID="FileUpload2" runat="server" />
    <asp:Button ID="btUpload2" runat="server" Text="btUpload2" OnClick="BtUpload2Click" />
    <asp:Label ID="lbFileNameList2" runat="server" />
    <asp:CheckBoxList ID="cblWinFilelist" runat="server" />
    <asp:Button ID="btAddNotice" runat="server" Text="btAddNotice" OnClick="BtAddNoticeClick" />
</form>
</body>
</html>
