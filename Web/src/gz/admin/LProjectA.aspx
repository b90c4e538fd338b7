<%@ Page Language="C#" AutoEventWireup="true" CodeBehind="LProjectA.aspx.cs" Inherits="Web.gz.admin.LProjectA" %>
<!DOCTYPE html>
<html>
<head runat="server"><meta charset="utf-8" /><title>工资类别</title></head>
<body>
<form id="form1" runat="server">
<h4>工资类别（每个类别一张工资表）</h4>
<asp:GridView ID="GridView1" runat="server" AutoGenerateColumns="false" OnRowDeleting="GridView1RowDeleting" OnSelectedIndexChanging="GridView1SelectedIndexChanging" OnRowDataBound="GridView1RowDataBound" OnRowCreated="GridView1RowCreated">
    <Columns>
        <asp:BoundField DataField="project" HeaderText="类别" />
        <asp:BoundField DataField="view0" HeaderText="显示为0的项目" />
        <asp:BoundField DataField="managers" HeaderText="工资管理员" />
        <asp:TemplateField HeaderText="修改"><ItemTemplate><asp:LinkButton ID="lbtSelect" runat="server" CommandName="Select" Text="修改" CausesValidation="false" /></ItemTemplate></asp:TemplateField>
        <asp:TemplateField HeaderText="删除"><ItemTemplate><asp:LinkButton ID="lbtDel" runat="server" CommandName="Delete" Text="删除" CausesValidation="false" /></ItemTemplate></asp:TemplateField>
    </Columns>
</asp:GridView>
<div>
    <asp:Label ID="lbProject" runat="server" Text="添加模块：" />
    <asp:TextBox ID="tbProject" runat="server" />
    <asp:Label ID="lbOldproject" runat="server" Visible="false" />
    <asp:RequiredFieldValidator ID="RequiredFieldValidator1" runat="server" ControlToValidate="tbProject" Display="Dynamic" ErrorMessage="请输入类别名称" />
</div>
<div><asp:CheckBox ID="cbView0" runat="server" Text="工资条显示为0的项目" /></div>
<div>工资管理员：<asp:CheckBoxList ID="cblManagers" runat="server" RepeatDirection="Horizontal" /><asp:Label ID="lbWu" runat="server" /></div>
<div>
    <asp:Button ID="btAddProject" runat="server" Text="添加" OnClick="BtAddProjectClick" />
    <asp:Button ID="btEditProject" runat="server" Text="修改" OnClick="BtEditProjectClick" Visible="false" />
    <asp:Button ID="btDelProject" runat="server" Text="确认删除" OnClick="BtDelProjectClick" Visible="false" CausesValidation="false" OnClientClick="return confirm('删除该类别及其工资表？');" />
</div>
</form>
</body>
</html>
