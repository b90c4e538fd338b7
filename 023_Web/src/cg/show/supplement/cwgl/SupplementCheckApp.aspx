<%@ Page Language="C#" AutoEventWireup="true" CodeBehind="SupplementCheckApp.aspx.cs" Inherits="Web.cg.show.supplement.cwgl.SupplementPmCheckApp" %>
<!DOCTYPE html>
<html>
<head id="Head1" runat="server"><meta charset="utf-8" /><title></title><link rel="stylesheet" href="/css/site.css" /></head>
<body>
<form id="fom" runat="server">
    <div id="zong" runat="server"></div>
    <asp:Label ID="lbAppiouid" runat="server" />
    <asp:Label ID="lbCheckappid" runat="server" />
    <asp:Label ID="lbTitle" runat="server" />
    <asp:DropDownList ID="ddlState" runat="server" />
    <asp:TextBox ID="tbFinalprice" runat="server" />
    <asp:TextBox ID="tbCheckdate" runat="server" />
    <asp:TextBox ID="tbContractEndDate" runat="server" />
    <asp:FileUpload ID="FileUpload1" runat="server" />
    <asp:Button ID="btUpload" runat="server" Text="btUpload" OnClick="BtUploadClick" />
    <asp:Label ID="lbFileNameList" runat="server" />
    <asp:LinkButton ID="LinkButton1" runat="server" Text="LinkButton1" OnClick="LinkButton1Click" />
    <asp:Button ID="btDel" runat="server" Text="btDel" OnClick="BtDelClick" />
    <asp:FileUpload ID="FileUpload2" runat="server" />
    <asp:Button ID="btUpload2" runat="server" Text="btUpload2" OnClick="BtUpload2Click" />
    <asp:Label ID="lbFileNameList2" runat="server" />
    <asp:LinkButton ID="LinkButton2" runat="server" Text="LinkButton2" />
    <asp:Button ID="btDel2" runat="server" Text="btDel2" OnClick="BtDel2Click" />
    <asp:Panel ID="Panel1" runat="server" />
    <asp:TextBox ID="TbAuditDate" runat="server" />
    <asp:RegularExpressionValidator ID="RegularExpressionValidator1" runat="server" ControlToValidate="TbAuditDate" ValidationExpression=".*" Display="Dynamic" ErrorMessage="*" />
    <asp:TextBox ID="TbAuditprice" runat="server" />
    <asp:FileUpload ID="FileUpload3" runat="server" />
    <asp:Button ID="Button3" runat="server" Text="Button3" OnClick="Button3Click" />
    <asp:Label ID="lbFileNameList3" runat="server" />
    <asp:LinkButton ID="LinkButton3" runat="server" Text="LinkButton3" OnClick="LinkButton3Click" />
    <asp:Button ID="BtDel3" runat="server" Text="BtDel3" OnClick="BtDel3Click" />
    <div id="DivPrice" runat="server"></div>
    <asp:Label ID="LbPriceA" runat="server" />
    <asp:Label ID="LbPriceB" runat="server" />
    <asp:Label ID="LbPriceC" runat="server" />
    <asp:GridView ID="GridView1" runat="server" OnRowDeleting="GridView1RowDeleting" OnRowCreated="GridView1RowCreated" />
    <asp:Panel ID="PlPlanPay" runat="server" />
    <asp:TextBox ID="tbPayDate" runat="server" />
    <asp:RegularExpressionValidator ID="RegularExpressionValidator35" runat="server" ControlToValidate="tbPayDate" ValidationExpression=".*" Display="Dynamic" ErrorMessage="*" />
    <asp:TextBox ID="tbPrice" runat="server" />
    <asp:Button ID="btAddPay" runat="server" Text="btAddPay" OnClick="BtAddPayClick" />
    <asp:Button ID="btAddNotice" runat="server" Text="btAddNotice" OnClick="BtAddNoticeClick" />
</form>
</body>
</html>
