<%@ Page Language="C#" AutoEventWireup="true" CodeBehind="SelectClass.aspx.cs" Inherits="Web.sy.show.SelectClass" %>
<!DOCTYPE html>
<html>
<head id="Head1" runat="server"><meta charset="utf-8" /><title>选择任课班级</title></head>
<body>
<form id="fom" runat="server">
<h4>选择任课班级（<asp:Label ID="lbSemester" runat="server" />）</h4>
<div>学科 <asp:RadioButtonList ID="rblCourse" runat="server" AutoPostBack="true" RepeatDirection="Horizontal" RepeatLayout="Flow" OnSelectedIndexChanged="RblCourseSelectedIndexChanged" /></div>
<div>年级 <asp:RadioButtonList ID="rblGrade" runat="server" AutoPostBack="true" RepeatDirection="Horizontal" RepeatLayout="Flow" OnSelectedIndexChanged="RblGradeSelectedIndexChanged" /></div>
<div>班级 <asp:CheckBoxList ID="cblClass" runat="server" RepeatDirection="Horizontal" RepeatLayout="Flow" />
    <asp:Button ID="btSelectclass" runat="server" Text="选择" Visible="false" OnClick="BtSelectClassClick" /></div>
<h4>我的任课班级</h4>
<asp:GridView ID="GridView2" runat="server" AutoGenerateColumns="false" OnRowCreated="GridView2RowCreated" OnRowDeleting="GridView2RowDeleting" OnRowDataBound="GridView2RowDataBound">
    <Columns>
        <asp:BoundField DataField="id" HeaderText="id" />
        <asp:BoundField DataField="coursename" HeaderText="学科" />
        <asp:TemplateField HeaderText="班级"><ItemTemplate><%# Eval("grade") %>(<%# Eval("class") %>)班</ItemTemplate></asp:TemplateField>
        <asp:BoundField DataField="checked" HeaderText="审核" />
        <asp:TemplateField HeaderText="退选">
            <ItemTemplate><asp:LinkButton ID="gvlbdel" runat="server" CommandName="Delete" Text="退选" OnClientClick="return confirm('确定退选该班级？');" /></ItemTemplate>
        </asp:TemplateField>
    </Columns>
</asp:GridView>
</form>
</body>
</html>
