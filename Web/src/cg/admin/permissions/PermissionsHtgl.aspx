<%@ Page Language="C#" AutoEventWireup="true" CodeBehind="PermissionsHtgl.aspx.cs" Inherits="Web.cg.admin.permissions.PermissionsHtgl" %>
<!DOCTYPE html>
<html>
<head id="Head1" runat="server"><meta charset="utf-8" /><title>合同审批人员</title><link rel="stylesheet" href="/css/site.css" /></head>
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
    <h3>合同审批人员（合同管理）</h3>
    <div>
        人员编号 <asp:TextBox ID="tbAdd" runat="server" />
        <asp:Button ID="btAdd" runat="server" Text="添加" OnClick="BtAddClick" ValidationGroup="add" />
        <asp:RequiredFieldValidator ID="RequiredFieldValidator4" runat="server" ControlToValidate="tbAdd" ValidationGroup="add" Display="Dynamic" ErrorMessage="请输入人员编号" />
    </div>
    <asp:GridView ID="gv" runat="server" AutoGenerateColumns="false" OnRowDeleting="GvRowDeleting" OnRowCreated="GvRowCreated" EmptyDataText="暂无人员">
    <Columns>
        <asp:BoundField DataField="id" HeaderText="id" />
        <asp:BoundField DataField="staffid" HeaderText="人员编号" />
        <asp:BoundField DataField="staff" HeaderText="姓名" />
        <asp:BoundField DataField="rank" HeaderText="级别" />
        <asp:BoundField DataField="role" HeaderText="权限" />
        <asp:BoundField DataField="managedepartment" HeaderText="管理部门" />
        <asp:BoundField DataField="quota" HeaderText="额度" />
        <asp:TemplateField HeaderText="删除"><ItemTemplate><asp:LinkButton ID="lbDel" runat="server" CommandName="Delete" Text="删除" CausesValidation="false" OnClientClick="return confirm('删除该权限？');" /></ItemTemplate></asp:TemplateField>
    </Columns>
    </asp:GridView>
</form>
</body>
</html>
