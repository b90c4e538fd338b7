<%@ Page Language="C#" AutoEventWireup="true" CodeBehind="SearchQuotaUsed.aspx.cs" Inherits="Web.zb.show.search.SearchQuotaUsed" %>
<!DOCTYPE html>
<html>
<head id="Head1" runat="server"><meta charset="utf-8" /><title>指标支付明细</title><link rel="stylesheet" href="/css/site.css" />
</head>
<body>
<form id="fom" runat="server">
<h4>指标支付明细</h4>
<p><asp:LinkButton ID="linklist" runat="server" Text="返回指标文件明细" OnClick="LinkListClick" CausesValidation="false" /></p>
<div id="DivTitle" runat="server">编号 <asp:Label ID="LbIouId" runat="server" /> <asp:Label ID="LbTitle" runat="server" /> <asp:Label ID="LbNote" runat="server" />
   序号 <asp:Label ID="LbQuotaId" runat="server" /> 分配金额 <asp:Label ID="LbSum" runat="server" /> 余额 <asp:Label ID="LbRemain" runat="server" /></div>
<div id="divSearch" runat="server" visible="false">在结果中查找 <asp:TextBox ID="tbSearch" runat="server" /> <asp:Button ID="btSearch" runat="server" Text="查找" OnClick="BtSearchClick" CausesValidation="false" /></div>
<asp:GridView ID="GridView1" runat="server" AutoGenerateColumns="false" ShowFooter="true" OnRowDataBound="GridView1RowDataBound" OnRowCreated="GridView1RowCreated">
    <Columns>
        <asp:BoundField DataField="id" HeaderText="id" />
        <asp:BoundField DataField="预算单位" HeaderText="预算单位" />
        <asp:BoundField DataField="指标编号" HeaderText="指标编号" />
        <asp:BoundField DataField="支付方式" HeaderText="支付方式" />
        <asp:BoundField DataField="经济分类" HeaderText="经济分类" />
        <asp:BoundField DataField="功能分类" HeaderText="功能分类" />
        <asp:BoundField DataField="资金性质" HeaderText="资金性质" />
        <asp:BoundField DataField="支付金额" HeaderText="支付金额" />
        <asp:BoundField DataField="支付备注" HeaderText="支付备注" />
        <asp:BoundField DataField="审核人" HeaderText="审核人" />
        <asp:BoundField DataField="使用时间" HeaderText="使用时间" />
        <asp:BoundField DataField="复审状态" HeaderText="复审状态" />
        <asp:BoundField DataField="复审人" HeaderText="复审人" />
        <asp:BoundField DataField="复审时间" HeaderText="复审时间" />
    </Columns>
</asp:GridView>
<asp:Button ID="BtExcel" runat="server" Text="导出Excel" OnClick="BtExcelClick" CausesValidation="false" />
</form>
</body>
</html>
