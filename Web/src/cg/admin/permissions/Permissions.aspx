<%@ Page Language="C#" AutoEventWireup="true" CodeBehind="Permissions.aspx.cs" Inherits="Web.cg.admin.permissions.Permissions" %>
<!DOCTYPE html>
<html>
<head id="Head1" runat="server"><meta charset="utf-8" /><title>采购权限总览</title><link rel="stylesheet" href="/css/site.css" /></head>
<body>
<form id="form1" runat="server">
    <div class="nav">
        <a href="Permissions.aspx">权限总览</a>
        <asp:HyperLink ID="HyperLink1" runat="server" NavigateUrl="PermissionsSq.aspx" Text="申请审核人员" />
        <asp:HyperLink ID="HyperLink2" runat="server" NavigateUrl="PermissionsSqgl.aspx" Text="申请审批人员" />
        <asp:HyperLink ID="HyperLink3" runat="server" NavigateUrl="PermissionsCg.aspx" Text="采购人员" />
        <asp:HyperLink ID="HyperLink4" runat="server" NavigateUrl="PermissionsGl.aspx" Text="采购管理（部门）" />
        <asp:HyperLink ID="HyperLink5" runat="server" NavigateUrl="PermissionsZb.aspx" Text="竞争性采购审核人员" />
        <asp:HyperLink ID="HyperLink6" runat="server" NavigateUrl="PermissionsZbgl.aspx" Text="竞争性采购审批人员" />
        <asp:HyperLink ID="HyperLink7" runat="server" NavigateUrl="PermissionsHt.aspx" Text="合同审核人员" />
        <asp:HyperLink ID="HyperLink8" runat="server" NavigateUrl="PermissionsHtgl.aspx" Text="合同审批人员" />
        <asp:HyperLink ID="HyperLink9" runat="server" NavigateUrl="PermissionsCw.aspx" Text="财务人员" />
        <asp:HyperLink ID="HyperLink10" runat="server" NavigateUrl="PermissionsCwgl.aspx" Text="财务管理人员" />
        <asp:HyperLink ID="HyperLink11" runat="server" NavigateUrl="PermissionsCwjd.aspx" Text="财务监督人员" />
    </div>
    <h3>采购管理（部门）</h3>
    <div>
        管理部门 <asp:DropDownList ID="ddlDepartment" runat="server" />
        关键字 <asp:TextBox ID="TbGl" runat="server" />
        <asp:Button ID="BtGlSearch" runat="server" Text="查询" OnClick="BtGlSearchClick" />
    </div>
    <asp:GridView ID="gv" runat="server" AutoGenerateColumns="false" OnRowCreated="GvRowCreated" EmptyDataText="暂无人员">
    <Columns>
        <asp:BoundField DataField="id" HeaderText="id" />
        <asp:BoundField DataField="staffid" HeaderText="人员编号" />
        <asp:BoundField DataField="staff" HeaderText="姓名" />
        <asp:BoundField DataField="role" HeaderText="权限" />
        <asp:BoundField DataField="managedepartment" HeaderText="管理部门" />
    </Columns>
    </asp:GridView>
    <h3>部门业务权限</h3>
    <div>
        管理部门 <asp:DropDownList ID="DdlDepartmentYw" runat="server" />
        权限 <asp:DropDownList ID="DdlRoleYw" runat="server">
            <asp:ListItem Value="" Text="所有" />
            <asp:ListItem Value="申请" /><asp:ListItem Value="采购" /><asp:ListItem Value="竞争性采购" /><asp:ListItem Value="合同" /><asp:ListItem Value="财务" />
        </asp:DropDownList>
        人员 <asp:TextBox ID="TbStaffYw" runat="server" />
        <asp:Button ID="BtYwSearch" runat="server" Text="查询" OnClick="BtYwSearchClick" />
    </div>
    <asp:GridView ID="GvYw" runat="server" AutoGenerateColumns="false" OnRowCreated="GvRowCreated" EmptyDataText="暂无人员">
    <Columns>
        <asp:BoundField DataField="id" HeaderText="id" />
        <asp:BoundField DataField="staffid" HeaderText="人员编号" />
        <asp:BoundField DataField="staff" HeaderText="姓名" />
        <asp:BoundField DataField="rank" HeaderText="级别" />
        <asp:BoundField DataField="role" HeaderText="权限" />
        <asp:BoundField DataField="managedepartment" HeaderText="管理部门" />
        <asp:BoundField DataField="quota" HeaderText="额度" />
    </Columns>
    </asp:GridView>
    <h3>审批与管理权限</h3>
    <div>
        权限 <asp:DropDownList ID="DdlRoleGl" runat="server">
            <asp:ListItem Value="" Text="所有" />
            <asp:ListItem Value="申请管理" /><asp:ListItem Value="竞争性采购管理" /><asp:ListItem Value="合同管理" /><asp:ListItem Value="财务管理" /><asp:ListItem Value="财务监督" />
        </asp:DropDownList>
        人员 <asp:TextBox ID="tbStaffGl" runat="server" />
        <asp:Button ID="BtYWGlSearch" runat="server" Text="查询" OnClick="BtYWGlSearchClick" />
    </div>
    <asp:GridView ID="GvGl" runat="server" AutoGenerateColumns="false" OnRowCreated="GvRowCreated" EmptyDataText="暂无人员">
    <Columns>
        <asp:BoundField DataField="id" HeaderText="id" />
        <asp:BoundField DataField="staffid" HeaderText="人员编号" />
        <asp:BoundField DataField="staff" HeaderText="姓名" />
        <asp:BoundField DataField="rank" HeaderText="级别" />
        <asp:BoundField DataField="role" HeaderText="权限" />
        <asp:BoundField DataField="managedepartment" HeaderText="管理部门" />
        <asp:BoundField DataField="quota" HeaderText="额度" />
    </Columns>
    </asp:GridView>
</form>
</body>
</html>
