<%@ Page Language="C#" AutoEventWireup="true" CodeBehind="QuotaUse.aspx.cs" Inherits="Web.m.zb.use.QuotaUse" %>
<!DOCTYPE html>
<html>
<head id="Head1" runat="server"><meta charset="utf-8" /><title></title><link rel="stylesheet" href="/css/site.css" /></head>
<body>
<form id="fom" runat="server">
    <asp:HyperLink ID="HyperLink3" runat="server" />
    <asp:Label ID="LbTitle" runat="server" />
    <asp:GridView ID="GridView1" runat="server" OnRowDataBound="GridView1RowDataBound" OnRowCreated="GridView1RowCreated" OnRowDeleting="GridView1_RowDeleting" />
    <table id="TbYear" runat="server"><tr><td></td></tr></table>
    <asp:DropDownList ID="DdlYears" runat="server" />
    <asp:DropDownList ID="DdlAgency" runat="server" OnSelectedIndexChanged="DdlAgencySelectedIndexChanged" AutoPostBack="true" />
    <asp:Label ID="LbMessage" runat="server" />
    <table id="Panel1" runat="server"><tr><td></td></tr></table>
    <asp:DropDownList ID="DdlQuotaProject" runat="server" OnSelectedIndexChanged="DdlQuotaProjectSelectedIndexChanged" AutoPostBack="true" />
    <asp:Label ID="LbSum" runat="server" />
    <asp:Label ID="LbUsed" runat="server" />
    <asp:Label ID="LbRemain" runat="server" />
    <asp:TextBox ID="TbMoney" runat="server" />
    <asp:RequiredFieldValidator ID="RequiredFieldValidator1" runat="server" ControlToValidate="TbMoney" Display="Dynamic" ErrorMessage="*" />
    <asp:RegularExpressionValidator ID="RegularExpressionValidator1" runat="server" ControlToValidate="TbMoney" ValidationExpression=".*" Display="Dynamic" ErrorMessage="*" />
    <asp:TextBox ID="TbNote" runat="server" />
    <asp:Button ID="btAdd" runat="server" Text="btAdd" OnClick="BtAddClick" />
    <asp:ImageButton ID="imgBHome" runat="server" ImageUrl="~/images/blank.gif" AlternateText="imgBHome" OnClick="ImgBHomeClick" />
    <asp:ImageButton ID="imgBExit" runat="server" ImageUrl="~/images/blank.gif" AlternateText="imgBExit" OnClick="ImgBExitClick" />
</form>
</body>
</html>
