<%@ Page Language="C#" AutoEventWireup="true" CodeBehind="AuditAdd.aspx.cs" Inherits="Web.cg.show.audit.AuditAdd" %>
<!DOCTYPE html>
<html>
<head id="Head1" runat="server"><meta charset="utf-8" /><title></title><link rel="stylesheet" href="/css/site.css" /></head>
<body>
<form id="fom" runat="server">
    <asp:GridView ID="gvShow" runat="server" OnRowDataBound="GvShowRowDataBound" OnRowCreated="GvShowRowCreated" OnSelectedIndexChanging="GvShowSelectedIndexChanging" />
    <div id="thisBG" runat="server"></div>
    <div id="showMask" runat="server"></div>
    <table id="tablelist" runat="server"><tr><td></td></tr></table>
    <asp:Label ID="LbAppIouid" runat="server" />
    <asp:Label ID="lbTitle" runat="server" />
    <asp:Label ID="LbState" runat="server" />
    <asp:Label ID="LbConPrice" runat="server" />
    <asp:Label ID="LbFinalprice" runat="server" />
    <asp:TextBox ID="TbAuditprice" runat="server" />
    <asp:FileUpload ID="FileUpload1" runat="server" />
    <asp:Button ID="btUpload" runat="server" Text="btUpload" OnClick="BtUploadClick" />
    <asp:Label ID="lbFileNameList" runat="server" />
    <asp:LinkButton ID="LinkButton1" runat="server" Text="LinkButton1" OnClick="LinkButton1Click" />
    <asp:Button ID="btDel" runat="server" Text="btDel" OnClick="BtDelClick" />
    <asp:TextBox ID="TbAuditDate" runat="server" />
    <asp:RegularExpressionValidator ID="RegularExpressionValidator35" runat="server" ControlToValidate="TbAuditDate" ValidationExpression=".*" Display="Dynamic" ErrorMessage="*" />
    <asp:Button ID="btAddNotice" runat="server" Text="btAddNotice" OnClick="BtAddNoticeClick" />
    <asp:Label ID="lbEditId" runat="server" />
    <asp:Literal ID="Literal1" runat="server" />
</form>
</body>
</html>
