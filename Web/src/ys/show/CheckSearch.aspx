<%@ Page Language="C#" AutoEventWireup="true" CodeBehind="CheckSearch.aspx.cs" Inherits="Web.ys.show.CheckSearch" %>
<!DOCTYPE html>
<html>
<head id="Head1" runat="server"><meta charset="utf-8" /><title>审核记录</title><link rel="stylesheet" href="/css/site.css" /></head>
<body>
<form id="fom" runat="server">
<asp:Panel ID="Panelview" runat="server">
<h4>审核记录</h4>
<asp:Panel ID="Panel1" runat="server">
<asp:GridView ID="GridView2" runat="server" AutoGenerateColumns="false" OnSelectedIndexChanging="GridView2SelectedIndexChanging" OnRowDataBound="GridView2RowDataBound" OnRowCreated="GridView2RowCreated">
    <Columns>
        <asp:BoundField DataField="id" HeaderText="编号" />
        <asp:BoundField DataField="applicationtime" HeaderText="申请时间" />
        <asp:BoundField DataField="staffname" HeaderText="申请人" />
        <asp:BoundField DataField="department" HeaderText="机构" />
        <asp:BoundField DataField="name" HeaderText="文件名称" />
        <asp:BoundField DataField="categories" HeaderText="类别" />
        <asp:BoundField DataField="pagetype" HeaderText="纸张" />
        <asp:BoundField DataField="pagedouble" HeaderText="单双面" />
        <asp:BoundField DataField="pagenumber" HeaderText="总页数" />
        <asp:BoundField DataField="state" HeaderText="状态" />
        <asp:CommandField ShowSelectButton="true" SelectText="详情" />
    </Columns>
</asp:GridView>
</asp:Panel>
</asp:Panel>
<asp:Panel ID="PanelEdit" runat="server" Visible="false">
<h4>申请详情</h4>
    <table class="form">
        <tr><td>编号</td><td><asp:Label ID="lbId" runat="server" /></td><td>状态</td><td><asp:Label ID="lbState" runat="server" /></td></tr>
        <tr><td>文件名称</td><td colspan="3"><asp:Label ID="lbName" runat="server" /></td></tr>
        <tr><td>文件</td><td colspan="3"><asp:BulletedList ID="BulletedList1" runat="server" DisplayMode="LinkButton" OnClick="BulletedList1Click" /></td></tr>
        <tr><td>纸张</td><td><asp:Label ID="lbPagetype" runat="server" /> <asp:Label ID="lbPagedouble" runat="server" /></td>
            <td>每份页数 × 份数</td><td><asp:Label ID="lbEachnumber" runat="server" /> × <asp:Label ID="lbCopyiesnumber" runat="server" /> = <asp:Label ID="lbPagenumber" runat="server" /></td></tr>
    </table>
    <asp:DataList ID="DataList1" runat="server">
        <ItemTemplate><div><%# Eval("operationtime") %> <%# Eval("staffname") %> <%# Eval("operation") %> <%# HttpUtility.HtmlEncode(Convert.ToString(Eval("remarks"))) %></div></ItemTemplate>
    </asp:DataList>
    <asp:Button ID="btBack" runat="server" Text="返回" OnClick="BtBackClick" CausesValidation="false" />
</asp:Panel>
</form>
</body>
</html>
