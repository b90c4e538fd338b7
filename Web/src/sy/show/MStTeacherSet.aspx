<%@ Page Language="C#" AutoEventWireup="true" CodeBehind="MStTeacherSet.aspx.cs" Inherits="Web.sy.show.MStTeacherSet" %>
<!DOCTYPE html>
<html>
<head id="Head1" runat="server"><meta charset="utf-8" /><title>指导教师设置</title></head>
<body>
<form id="fom" runat="server">
<h4>指导教师设置（<asp:Label ID="lbSemester" runat="server" />）</h4>
<div>社团类别 <asp:RadioButtonList ID="rblCourse" runat="server" AutoPostBack="true" RepeatDirection="Horizontal" RepeatLayout="Flow" OnSelectedIndexChanged="RblCourseSelectedIndexChanged" /></div>
<div>社团名称 <asp:TextBox ID="tbName" runat="server" MaxLength="50" />
    <asp:RequiredFieldValidator ID="RequiredFieldValidator11" runat="server" ControlToValidate="tbName" ValidationGroup="add" Display="Dynamic" ErrorMessage="请填写社团名称" />
    <asp:Button ID="btAdd" runat="server" Text="添加社团" OnClick="BtAddClick" ValidationGroup="add" /></div>
<asp:GridView ID="GridView1" runat="server" AutoGenerateColumns="false" OnRowCreated="GridView1RowCreated" OnRowEditing="GridView1_RowEditing"
    OnRowUpdating="GridView1_RowUpdating" OnRowCancelingEdit="GridView1_RowCancelingEdit">
    <Columns>
        <asp:BoundField DataField="id" HeaderText="id" ReadOnly="true" />
        <asp:BoundField DataField="grade" HeaderText="社团" ReadOnly="true" />
        <asp:TemplateField HeaderText="指导教师">
            <ItemTemplate><asp:Label ID="lbviewTeacher" runat="server" Text='<%# Eval("teachername") %>' /></ItemTemplate>
            <EditItemTemplate><asp:TextBox ID="tbEditTeachd" runat="server" Text='<%# Eval("teacherid") %>' /> （人员编号或姓名）</EditItemTemplate>
        </asp:TemplateField>
        <asp:BoundField DataField="checked" HeaderText="审核" ReadOnly="true" />
        <asp:CommandField ShowEditButton="true" EditText="设置教师" UpdateText="更新" CancelText="取消" CausesValidation="false" />
    </Columns>
</asp:GridView>
<asp:Button ID="btChecked" runat="server" Text="审核" Visible="false" OnClick="BtCheckedClick" CausesValidation="false" />
</form>
</body>
</html>
