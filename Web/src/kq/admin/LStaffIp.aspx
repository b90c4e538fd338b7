<%@ Page Language="C#" AutoEventWireup="true" CodeBehind="LStaffIp.aspx.cs" Inherits="Web.kq.admin.LStaffIp" %>
<!DOCTYPE html>
<html>
<head id="Head1" runat="server"><meta charset="utf-8" /><title>人员IP绑定</title></head>
<body>
<form id="form1" runat="server">
<h4>人员IP绑定</h4>
<div><asp:CheckBox ID="cbStaffip" runat="server" Text="启用人员IP绑定（网络考勤只认绑定的IP）" AutoPostBack="true" OnCheckedChanged="CbStaffipCheckedChanged" /></div>
<asp:Panel ID="neirong" runat="server" Visible="false">
<h4>已绑定</h4>
<asp:GridView ID="GridView1" runat="server" AutoGenerateColumns="false" OnRowDeleting="GridView1RowDeleting" OnRowDataBound="GridView1RowDataBound" OnRowCreated="GridView1RowCreated">
    <Columns>
        <asp:BoundField DataField="staffid" HeaderText="人员编号" />
        <asp:BoundField DataField="staffname" HeaderText="姓名" />
        <asp:BoundField DataField="ip" HeaderText="IP" />
        <asp:TemplateField HeaderText="删除"><ItemTemplate><asp:LinkButton ID="lbtDel" runat="server" CommandName="Delete" Text="删除" OnClientClick="return confirm('删除该绑定？');" /></ItemTemplate></asp:TemplateField>
    </Columns>
</asp:GridView>
<h4>未绑定（IP 为最近一次登录的地址）</h4>
<asp:GridView ID="GridView2" runat="server" AutoGenerateColumns="false" OnSelectedIndexChanging="GridView2SelectedIndexChanging">
    <Columns>
        <asp:BoundField DataField="staffid" HeaderText="人员编号" />
        <asp:BoundField DataField="staffname" HeaderText="姓名" />
        <asp:TemplateField HeaderText="IP"><ItemTemplate><asp:TextBox ID="tbIP" runat="server" Text='<%# Eval("ip") %>' /></ItemTemplate></asp:TemplateField>
        <asp:TemplateField HeaderText="绑定"><ItemTemplate><asp:LinkButton ID="lbtSelect" runat="server" CommandName="Select" Text="绑定" /></ItemTemplate></asp:TemplateField>
    </Columns>
</asp:GridView>
</asp:Panel>
</form>
</body>
</html>
