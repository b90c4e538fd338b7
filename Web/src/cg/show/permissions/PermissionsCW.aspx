<%@ Page Language="C#" AutoEventWireup="true" CodeBehind="PermissionsCW.aspx.cs" Inherits="Web.cg.show.permissions.PermissionsCW" %>
<!DOCTYPE html>
<html>
<head id="Head1" runat="server"><meta charset="utf-8" /><title>财务权限</title><link rel="stylesheet" href="/css/site.css" /></head>
<body>
<form id="fom" runat="server">
    <div class="nav">
        <asp:HyperLink ID="HyperLink1" runat="server" NavigateUrl="PermissionsSQ.aspx" Text="申请审核" />
        <asp:HyperLink ID="HyperLink2" runat="server" NavigateUrl="PermissionsCG.aspx" Text="采购人员" />
        <asp:HyperLink ID="HyperLink3" runat="server" NavigateUrl="PermissionsZB.aspx" Text="竞争性采购审核" />
        <asp:HyperLink ID="HyperLink4" runat="server" NavigateUrl="PermissionsHT.aspx" Text="合同审核" />
        <asp:HyperLink ID="HyperLink5" runat="server" NavigateUrl="PermissionsCW.aspx" Text="财务" />
    </div>

    <h3>财务权限</h3>
    <div>
        部门 <asp:DropDownList ID="ddlDepartment" runat="server" AutoPostBack="true" OnSelectedIndexChanged="DdlDepartmentSelectedIndexChanged" />
        人员编号 <asp:TextBox ID="tbStaffnumber" runat="server" />
        <asp:Button ID="btAdd" runat="server" Text="添加" OnClick="BtAddClick" ValidationGroup="add" />
    </div>
    <asp:GridView ID="gvList" runat="server" AutoGenerateColumns="false" OnRowDeleting="GvListRowDeleting" OnRowCreated="GvListRowCreated" EmptyDataText="暂无人员">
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
