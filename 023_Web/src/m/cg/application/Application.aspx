<%@ Page Language="C#" AutoEventWireup="true" CodeBehind="Application.aspx.cs" Inherits="Web.m.cg.application.Application" %>
<!DOCTYPE html>
<html>
<head id="Head1" runat="server"><meta charset="utf-8" /><title></title><link rel="stylesheet" href="/css/site.css" /></head>
<body>
<form id="fom" runat="server">
    <asp:HyperLink ID="HyperLink3" runat="server" />
    <asp:Panel ID="plAdd" runat="server" />
    <asp:TextBox ID="tbTitle" runat="server" />
    <asp:Button ID="btAddTitle" runat="server" Text="btAddTitle" OnClick="BtAddTitleClick" />
    <asp:RequiredFieldValidator ID="RequiredFieldValidator7" runat="server" ControlToValidate="tbTitle" Display="Dynamic" ErrorMessage="*" />
    <asp:RegularExpressionValidator ID="RegularExpressionValidator5" runat="server" ControlToValidate="tbTitle" ValidationExpression=".*" Display="Dynamic" ErrorMessage="*" />
    <asp:Panel ID="pnList" runat="server" />
    <asp:Label ID="lbIouid" runat="server" />
    <asp:Label ID="lbTitle" runat="server" />
    <asp:Label ID="lbCount" runat="server" />
    <asp:Button ID="btCheck" runat="server" Text="btCheck" OnClick="BtCheckClick" />
    <asp:FileUpload ID="FileUpload1" runat="server" />
    <asp:Button ID="btUpload" runat="server" Text="btUpload" OnClick="BtUploadClick" />
    <asp:Label ID="lbFileNameList" runat="server" />
    <asp:CheckBoxList ID="cblFileList" runat="server" />
    <asp:DataList ID="DataList1" runat="server" OnItemCommand="DataList1ItemCommand"><ItemTemplate><%# Container.DataItem %></ItemTemplate></asp:DataList>
    <asp:TextBox ID="tbProject" runat="server" />
    <asp:TextBox ID="tbNumber" runat="server" />
    <asp:DropDownList ID="ddlUnit" runat="server" />
    <asp:TextBox ID="tbPrice" runat="server" />
    <asp:TextBox ID="tbUser" runat="server" />
    <asp:Button ID="btTijiao" runat="server" Text="btTijiao" OnClick="BtTijiaoClick" />
    <asp:RequiredFieldValidator ID="RequiredFieldValidator8" runat="server" ControlToValidate="tbUser" Display="Dynamic" ErrorMessage="*" />
    <asp:RequiredFieldValidator ID="RequiredFieldValidator9" runat="server" ControlToValidate="tbUser" Display="Dynamic" ErrorMessage="*" />
    <asp:RegularExpressionValidator ID="RegularExpressionValidator18" runat="server" ControlToValidate="tbUser" ValidationExpression=".*" Display="Dynamic" ErrorMessage="*" />
    <asp:RequiredFieldValidator ID="RequiredFieldValidator4" runat="server" ControlToValidate="tbUser" Display="Dynamic" ErrorMessage="*" />
    <asp:RegularExpressionValidator ID="RegularExpressionValidator1" runat="server" ControlToValidate="tbUser" ValidationExpression=".*" Display="Dynamic" ErrorMessage="*" />
    <asp:ImageButton ID="imgBHome" runat="server" ImageUrl="/images/blank.gif" AlternateText="imgBHome" OnClick="ImgBHomeClick" />
    <asp:ImageButton ID="imgBExit" runat="server" ImageUrl="/images/blank.gif" AlternateText="imgBExit" OnClick="ImgBExitClick" />
</form>
</body>
</html>
