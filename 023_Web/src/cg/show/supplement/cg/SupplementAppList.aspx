<%@ Page Language="C#" AutoEventWireup="true" CodeBehind="SupplementAppList.aspx.cs" Inherits="Web.cg.show.supplement.cg.SupplementAppList" %>
<!DOCTYPE html>
<html>
<head id="Head1" runat="server"><meta charset="utf-8" /><title></title><link rel="stylesheet" href="/css/site.css" /></head>
<body>
<form id="fom" runat="server">
    <div id="zong" runat="server"></div>
    <asp:Label ID="lbIouid" runat="server" />
    <asp:Label ID="lbTitle" runat="server" />
    <asp:Label ID="lbCount" runat="server" />
    <asp:Label ID="lbNumChinese" runat="server" />
    <asp:FileUpload ID="FileUpload1" runat="server" />
    <asp:Button ID="btUpload" runat="server" Text="btUpload" OnClick="BtUploadClick" />
    <asp:Label ID="lbFileNameList" runat="server" />
    <asp:CheckBoxList ID="cblFileList" runat="server" />
    <asp:GridView ID="gvList" runat="server" OnRowDeleting="GvListRowDeleting" OnRowCreated="GvListRowCreated" />
    <asp:Button ID="btAdd" runat="server" Text="btAdd" OnClick="BtAddClick" />
    <asp:Button ID="btCheck" runat="server" Text="btCheck" OnClick="BtCheckClick" />
    <div id="thisBG" runat="server"></div>
    <div id="showMask" runat="server"></div>
    <asp:TextBox ID="tbProject" runat="server" />
    <asp:RequiredFieldValidator ID="RequiredFieldValidator1" runat="server" ControlToValidate="tbProject" Display="Dynamic" ErrorMessage="*" />
    <asp:TextBox ID="tbNumber" runat="server" />
    <asp:DropDownList ID="ddlUnit" runat="server" />
    <asp:RequiredFieldValidator ID="RequiredFieldValidator2" runat="server" ControlToValidate="ddlUnit" Display="Dynamic" ErrorMessage="*" />
    <asp:RegularExpressionValidator ID="RegularExpressionValidator17" runat="server" ControlToValidate="ddlUnit" ValidationExpression=".*" Display="Dynamic" ErrorMessage="*" />
    <asp:TextBox ID="tbPrice" runat="server" />
    <asp:RequiredFieldValidator ID="RequiredFieldValidator4" runat="server" ControlToValidate="tbPrice" Display="Dynamic" ErrorMessage="*" />
    <asp:RegularExpressionValidator ID="RegularExpressionValidator1" runat="server" ControlToValidate="tbPrice" ValidationExpression=".*" Display="Dynamic" ErrorMessage="*" />
    <asp:TextBox ID="tbUser" runat="server" />
    <asp:Button ID="btTijiao" runat="server" Text="btTijiao" OnClick="BtTijiaoClick" />
    <asp:Label ID="lbEditId" runat="server" />
    <asp:Literal ID="Literal1" runat="server" />
</form>
</body>
</html>
