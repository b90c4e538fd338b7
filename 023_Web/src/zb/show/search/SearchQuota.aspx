<%@ Page Language="C#" AutoEventWireup="true" CodeBehind="SearchQuota.aspx.cs" Inherits="Web.zb.show.search.SearchQuota" %>
<!DOCTYPE html>
<html>
<head id="Head1" runat="server"><meta charset="utf-8" /><title></title><link rel="stylesheet" href="/css/site.css" /></head>
<body>
<form id="fom" runat="server">
    <asp:LinkButton ID="linklist" runat="server" Text="linklist" OnClick="LinkListClick" />
    <asp:Label ID="LbIouId" runat="server" />
    <asp:Label ID="LbTitle" runat="server" />
    <asp:CheckBox ID="CheckBox3" runat="server" />
    <asp:Label ID="LbSum" runat="server" />
    <asp:Label ID="LbUsed" runat="server" />
    <asp:Label ID="LbRemain" runat="server" />
    <div id="divSearch" runat="server"></div>
    <asp:TextBox ID="tbSearch" runat="server" />
    <asp:Button ID="btSearch" runat="server" Text="btSearch" OnClick="BtSearchClick" />
    <asp:GridView ID="GridView1" runat="server" OnRowDataBound="GridView1RowDataBound" OnRowCreated="GridView1RowCreated" OnSelectedIndexChanging="GridView1_SelectedIndexChanging" />
    <asp:Button ID="BtExcel" runat="server" Text="BtExcel" OnClick="BtExcelClick" />
    <asp:Button ID="BtPrint" runat="server" Text="BtPrint" OnClick="BtPrintClick" />
    <div id="SpHeight" runat="server"></div>
    <asp:TextBox ID="TbHeight" runat="server" />
    <asp:RegularExpressionValidator ID="RegularExpressionValidator2" runat="server" ControlToValidate="TbHeight" ValidationExpression=".*" Display="Dynamic" ErrorMessage="*" />
    <asp:RequiredFieldValidator ID="RequiredFieldValidator10" runat="server" ControlToValidate="TbHeight" Display="Dynamic" ErrorMessage="*" />
</form>
</body>
</html>
