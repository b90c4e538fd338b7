<%@ Page Language="C#" AutoEventWireup="true" CodeBehind="SupplementCheckSearch.aspx.cs" Inherits="Web.cg.show.supplement.cw.SupplementCheckSearch" %>
<!DOCTYPE html>
<html>
<head id="Head1" runat="server"><meta charset="utf-8" /><title>补录审核记录</title><link rel="stylesheet" href="/css/site.css" /></head>
<body>
<form id="fom" runat="server">
<div id="zong" runat="server">
    <h3>补录审核记录</h3>
    <div>年度 <asp:DropDownList ID="ddlYears" runat="server" AutoPostBack="true" OnSelectedIndexChanged="DdlYearsSelectedIndexChanged" /></div>
    <asp:GridView ID="GridView1" runat="server" AutoGenerateColumns="false" OnSelectedIndexChanging="GridView1SelectedIndexChanging" OnRowCreated="GridView1RowCreated" EmptyDataText="没有记录">
        <Columns>
            <asp:BoundField DataField="id" HeaderText="序号" />
            <asp:BoundField DataField="iouid" HeaderText="编号" />
            <asp:BoundField DataField="title" HeaderText="项目名称" />
            <asp:BoundField DataField="checkdecided" HeaderText="结果" />
            <asp:BoundField DataField="checknote" HeaderText="说明" />
            <asp:BoundField DataField="checktime" HeaderText="时间" />
            <asp:ButtonField CommandName="Select" Text="查看" />
        </Columns>
    </asp:GridView>
</div>
</form>
</body>
</html>
