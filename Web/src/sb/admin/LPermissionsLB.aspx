<%@ Page Language="C#" AutoEventWireup="true" CodeBehind="LPermissionsLB.aspx.cs" Inherits="Web.sb.admin.LPermissionsLB" %>
<!DOCTYPE html>
<html>
<head id="Head1" runat="server"><meta charset="utf-8" /><title>类别管理员</title><link rel="stylesheet" href="/css/site.css" /></head>
<body>
<form id="form1" runat="server">
<div><asp:LinkButton ID="lbtGL" runat="server" Text="设备管理员" OnClick="LbtGLClick" CausesValidation="false" /> | <asp:LinkButton ID="lbtLB" runat="server" Text="类别管理员" OnClick="LbtGLClick" CausesValidation="false" /> | <asp:LinkButton ID="lbtSH" runat="server" Text="审核人" OnClick="LbtGLClick" CausesValidation="false" /></div>
<h4>类别管理员（借还台）</h4>
<asp:Label ID="lbMessageManager" runat="server" />
<asp:GridView ID="GridView1" runat="server" AutoGenerateColumns="false" OnRowDeleting="GridView1RowDeleting" OnRowCreated="GridView1RowCreated" OnRowDataBound="GridView1RowDataBound">
    <Columns>
        <asp:BoundField DataField="id" HeaderText="id" />
        <asp:BoundField DataField="categoriesname" HeaderText="设备类别" />
        <asp:BoundField DataField="staffid" HeaderText="人员编号" />
        <asp:BoundField DataField="staffname" HeaderText="姓名" />
        <asp:TemplateField HeaderText="删除"><ItemTemplate><asp:LinkButton ID="lbtDel" runat="server" CommandName="Delete" Text="删除" CausesValidation="false" OnClientClick="return confirm('删除该权限？');" /></ItemTemplate></asp:TemplateField>
    </Columns>
</asp:GridView>
<div>
    人员编号 <asp:TextBox ID="tbStaffnumber" runat="server" />
    <asp:Button ID="btsearchStaff" runat="server" Text="查询" OnClick="BtSearchStaffClick" />
    <span id="spaninfo" runat="server" visible="false"><asp:Label ID="lbStaffnumbernote" runat="server" /><asp:Label ID="lbStaffnumber" runat="server" /> <asp:Label ID="lbStaffnamenote" runat="server" /><asp:Label ID="lbStaffname" runat="server" /></span>
    设备类别 <asp:DropDownList ID="ddlCategories" runat="server" />
    <asp:Button ID="btCheckergrade" runat="server" Text="添加" OnClick="BtCheckerGradeClick" />
</div>
</form>
</body>
</html>
