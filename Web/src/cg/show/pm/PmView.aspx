<%@ Page Language="C#" AutoEventWireup="true" CodeBehind="PmView.aspx.cs" Inherits="Web.cg.show.pm.PmView" %>
<!DOCTYPE html>
<html>
<head id="Head1" runat="server"><meta charset="utf-8" /><title>实施记录</title><link rel="stylesheet" href="/css/site.css" /></head>
<body>
<form id="fom" runat="server">
    <h3><asp:Label ID="lbTitle1" runat="server" /></h3>
    <asp:GridView ID="GridView1" runat="server" AutoGenerateColumns="false" OnSelectedIndexChanging="GridView1SelectedIndexChanging" OnRowCreated="GridView1RowCreated" EmptyDataText="暂无记录">
        <Columns>
            <asp:BoundField DataField="id" HeaderText="id" />
            <asp:BoundField DataField="title" HeaderText="标题" />
            <asp:BoundField DataField="managername" HeaderText="记录人" />
            <asp:BoundField DataField="managerdate" HeaderText="时间" />
            <asp:ButtonField CommandName="Select" Text="查看" />
        </Columns>
    </asp:GridView>
    <table id="table_NoticeView" runat="server" visible="false">
        <tr><td>标题</td><td><div id="viewbiaoti" runat="server"></div></td></tr>
        <tr><td>内容</td><td><div id="viewneirong" runat="server"></div></td></tr>
        <tr><td><asp:Label ID="lbFujian" runat="server" Text="附件" Visible="false" /></td><td><asp:BulletedList ID="BulletedList1" runat="server" DisplayMode="LinkButton" OnClick="BulletedList1Click" /></td></tr>
        <tr><td></td><td><asp:Button ID="btBack" runat="server" Text="关闭" OnClick="BtBackClick" /></td></tr>
    </table>
</form>
</body>
</html>
