<%@ Page Language="C#" AutoEventWireup="true" CodeBehind="MTeacherSet.aspx.cs" Inherits="Web.sy.show.MTeacherSet" %>
<!DOCTYPE html>
<html>
<head id="Head1" runat="server"><meta charset="utf-8" /><title>任课教师设置</title></head>
<body>
<form id="fom" runat="server">
<h4>任课教师设置（<asp:Label ID="lbSemester" runat="server" />）</h4>
<div>学科 <asp:RadioButtonList ID="rblCourse" runat="server" AutoPostBack="true" RepeatDirection="Horizontal" RepeatLayout="Flow" OnSelectedIndexChanged="RblCourseSelectedIndexChanged" /></div>
<div>年级 <asp:RadioButtonList ID="rblGrade" runat="server" AutoPostBack="true" RepeatDirection="Horizontal" RepeatLayout="Flow" OnSelectedIndexChanged="RblGradeSelectedIndexChanged" /></div>
<asp:GridView ID="GridView1" runat="server" AutoGenerateColumns="false" OnRowCreated="GridView1RowCreated" OnRowEditing="GridView1_RowEditing"
    OnRowUpdating="GridView1_RowUpdating" OnRowCancelingEdit="GridView1_RowCancelingEdit">
    <Columns>
        <asp:BoundField DataField="id" HeaderText="id" ReadOnly="true" />
        <asp:BoundField DataField="class" HeaderText="班级" ReadOnly="true" />
        <asp:TemplateField HeaderText="教师">
            <ItemTemplate><asp:Label ID="lbviewTeacher" runat="server" Text='<%# Eval("teachername") %>' /></ItemTemplate>
            <EditItemTemplate><asp:TextBox ID="tbEditTeachd" runat="server" Text='<%# Eval("teacherid") %>' /> （人员编号或姓名）</EditItemTemplate>
        </asp:TemplateField>
        <asp:BoundField DataField="checked" HeaderText="审核" ReadOnly="true" />
        <asp:CommandField ShowEditButton="true" EditText="设置教师" UpdateText="更新" CancelText="取消" />
    </Columns>
</asp:GridView>
<asp:Button ID="btChecked" runat="server" Text="审核" Visible="false" OnClick="BtCheckedClick" />
</form>
</body>
</html>
