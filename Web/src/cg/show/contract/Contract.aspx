<%@ Page Language="C#" AutoEventWireup="true" CodeBehind="Contract.aspx.cs" Inherits="Web.cg.show.contract.Contract" %>
<!DOCTYPE html>
<html>
<head id="Head1" runat="server"><meta charset="utf-8" /><title>合同签订</title><link rel="stylesheet" href="/css/site.css" /></head>
<body>
<form id="fom" runat="server">
<asp:Panel ID="plZong" runat="server">
    <asp:Panel ID="plList" runat="server">
        <asp:Panel ID="plBid" runat="server" Visible="false">
            <h4>竞争性采购完成，待签订合同</h4>
            <asp:GridView ID="gvBid" runat="server" AutoGenerateColumns="false" OnSelectedIndexChanging="GvBidSelectedIndexChanging" OnRowCreated="GvBidRowCreated" EmptyDataText="">
        <Columns>
            <asp:BoundField DataField="bidid" HeaderText="编号" />
            <asp:BoundField DataField="bidnoticetitle" HeaderText="项目名称" />
            <asp:BoundField DataField="department" HeaderText="部门" />
            <asp:BoundField DataField="winbider" HeaderText="中标单位" />
            <asp:BoundField DataField="winbidprice" HeaderText="中标价" />
            <asp:ButtonField CommandName="Select" Text="签订合同" />
        </Columns>
    </asp:GridView>
        </asp:Panel>
        <asp:Panel ID="plNoBid" runat="server" Visible="false">
            <h4>直接采购，待签订合同</h4>
            <asp:GridView ID="gvBidNot" runat="server" AutoGenerateColumns="false" OnSelectedIndexChanging="GvBidNotSelectedIndexChanging" OnRowCreated="GvBidRowCreated" EmptyDataText="">
        <Columns>
            <asp:BoundField DataField="appiouid" HeaderText="申请编号" />
            <asp:BoundField DataField="title" HeaderText="项目名称" />
            <asp:BoundField DataField="budget" HeaderText="预估金额" />
            <asp:BoundField DataField="department" HeaderText="部门" />
            <asp:BoundField DataField="staff" HeaderText="申请人" />
            <asp:ButtonField CommandName="Select" Text="签订合同" />
        </Columns>
    </asp:GridView>
        </asp:Panel>
        <h4>合同</h4>
        <asp:GridView ID="GridView1" runat="server" AutoGenerateColumns="false" OnRowDataBound="GridView1RowDataBound" EmptyDataText="没有进行中的合同">
            <Columns>
                <asp:BoundField DataField="conid" HeaderText="编号" />
                <asp:BoundField DataField="conname" HeaderText="合同名称" />
                <asp:BoundField DataField="department" HeaderText="部门" />
                <asp:BoundField DataField="company" HeaderText="供应商" />
                <asp:BoundField DataField="price" HeaderText="金额" />
                <asp:BoundField DataField="checkstate" HeaderText="验收" />
                <asp:BoundField DataField="signdate" HeaderText="签订日期" />
                <asp:BoundField DataField="managername" HeaderText="采购人" />
                <asp:BoundField DataField="state" HeaderText="状态" />
                <asp:TemplateField HeaderText="操作"><ItemTemplate><asp:HyperLink ID="HyperLink1" runat="server" /></ItemTemplate></asp:TemplateField>
            </Columns>
        </asp:GridView>
    </asp:Panel>
</asp:Panel>
</form>
</body>
</html>
