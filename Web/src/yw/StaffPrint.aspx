<%@ Page Language="C#" AutoEventWireup="true" CodeBehind="StaffPrint.aspx.cs" Inherits="Web.yw.StaffPrint" %>
<!DOCTYPE html>
<html>
<head id="Head1" runat="server"><meta charset="utf-8" /><title>员工明细表</title>
<style>@media print{.noprint{display:none}}</style></head>
<body>
<form id="form1" runat="server">
<h3 style="text-align:center"><asp:Label ID="lbTitle" runat="server" Text="员工明细表" /></h3>
<asp:GridView ID="GridView1" runat="server" AutoGenerateColumns="false" OnRowCreated="GridView1RowCreated" Width="100%">
    <Columns>
        <asp:BoundField DataField="人员编号" HeaderText="人员编号" />
        <asp:BoundField DataField="登录名" HeaderText="登录名" />
        <asp:BoundField DataField="姓名" HeaderText="姓名" />
        <asp:BoundField DataField="所属机构" HeaderText="所属机构" />
        <asp:BoundField DataField="电话" HeaderText="电话" />
        <asp:BoundField DataField="邮箱" HeaderText="邮箱" />
        <asp:BoundField DataField="帐号状态" HeaderText="帐号状态" />
        <asp:BoundField DataField="在职状态" HeaderText="在职状态" />
    </Columns>
</asp:GridView>
<p class="noprint"><input type="button" value="打印" onclick="window.print()" /></p>
</form>
</body>
</html>
