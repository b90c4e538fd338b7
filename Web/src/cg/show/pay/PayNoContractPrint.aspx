<%@ Page Language="C#" AutoEventWireup="true" CodeBehind="PayNoContractPrint.aspx.cs" Inherits="Web.cg.show.pay.PayNoContractPrint" %>
<!DOCTYPE html>
<html>
<head id="Head1" runat="server"><meta charset="utf-8" /><title>付款审批单</title><link rel="stylesheet" href="/css/site.css" /></head>
<body>
<form id="form1" runat="server">
    <h3 style="text-align:center">付款审批单（无合同）</h3>
    <table border="1" cellspacing="0" cellpadding="4" style="width:100%">
        <tr><td>部门</td><td><asp:Label ID="lbDepartment" runat="server" /></td><td>编号</td><td><asp:Label ID="lbIouid" runat="server" /></td><td>日期</td><td><asp:Label ID="lbDate" runat="server" /></td></tr>
        <tr><td>项目名称</td><td colspan="5"><asp:Label ID="lbTitle" runat="server" /></td></tr>
        <tr><td>采购清单</td><td colspan="5"><asp:GridView ID="GridView2" runat="server" AutoGenerateColumns="false">
    <Columns>
        <asp:BoundField DataField="project" HeaderText="申请名称" />
        <asp:BoundField DataField="number" HeaderText="申请数量" />
        <asp:BoundField DataField="total" HeaderText="申请合计" />
        <asp:BoundField DataField="factproject" HeaderText="实购名称" />
        <asp:BoundField DataField="factnumber" HeaderText="实购数量" />
        <asp:BoundField DataField="factunit" HeaderText="单位" />
        <asp:BoundField DataField="factprice" HeaderText="实购单价" />
        <asp:BoundField DataField="facttotal" HeaderText="实购合计" />
        <asp:BoundField DataField="state" HeaderText="状态" />
    </Columns>
</asp:GridView></td></tr>
        <tr><td>实购合计</td><td><asp:Label ID="Label8" runat="server" Text="0" /></td><td>已付金额</td><td colspan="3"><asp:Label ID="Label9" runat="server" /></td></tr>
        <tr><td>付款记录</td><td colspan="5"><asp:GridView ID="GridView1" runat="server" AutoGenerateColumns="false">
        <Columns>
            <asp:BoundField DataField="payorder" HeaderText="次序" />
            <asp:BoundField DataField="planmoney" HeaderText="计划金额" />
            <asp:BoundField DataField="money" HeaderText="实付金额" />
            <asp:BoundField DataField="payeddate" HeaderText="付款日期" />
            <asp:BoundField DataField="docid" HeaderText="凭证号" />
        </Columns>
    </asp:GridView></td></tr>
        <tr><td>本次付款</td><td colspan="5"><asp:Label ID="lbThisPay" runat="server" /></td></tr>
        <tr><td>审批</td><td colspan="5" style="height:60px"></td></tr>
    </table>
    <p><input type="button" value="打印" onclick="window.print();" /></p>
</form>
</body>
</html>
