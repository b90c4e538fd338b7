<%@ Page Language="C#" AutoEventWireup="true" CodeBehind="PermissionsSh.aspx.cs" Inherits="Web.zb.admin.PermissionsSh" %>
<!DOCTYPE html>
<html>
<head id="Head1" runat="server"><meta charset="utf-8" /><title>单位人员角色</title><link rel="stylesheet" href="/css/site.css" />
<style>
    #thisBG { display: none; position: fixed; left: 0; top: 0; width: 100%; height: 100%; background: #000; opacity: .3; }
    #showMask { display: none; position: absolute; left: 10%; top: 40px; width: 80%; background: #fff; border: 1px solid #889; padding: 12px; }
</style>
<script>
    function doSubmit2() { document.getElementById('thisBG').style.display = 'block'; document.getElementById('showMask').style.display = 'block'; }
    function btnclose() { document.getElementById('thisBG').style.display = 'none'; document.getElementById('showMask').style.display = 'none'; }
</script></head>
<body>
<form id="form1" runat="server">
<h4>单位人员角色</h4>
<div>
    <asp:LinkButton ID="linklist" runat="server" Text="添加人员角色" OnClick="LinkListAddClick" CausesValidation="false" />
    人员 <asp:DropDownList ID="DdlStaff" runat="server" AutoPostBack="true" OnSelectedIndexChanged="DdlStaffSelectedIndexChanged" />
    角色 <asp:DropDownList ID="DdlRoleSearch" runat="server" AutoPostBack="true" OnSelectedIndexChanged="DdlDepartmentSelectedIndexChanged">
        <asp:ListItem Value="审核">审核（录入支付）</asp:ListItem>
        <asp:ListItem Value="复审">复审（审批支付）</asp:ListItem>
        <asp:ListItem Value="使用">使用（查看本单位）</asp:ListItem>
        <asp:ListItem Value="查询">查询（跨单位查询）</asp:ListItem>
    </asp:DropDownList>
</div>
<asp:GridView ID="GridView1" runat="server" AutoGenerateColumns="false">
    <Columns>
        <asp:BoundField DataField="staffid" HeaderText="人员编号" />
        <asp:BoundField DataField="staffname" HeaderText="姓名" />
        <asp:BoundField DataField="agencycode" HeaderText="单位代码" />
        <asp:BoundField DataField="name" HeaderText="单位名称" />
        <asp:BoundField DataField="role" HeaderText="角色" />
    </Columns>
</asp:GridView>
<div id="thisBG" runat="server"></div>
<div id="showMask" runat="server">
    <asp:Panel ID="PlStaffSerch" runat="server">
        人员编号 <asp:TextBox ID="TbStaff" runat="server" />
        <asp:RequiredFieldValidator ID="RequiredFieldValidator4" runat="server" ControlToValidate="TbStaff" ValidationGroup="s" Display="Dynamic" ErrorMessage="请输入人员编号" />
        <asp:Button ID="BtSearch" runat="server" Text="查询" OnClick="BtSearchClick" ValidationGroup="s" />
    </asp:Panel>
    <asp:Panel ID="PlStaff" runat="server" Visible="false">
        <p>人员：<asp:Label ID="LbStaff" runat="server" /></p>
        <p>单位：<asp:CheckBoxList ID="CblAgency" runat="server" RepeatDirection="Horizontal" RepeatColumns="4" /></p>
        <p>角色：<asp:DropDownList ID="DdlRole" runat="server">
        <asp:ListItem Value="审核">审核（录入支付）</asp:ListItem>
        <asp:ListItem Value="复审">复审（审批支付）</asp:ListItem>
        <asp:ListItem Value="使用">使用（查看本单位）</asp:ListItem>
        <asp:ListItem Value="查询">查询（跨单位查询）</asp:ListItem>
        </asp:DropDownList>
        <asp:Button ID="BtAdd" runat="server" Text="添加" OnClick="BtAddClick" CausesValidation="false" /></p>
        <asp:GridView ID="gv" runat="server" AutoGenerateColumns="false" OnRowDeleting="GvRowDeleting" OnRowCreated="GvRowCreated">
            <Columns>
                <asp:BoundField DataField="id" HeaderText="id" />
                <asp:BoundField DataField="agencycode" HeaderText="单位代码" />
                <asp:BoundField DataField="name" HeaderText="单位名称" />
                <asp:BoundField DataField="role" HeaderText="角色" />
                <asp:TemplateField HeaderText="删除"><ItemTemplate><asp:LinkButton ID="lbtDel" runat="server" CommandName="Delete" Text="删除" CausesValidation="false" OnClientClick="return confirm('删除该角色？');" /></ItemTemplate></asp:TemplateField>
            </Columns>
        </asp:GridView>
    </asp:Panel>
    <asp:Button ID="BtC" runat="server" Text="关闭" OnClick="BtCClick" CausesValidation="false" />
</div>
<asp:Literal ID="Literal1" runat="server" />
</form>
</body>
</html>
