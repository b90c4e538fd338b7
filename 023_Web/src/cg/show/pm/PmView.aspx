<%@ Page Language="C#" AutoEventWireup="true" CodeBehind="PmView.aspx.cs" Inherits="Web.cg.show.pm.PmView" %>
<!DOCTYPE html>
<html>
<head id="Head1" runat="server"><meta charset="utf-8" /><title></title><link rel="stylesheet" href="/css/site.css" /></head>
<body>
<form id="fom" runat="server">
    <asp:Label ID="lbTitle1" runat="server" />
    <asp:GridView ID="GridView1" runat="server" OnSelectedIndexChanging="GridView1SelectedIndexChanging" OnRowCreated="GridView1RowCreated" />
    <table id="table_NoticeView" runat="server"><tr><td></td></tr></table>
    <div id="viewbiaoti" runat="server"></div>
    <div id="viewneirong" runat="server"></div>
    <asp:Label ID="lbFujian" runat="server" />
    <asp:BulletedList ID="BulletedList1" runat="server" OnClick="BulletedList1Click" />
    <asp:Button ID="btBack" runat="server" Text="btBack" OnClick="BtBackClick" />
</form>
</body>
</html>
