<%@ Page Language="C#" AutoEventWireup="true" CodeBehind="BidEdit2.aspx.cs" Inherits="Web.cg.show.bid.BidEdit2" %>
<!DOCTYPE html>
<html>
<head id="Head1" runat="server"><meta charset="utf-8" /><title></title><link rel="stylesheet" href="/css/site.css" /></head>
<body>
<form id="fom" runat="server">
    <div id="zong" runat="server"></div>
    <asp:LinkButton ID="linklist" runat="server" Text="linklist" />
    <asp:Label ID="lbBidid" runat="server" />
    <asp:Label ID="lbTitle" runat="server" />
    <asp:Label ID="lbDepartment" runat="server" />
    <asp:BulletedList ID="blFangan" runat="server" OnClick="BlFanganClick" />
    <asp:Label ID="lbBidagent" runat="server" />
    <asp:Label ID="lbContacts" runat="server" />
    <asp:Label ID="lbBidagenttel" runat="server" />
    <asp:Label ID="lbBidagentemail" runat="server" />
    <asp:TextBox ID="tbBidnoticeid" runat="server" />
    <asp:RegularExpressionValidator ID="RegularExpressionValidator27" runat="server" ControlToValidate="tbBidnoticeid" ValidationExpression=".*" Display="Dynamic" ErrorMessage="*" />
    <asp:FileUpload ID="FileUpload1" runat="server" />
    <asp:Button ID="btUpload" runat="server" Text="btUpload" OnClick="BtUploadClick" />
    <asp:Label ID="lbFileNameList" runat="server" />
    <asp:CheckBoxList ID="cblFileList" runat="server" />
    <asp:TextBox ID="tbBidweb" runat="server" />
    <asp:TextBox ID="tbBiddatestar" runat="server" />
    <asp:RegularExpressionValidator ID="RegularExpressionValidator5" runat="server" ControlToValidate="tbBiddatestar" ValidationExpression=".*" Display="Dynamic" ErrorMessage="*" />
    <asp:RequiredFieldValidator ID="RequiredFieldValidator1" runat="server" ControlToValidate="tbBiddatestar" Display="Dynamic" ErrorMessage="*" />
    <asp:TextBox ID="tbBidopendate" runat="server" />
    <asp:RegularExpressionValidator ID="RegularExpressionValidator6" runat="server" ControlToValidate="tbBidopendate" ValidationExpression=".*" Display="Dynamic" ErrorMessage="*" />
    <asp:RequiredFieldValidator ID="RequiredFieldValidator2" runat="server" ControlToValidate="tbBidopendate" Display="Dynamic" ErrorMessage="*" />
    <asp:TextBox ID="tbWinbider" runat="server" />
    <asp:TextBox ID="tbWinbidprice" runat="server" />
    <asp:RegularExpressionValidator ID="RegularExpressionValidator17" runat="server" ControlToValidate="tbWinbidprice" ValidationExpression=".*" Display="Dynamic" ErrorMessage="*" />
    <asp:FileUpload ID="FileUpload2" runat="server" />
    <asp:Button ID="BtUpload2" runat="server" Text="BtUpload2" OnClick="BtUpload2Click" />
    <asp:Label ID="Label2" runat="server" />
    <asp:LinkButton ID="LinkButton2" runat="server" Text="LinkButton2" OnClick="LinkButton2Click" />
    <asp:Button ID="BtDel2" runat="server" Text="BtDel2" OnClick="BtDel2Click" />
    <asp:DropDownList ID="ddlState" runat="server" />
    <asp:Button ID="btAddNotice" runat="server" Text="btAddNotice" OnClick="BtAddNoticeClick" />
</form>
</body>
</html>
