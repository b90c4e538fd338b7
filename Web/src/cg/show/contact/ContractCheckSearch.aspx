<%@ Page Language="C#" AutoEventWireup="true" CodeBehind="ContractCheckSearch.aspx.cs" Inherits="Web.cg.show.contact.ContractCheckSearch" %>
<!DOCTYPE html>
<html>
<head id="Head1" runat="server"><meta charset="utf-8" /><title>合同审核记录</title><link rel="stylesheet" href="/css/site.css" /></head>
<body>
<form id="fom" runat="server">
    <h3>合同审核记录</h3>
    <div>年度 <asp:DropDownList ID="ddlYears" runat="server" /> 合同名称 <asp:TextBox ID="tbName" runat="server" /> 供应商 <asp:TextBox ID="tbCom" runat="server" />
        <asp:Button ID="btQuery2" runat="server" Text="查询" OnClick="BtnQuery2Click" /></div>
    <asp:GridView ID="GridView1" runat="server" AutoGenerateColumns="false" OnRowDataBound="GridView1RowDataBound" OnRowCreated="GridView1RowCreated" EmptyDataText="没有记录">
        <Columns>
            <asp:BoundField DataField="conid" HeaderText="编号" />
            <asp:BoundField DataField="conname" HeaderText="合同名称" />
            <asp:BoundField DataField="company" HeaderText="供应商" />
            <asp:BoundField DataField="price" HeaderText="金额" />
            <asp:BoundField DataField="managername" HeaderText="采购人" />
            <asp:BoundField DataField="state" HeaderText="状态" />
            <asp:HyperLinkField DataNavigateUrlFields="conid" DataNavigateUrlFormatString="/cg/show/contract/ContractView.aspx?iouid={0}" Text="查看" Target="_blank" />
        </Columns>
    </asp:GridView>
    <table><tr><td id="allowpage" runat="server"></td></tr></table>
</form>
</body>
</html>
