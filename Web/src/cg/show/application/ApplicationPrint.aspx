<%@ Page Language="C#" AutoEventWireup="true" CodeBehind="ApplicationPrint.aspx.cs" Inherits="Web.cg.show.application.ApplicationPrint" %>
<!DOCTYPE html>
<html>
<head id="Head1" runat="server"><meta charset="utf-8" /><title>采购申请单</title><link rel="stylesheet" href="/css/site.css" /></head>
<body>
<form id="form1" runat="server">
    <h3 style="text-align:center">采购申请单</h3>
    <table border="1" cellspacing="0" cellpadding="4" style="width:100%">
        <tr><td>项目名称</td><td><asp:Label ID="lbTitle" runat="server" /></td></tr>
        <tr><td>申请编号</td><td><asp:Label ID="lbAppiouid" runat="server" /></td></tr>
        <tr><td>预估金额</td><td><asp:Label ID="lbBudget" runat="server" /> 元</td></tr>
        <tr><td>申请人</td><td><asp:Label ID="lbStaffid" runat="server" /> <asp:Label ID="lbStaff" runat="server" /></td></tr>
        <tr><td>申请时间</td><td><asp:Label ID="lbApplicationdate" runat="server" /></td></tr>
        <tr><td>状态</td><td><asp:Label ID="lbState" runat="server" /></td></tr>
        <tr><td><asp:Label ID="lbFujian" runat="server" Text="附件" Visible="false" /></td><td><asp:BulletedList ID="BulletedList1" runat="server" /></td></tr>
        <tr><td>采购清单</td><td><asp:GridView ID="gvAppList" runat="server" AutoGenerateColumns="false" OnRowCreated="GvAppListRowCreated">
    <Columns>
        <asp:BoundField DataField="project" HeaderText="名称及规格" />
        <asp:BoundField DataField="number" HeaderText="数量" />
        <asp:BoundField DataField="unit" HeaderText="单位" />
        <asp:BoundField DataField="price" HeaderText="单价" />
        <asp:BoundField DataField="total" HeaderText="合计" />
        <asp:BoundField DataField="user" HeaderText="使用人" />
    </Columns>
</asp:GridView></td></tr>
        <tr><td><asp:Label ID="lbCheckTitle" runat="server" Text="审核流程" /></td><td><asp:Label ID="lbCheckerCount" runat="server" Text="0" Style="display:none" />
<asp:DataList ID="dlCheck" runat="server" OnItemDataBound="DlCheckItemDataBound">
    <ItemTemplate>
        <asp:Image ID="Image1" runat="server" ImageUrl="~/images/blank.gif" />
        <asp:Label ID="lbcheckername" runat="server" Text='<%# Eval("checkername") %>' Visible="false" />
        <asp:Label ID="lbcheckdecided" runat="server" Text='<%# Eval("checkdecided") %>' Visible="false" />
        <asp:Label ID="lbchecknote" runat="server" Text='<%# Eval("checknote") %>' Visible="false" />
        <asp:Label ID="lbchecktime" runat="server" Text='<%# Eval("checktime") %>' Visible="false" />
        <asp:Label ID="lbShow" runat="server" />
        <asp:Image ID="Image2" runat="server" ImageUrl="~/images/blank.gif" />
        <asp:Panel ID="plCheckOver" runat="server" Visible="false">审核结束</asp:Panel>
    </ItemTemplate>
</asp:DataList>
        </td></tr>
    </table>
    <p><input type="button" value="打印" onclick="window.print();" /></p>
</form>
</body>
</html>
