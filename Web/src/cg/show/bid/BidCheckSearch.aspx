<%@ Page Language="C#" AutoEventWireup="true" CodeBehind="BidCheckSearch.aspx.cs" Inherits="Web.cg.show.bid.BidCheckSearch" %>
<!DOCTYPE html>
<html>
<head id="Head1" runat="server"><meta charset="utf-8" /><title>竞争性采购审核记录</title><link rel="stylesheet" href="/css/site.css" /></head>
<body>
<form id="fom" runat="server">
    <h3>竞争性采购审核审批记录</h3>
    <div>年度 <asp:DropDownList ID="ddlYears" runat="server" AutoPostBack="true" OnSelectedIndexChanged="BtnQuery2Click" />
        部门 <asp:DropDownList ID="DdlDepartment" runat="server" AutoPostBack="true" OnSelectedIndexChanged="BtnQuery2Click" /></div>
    <asp:GridView ID="GridView1" runat="server" AutoGenerateColumns="false" OnRowDataBound="GridView1RowDataBound" OnRowCreated="GridView1RowCreated" EmptyDataText="没有记录">
        <Columns>
            <asp:BoundField DataField="bidid" HeaderText="编号" />
            <asp:BoundField DataField="bidnoticetitle" HeaderText="项目名称" />
            <asp:BoundField DataField="department" HeaderText="部门" />
            <asp:BoundField DataField="bidagent" HeaderText="代理机构" />
            <asp:BoundField DataField="winbider" HeaderText="中标单位" />
            <asp:BoundField DataField="state" HeaderText="状态" />
            <asp:HyperLinkField DataNavigateUrlFields="bidid" DataNavigateUrlFormatString="BidView.aspx?iouid={0}" Text="查看" Target="_blank" />
        </Columns>
    </asp:GridView>
</form>
</body>
</html>
