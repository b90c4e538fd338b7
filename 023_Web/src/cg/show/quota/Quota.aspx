<%@ Page Language="C#" AutoEventWireup="true" CodeBehind="Quota.aspx.cs" Inherits="Web.cg.show.quota.Quota" %>
<!DOCTYPE html>
<html>
<head id="Head1" runat="server"><meta charset="utf-8" /><title></title><link rel="stylesheet" href="/css/site.css" /></head>
<body>
<form id="fom" runat="server">
    <asp:DropDownList ID="ddlType" runat="server" />
    <asp:DropDownList ID="ddlState" runat="server" />
    <asp:DropDownList ID="DdlDepartment" runat="server" />
    <asp:DropDownList ID="ddlDate" runat="server" />
    <asp:TextBox ID="date1" runat="server" />
    <asp:TextBox ID="date2" runat="server" />
    <asp:TextBox ID="tbApp" runat="server" />
    <asp:Button ID="btCha" runat="server" Text="btCha" OnClick="BtChaClick" />
    <asp:GridView ID="GridView1" runat="server" OnSelectedIndexChanging="GridView1SelectedIndexChanging" OnRowDataBound="GridView1RowDataBound" OnRowDeleting="GridView1RowDeleting" OnRowCreated="GridView1RowCreated" />
    <div id="thisBG" runat="server"></div>
    <div id="showMask" runat="server"></div>
    <asp:DropDownList ID="DdlAddDepartment" runat="server" />
    <asp:TextBox ID="TbMoney" runat="server" />
    <asp:Label ID="LbBalance" runat="server" />
    <asp:RegularExpressionValidator ID="RegularExpressionValidator20" runat="server" ControlToValidate="TbMoney" ValidationExpression=".*" Display="Dynamic" ErrorMessage="*" />
    <asp:TextBox ID="tbNote" runat="server" />
    <asp:RegularExpressionValidator ID="RegularExpressionValidator28" runat="server" ControlToValidate="tbNote" ValidationExpression=".*" Display="Dynamic" ErrorMessage="*" />
    <asp:FileUpload ID="FileUpload1" runat="server" />
    <asp:Button ID="btUpload" runat="server" Text="btUpload" OnClick="BtUploadClick" />
    <asp:Label ID="lbFileNameList" runat="server" />
    <asp:LinkButton ID="LinkButton1" runat="server" Text="LinkButton1" OnClick="LinkButton1Click" />
    <asp:Button ID="btDel" runat="server" Text="btDel" OnClick="BtDelClick" />
    <asp:Button ID="btAdd" runat="server" Text="btAdd" OnClick="BtAddClick" />
    <asp:Literal ID="Literal1" runat="server" />
</form>
</body>
</html>
