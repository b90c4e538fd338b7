<%@ Page Language="C#" AutoEventWireup="true" CodeBehind="QuotaContentPrintList.aspx.cs" Inherits="Web.zb.show.quota.QuotaContentPrintList" %>
<!DOCTYPE html>
<html>
<head id="Head1" runat="server"><meta charset="utf-8" /><title>指标清单</title><link rel="stylesheet" href="/css/site.css" /></head>
<body>
<form id="form1" runat="server">
<asp:DataList ID="DataList1" runat="server" OnItemCreated="DataList1ItemCreated" OnItemDataBound="DataList1_ItemDataBound" Width="100%">
    <ItemTemplate><div style="page-break-after:always">
        <h3 style="text-align:center">资金指标清单（单位代码 <%# Eval("AgencyCode") %>，第 <%# Eval("Pages") %> / <%# Eval("PagesAll") %> 页）</h3>
        <asp:GridView ID="GridView1" runat="server" AutoGenerateColumns="false" ShowFooter="true" OnRowDataBound="GridView1RowDataBound" OnRowCreated="GridView1RowCreated" Width="100%">
            <Columns>
            <asp:BoundField DataField="years" HeaderText="年度" />
            <asp:BoundField DataField="iouid" HeaderText="指标编号" />
            <asp:BoundField DataField="agency" HeaderText="预算单位" />
            <asp:BoundField DataField="title" HeaderText="指标项目" />
            <asp:BoundField DataField="note" HeaderText="使用方向" />
            <asp:BoundField DataField="disbursetype" HeaderText="支付方式" />
            <asp:BoundField DataField="money" HeaderText="分配金额" />
            <asp:BoundField DataField="economiccategory" HeaderText="经济分类" />
            <asp:BoundField DataField="functionalcategory" HeaderText="功能分类" />
            <asp:BoundField DataField="fundcategory" HeaderText="资金性质" />
            <asp:BoundField DataField="apptime" HeaderText="分配时间" />
            <asp:BoundField DataField="used" HeaderText="支付金额" />
            <asp:BoundField DataField="remain" HeaderText="余额" />
            <asp:BoundField DataField="ratio" HeaderText="余额比例" />
            </Columns>
        </asp:GridView>
        <p style="text-align:right"><asp:Image ID="Image1" runat="server" ImageUrl="/images/blank.gif" AlternateText="" /></p>
    </div></ItemTemplate>
</asp:DataList>
<p><input type="button" value="打印" onclick="window.print()" /></p>
</form>
</body>
</html>
