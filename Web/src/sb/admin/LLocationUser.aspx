<%@ Page Language="C#" AutoEventWireup="true" CodeBehind="LLocationUser.aspx.cs" Inherits="Web.sb.admin.LLocationUser" %>
<!DOCTYPE html>
<html>
<head id="Head1" runat="server"><meta charset="utf-8" /><title>使用地点</title><link rel="stylesheet" href="/css/site.css" /></head>
<body>
<form id="form1" runat="server">
<h4>使用地点（保管地点）及责任人</h4>
<asp:GridView ID="gvUserlocation" runat="server" AutoGenerateColumns="false" OnRowEditing="GvUserLocationRowEditing" OnRowUpdating="GvUserLocationRowUpdating"
    OnRowCancelingEdit="GvUserLocationRowCancelingEdit" OnRowCreated="GvUserlocationRowCreated" OnRowDeleting="GvUserLocationRowDeleting">
    <Columns>
        <asp:BoundField DataField="id" HeaderText="id" ReadOnly="true" />
        <asp:BoundField DataField="locationid" HeaderText="地点编号" ReadOnly="true" />
        <asp:TemplateField HeaderText="使用地点">
            <ItemTemplate><%# Eval("location") %></ItemTemplate>
            <EditItemTemplate><asp:TextBox ID="TbLocation" runat="server" Text='<%# Eval("location") %>' /></EditItemTemplate>
        </asp:TemplateField>
        <asp:TemplateField HeaderText="责任人编号">
            <ItemTemplate><%# Eval("managerid") %></ItemTemplate>
            <EditItemTemplate><asp:TextBox ID="tbStaffnumber" runat="server" Text='<%# Eval("managerid") %>' placeholder="人员编号/电话/邮箱" /></EditItemTemplate>
        </asp:TemplateField>
        <asp:BoundField DataField="manager" HeaderText="责任人" ReadOnly="true" />
        <asp:CommandField ShowEditButton="true" EditText="修改" UpdateText="更新" CancelText="取消" CausesValidation="false" />
        <asp:TemplateField HeaderText="删除"><ItemTemplate><asp:LinkButton ID="lbtDel" runat="server" CommandName="Delete" Text="删除" CausesValidation="false" OnClientClick="return confirm('确定删除该使用地点？');" /></ItemTemplate></asp:TemplateField>
    </Columns>
</asp:GridView>
<div>
    添加使用地点 <asp:TextBox ID="tbAdduserlocation" runat="server" MaxLength="50" />
    <asp:Button ID="Button1" runat="server" Text="添加" OnClick="AdduserLocationClick" ValidationGroup="add" />
    <asp:RequiredFieldValidator ID="RequiredFieldValidator10" runat="server" ControlToValidate="tbAdduserlocation" ValidationGroup="add" Display="Dynamic" ErrorMessage="请输入使用地点" />
    <asp:RegularExpressionValidator ID="RegularExpressionValidator4" runat="server" ControlToValidate="tbAdduserlocation" ValidationGroup="add" Display="Dynamic" ValidationExpression="^[^'&quot;&lt;&gt;]{1,50}$" ErrorMessage="不超过50字，不含引号和尖括号" />
</div>
</form>
</body>
</html>
