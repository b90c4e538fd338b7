<%@ Page Language="C#" AutoEventWireup="true" CodeBehind="Bid.aspx.cs" Inherits="Web.cg.show.bid.Bid" %>
<!DOCTYPE html>
<html>
<head id="Head1" runat="server"><meta charset="utf-8" /><title>竞争性采购</title><link rel="stylesheet" href="/css/site.css" /></head>
<body>
<form id="fom" runat="server">
<asp:Panel ID="plZong" runat="server">
    <asp:Panel ID="plAdd" runat="server" Visible="false">
        <h4>待建立竞争性采购的申请</h4>
        <asp:GridView ID="GridView2" runat="server" AutoGenerateColumns="false" OnSelectedIndexChanging="GridView2SelectedIndexChanging" OnRowCreated="GridView2RowCreated" EmptyDataText="">
        <Columns>
            <asp:BoundField DataField="appiouid" HeaderText="申请编号" />
            <asp:BoundField DataField="title" HeaderText="项目名称" />
            <asp:BoundField DataField="budget" HeaderText="预估金额" />
            <asp:BoundField DataField="department" HeaderText="部门" />
            <asp:BoundField DataField="staff" HeaderText="申请人" />
            <asp:BoundField DataField="applicationdate" HeaderText="申请时间" />
            <asp:ButtonField CommandName="Select" Text="建立竞争性采购" />
        </Columns>
    </asp:GridView>
    </asp:Panel>
    <asp:Panel ID="plEdit" runat="server" Visible="false">
        <h4>进行中的竞争性采购</h4>
        <asp:GridView ID="GridView1" runat="server" AutoGenerateColumns="false" OnRowDataBound="GridView1RowDataBound">
        <Columns>
            <asp:BoundField DataField="bidid" HeaderText="编号" />
            <asp:BoundField DataField="bidnoticetitle" HeaderText="项目名称" />
            <asp:BoundField DataField="department" HeaderText="部门" />
            <asp:BoundField DataField="bidagent" HeaderText="代理机构" />
            <asp:BoundField DataField="biddatestar" HeaderText="公告日期" />
            <asp:BoundField DataField="bidopendate" HeaderText="开标日期" />
            <asp:BoundField DataField="winbider" HeaderText="中标单位" />
            <asp:BoundField DataField="state" HeaderText="状态" />
            <asp:TemplateField HeaderText="操作"><ItemTemplate><asp:HyperLink ID="HyperLink1" runat="server" /></ItemTemplate></asp:TemplateField>
        </Columns>
    </asp:GridView>
    </asp:Panel>
</asp:Panel>
</form>
</body>
</html>
