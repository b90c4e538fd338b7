<%@ Page Language="C#" AutoEventWireup="true" CodeBehind="LOverView.aspx.cs" Inherits="Web.sy.admin.LOverView" %>
<!DOCTYPE html>
<html>
<head id="Head1" runat="server"><meta charset="utf-8" /><title>进度概览</title></head>
<body>
<form id="form1" runat="server">
<h4>进度概览（<asp:Label ID="lbSemester" runat="server" />）
    <asp:Button ID="btExcel" runat="server" Text="导出" OnClick="BtExcelClick" Visible="false" />
    <asp:Button ID="btPrintView" runat="server" Text="打印" OnClick="BtPrintViewClick" Visible="false" /></h4>
<div>学科 <asp:RadioButtonList ID="rblCourse" runat="server" AutoPostBack="true" RepeatDirection="Horizontal" RepeatLayout="Flow" OnSelectedIndexChanged="RblCourseSelectedIndexChanged" /></div>
<div>年级 <asp:RadioButtonList ID="rblGrade" runat="server" AutoPostBack="true" RepeatDirection="Horizontal" RepeatLayout="Flow" OnSelectedIndexChanged="RblGradeSelectedIndexChanged" /></div>
<asp:GridView ID="GridView1" runat="server" AutoGenerateColumns="false" OnRowDataBound="GvRowDataBound" OnRowCreated="GridView1RowCreated">
    <Columns>
        <asp:BoundField DataField="id" HeaderText="id" />
        <asp:BoundField DataField="coursename" HeaderText="学科" />
        <asp:BoundField DataField="grade" HeaderText="年级" />
        <asp:BoundField DataField="class" HeaderText="班级" />
        <asp:BoundField DataField="teachername" HeaderText="任课教师" />
        <asp:BoundField DataField="process" HeaderText="完成进度" />
    </Columns>
</asp:GridView>
</form>
</body>
</html>
