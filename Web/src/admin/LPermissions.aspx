<%@ Page Language="C#" AutoEventWireup="true" CodeBehind="LPermissions.aspx.cs" Inherits="Web.admin.LPermissions" %>
<!DOCTYPE html>
<html>
<head id="Head1" runat="server"><meta charset="utf-8" /><title>权限维护</title></head>
<body>
<form id="form1" runat="server">
<div>
    <asp:Label ID="lbRole" runat="server" />权限 &nbsp;
    管理机构 <asp:DropDownList ID="ddlDepartment" runat="server" AutoPostBack="true" OnSelectedIndexChanged="DdlDepartmentSelectedIndexChanged" />
    人员编号 <asp:TextBox ID="tbAdd" runat="server" />
    <asp:RequiredFieldValidator ID="RequiredFieldValidator4" runat="server" ControlToValidate="tbAdd" ValidationGroup="add" Display="Dynamic" ErrorMessage="请输入人员编号" />
    <asp:Button ID="btAdd" runat="server" Text="添加" OnClick="BtAddClick" ValidationGroup="add" />
</div>
<asp:GridView ID="gv" runat="server" AutoGenerateColumns="false" OnRowDeleting="GvRowDeleting" OnRowCreated="GvRowCreated">
    <Columns>
        <asp:BoundField DataField="id" HeaderText="id" />
        <asp:BoundField DataField="staffid" HeaderText="人员编号" />
        <asp:BoundField DataField="staff" HeaderText="姓名" />
        <asp:BoundField DataField="role" HeaderText="权限" />
        <asp:BoundField DataField="managedepartment" HeaderText="管理机构" />
        <asp:TemplateField HeaderText="删除"><ItemTemplate><asp:LinkButton ID="lbDel" runat="server" CommandName="Delete" Text="删除" CausesValidation="false" OnClientClick="return confirm('删除该权限？');" /></ItemTemplate></asp:TemplateField>
    </Columns>
</asp:GridView>
</form>
</body>
</html>
