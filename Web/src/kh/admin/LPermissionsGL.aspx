<%@ Page Language="C#" AutoEventWireup="true" CodeBehind="LPermissionsGL.aspx.cs" Inherits="Web.kh.admin.LPermissionsGL" %>
<!DOCTYPE html>
<html>
<head id="Head1" runat="server"><meta charset="utf-8" /><title>考核部门管理权限</title></head>
<body>
<form id="form1" runat="server">
<h4>考核部门管理权限</h4>
<div>
    管理机构 <asp:DropDownList ID="ddlDepartment" runat="server" AutoPostBack="true" OnSelectedIndexChanged="DdlDepartmentSelectedIndexChanged" />
    人员编号 <asp:TextBox ID="tbAdd" runat="server" />
    <asp:Button ID="btsearchStaff" runat="server" Text="查询" OnClick="BtSearchStaffClick" />
    <span id="spaninfo" runat="server" visible="false"><asp:Label ID="lbStaffnumbernote" runat="server" /><asp:Label ID="lbStaffnumber" runat="server" /> <asp:Label ID="lbStaffnamenote" runat="server" /><asp:Label ID="lbStaffname" runat="server" /></span>
    <asp:Button ID="btCheckergrade" runat="server" Text="添加" OnClick="BtCheckerGradeClick" />
</div>
<asp:GridView ID="gv" runat="server" AutoGenerateColumns="false" OnRowDeleting="GvRowDeleting" OnRowCreated="GvRowCreated">
    <Columns>
        <asp:BoundField DataField="id" HeaderText="id" />
        <asp:BoundField DataField="staffid" HeaderText="人员编号" />
        <asp:BoundField DataField="staff" HeaderText="姓名" />
        <asp:BoundField DataField="role" HeaderText="权限" />
        <asp:BoundField DataField="managedepartment" HeaderText="管理机构" />
        <asp:TemplateField HeaderText="删除"><ItemTemplate><asp:LinkButton ID="lbtDel" runat="server" CommandName="Delete" Text="删除" CausesValidation="false" OnClientClick="return confirm('删除该权限？');" /></ItemTemplate></asp:TemplateField>
    </Columns>
</asp:GridView>
</form>
</body>
</html>
