<%@ Page Language="C#" AutoEventWireup="true" CodeBehind="LCourseStAdd.aspx.cs" Inherits="Web.sy.admin.LCourseStAdd" %>
<!DOCTYPE html>
<html>
<head id="Head1" runat="server"><meta charset="utf-8" /><title>社团设置</title></head>
<body>
<form id="form1" runat="server">
<h4>社团设置（当前学期：<asp:Label ID="lbSemester" runat="server" />）</h4>
<div>社团类别 <asp:RadioButtonList ID="rblCourse" runat="server" AutoPostBack="true" RepeatDirection="Horizontal" RepeatLayout="Flow" OnSelectedIndexChanged="RblCourseSelectedIndexChanged" /></div>
<div>
    社团名称 <asp:TextBox ID="tbName" runat="server" MaxLength="50" />
    <asp:Button ID="btAdd" runat="server" Text="添加社团" OnClick="BtAddClick" />
</div>
<asp:GridView ID="GridView3" runat="server" AutoGenerateColumns="false" OnRowEditing="GridView3_RowEditing" OnRowUpdating="GridView3_RowUpdating"
    OnRowCancelingEdit="GridView3_RowCancelingEdit" OnRowCreated="GridView3_RowCreated" OnRowDeleting="GridView3_RowDeleting" OnRowDataBound="GridView3_RowDataBound">
    <Columns>
        <asp:BoundField DataField="id" HeaderText="id" ReadOnly="true" />
        <asp:BoundField DataField="coursecode" HeaderText="类别编码" ReadOnly="true" />
        <asp:TemplateField HeaderText="社团">
            <ItemTemplate><asp:Label ID="Label1" runat="server" Text='<%# Eval("grade") %>' /></ItemTemplate>
            <EditItemTemplate><asp:Label ID="Label1" runat="server" Text='<%# Eval("grade") %>' /></EditItemTemplate>
        </asp:TemplateField>
        <asp:TemplateField HeaderText="教师">
            <ItemTemplate><asp:Label ID="lbviewTeacher" runat="server" Text='<%# Eval("teachername") %>' /></ItemTemplate>
            <EditItemTemplate><asp:TextBox ID="tbEditTeachd" runat="server" Text='<%# Eval("teacherid") %>' /> （人员编号或姓名）</EditItemTemplate>
        </asp:TemplateField>
        <asp:BoundField DataField="checked" HeaderText="审核" ReadOnly="true" />
        <asp:CommandField ShowEditButton="true" EditText="设置教师" UpdateText="更新" CancelText="取消" />
        <asp:TemplateField HeaderText="删除">
            <ItemTemplate><asp:LinkButton ID="lbtDel" runat="server" CommandName="Delete" Text="删除" OnClientClick="return confirm('确定删除该社团？');" /></ItemTemplate>
        </asp:TemplateField>
    </Columns>
</asp:GridView>
<asp:Button ID="btChecked" runat="server" Text="审核" Visible="false" OnClick="BtCheckedClick" />
</form>
</body>
</html>
