<%@ Page Language="C#" AutoEventWireup="true" CodeBehind="LStaffDel.aspx.cs" Inherits="Web.admin.LStaffDel" %>
<!DOCTYPE html>
<html>
<head id="Head1" runat="server"><meta charset="utf-8" /><title>人员删除</title></head>
<body>
<form id="form1" runat="server">
<asp:Panel ID="Panel3" runat="server">
    <p>系统人数超过授权限制时，请删除不再使用的人员后重新登录。</p>
    <asp:Label ID="lbRowscountview" runat="server" />
    <asp:GridView ID="GridView1" runat="server" AutoGenerateColumns="false" OnRowCreated="GridView1RowCreated">
        <Columns>
            <asp:TemplateField>
                <HeaderTemplate><asp:CheckBox ID="CheckBox2" runat="server" AutoPostBack="true" OnCheckedChanged="CheckBox2CheckedChanged" /></HeaderTemplate>
                <ItemTemplate><asp:CheckBox ID="CheckBox1" runat="server" /></ItemTemplate>
            </asp:TemplateField>
            <asp:BoundField DataField="id" HeaderText="序号" />
            <asp:BoundField DataField="人员编号" HeaderText="人员编号" />
            <asp:BoundField DataField="登录名" HeaderText="登录名" />
            <asp:BoundField DataField="姓名" HeaderText="姓名" />
            <asp:BoundField DataField="所属机构" HeaderText="所属机构" />
            <asp:BoundField DataField="帐号状态" HeaderText="帐号状态" />
            <asp:BoundField DataField="在职状态" HeaderText="在职状态" />
        </Columns>
    </asp:GridView>
    <asp:Button ID="btDelAll" runat="server" Text="删除选中人员" OnClick="BtDelAllClick" OnClientClick="return confirm('确定删除选中的人员？');" />
    <asp:Button ID="Button1" runat="server" Text="退出" OnClick="Button1Click" />
</asp:Panel>
</form>
</body>
</html>
