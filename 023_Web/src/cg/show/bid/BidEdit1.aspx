<%@ Page Language="C#" AutoEventWireup="true" CodeBehind="BidEdit1.aspx.cs" Inherits="Web.cg.show.bid.BidEdit1" %>
<!DOCTYPE html>
<html>
<head id="Head1" runat="server"><meta charset="utf-8" /><title></title><link rel="stylesheet" href="/css/site.css" /></head>
<body>
<form id="fom" runat="server">
    <div id="zong" runat="server"></div>
    <asp:LinkButton ID="linklist" runat="server" Text="linklist" />
    <asp:Label ID="lbBidid" runat="server" />
    <asp:Label ID="lbDepartment" runat="server" />
    <asp:TextBox ID="tbTitle" runat="server" />
    <asp:RequiredFieldValidator ID="RequiredFieldValidator9" runat="server" ControlToValidate="tbTitle" Display="Dynamic" ErrorMessage="*" />
    <asp:RegularExpressionValidator ID="RegularExpressionValidator8" runat="server" ControlToValidate="tbTitle" ValidationExpression=".*" Display="Dynamic" ErrorMessage="*" />
    <asp:DropDownList ID="ddlBidagent" runat="server" OnSelectedIndexChanged="DdlBidagentSelectedIndexChanged" AutoPostBack="true" />
    <asp:Button ID="btAddBidAgent" runat="server" Text="btAddBidAgent" OnClick="BtAddBidAgentClick" />
    <asp:TextBox ID="tbContacts" runat="server" />
    <asp:RegularExpressionValidator ID="RegularExpressionValidator28" runat="server" ControlToValidate="tbContacts" ValidationExpression=".*" Display="Dynamic" ErrorMessage="*" />
    <asp:TextBox ID="tbBidagenttel" runat="server" />
    <asp:RegularExpressionValidator ID="RegularExpressionValidator2" runat="server" ControlToValidate="tbBidagenttel" ValidationExpression=".*" Display="Dynamic" ErrorMessage="*" />
    <asp:TextBox ID="tbBidagentemail" runat="server" />
    <asp:RegularExpressionValidator ID="RegularExpressionValidator3" runat="server" ControlToValidate="tbBidagentemail" ValidationExpression=".*" Display="Dynamic" ErrorMessage="*" />
    <asp:RegularExpressionValidator ID="RegularExpressionValidator10" runat="server" ControlToValidate="tbBidagentemail" ValidationExpression=".*" Display="Dynamic" ErrorMessage="*" />
    <asp:FileUpload ID="FileUpload1" runat="server" />
    <asp:Button ID="btUpload" runat="server" Text="btUpload" OnClick="BtUploadClick" />
    <asp:Label ID="lbFileNameList" runat="server" />
    <asp:CheckBoxList ID="cblFileList" runat="server" />
    <asp:DropDownList ID="ddlState" runat="server" />
    <asp:Button ID="btAddNotice" runat="server" Text="btAddNotice" OnClick="BtAddNoticeClick" />
</form>
</body>
</html>
