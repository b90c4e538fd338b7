<%@ Page Language="C#" AutoEventWireup="true" CodeBehind="LStAtt.aspx.cs" Inherits="Web.sy.admin.LStAtt" %>
<!DOCTYPE html>
<html>
<head id="Head1" runat="server"><meta charset="utf-8" /><title>社团学生缺勤</title></head>
<body>
<form id="form1" runat="server">
<h4>社团学生缺勤
    <asp:Button ID="btExcel" runat="server" Text="导出" OnClick="BtExcelClick" Visible="false" />
    <asp:Button ID="btPrintView" runat="server" Text="打印" OnClick="BtPrintViewClick" Visible="false" /></h4>
<div>
    学期 <asp:DropDownList ID="ddlSemester" runat="server" />
    社团类别 <asp:DropDownList ID="ddlcourse" runat="server" AutoPostBack="true" OnSelectedIndexChanged="DdlCourseSelectedIndexChanged" />
    社团 <asp:DropDownList ID="ddlGrade" runat="server" AutoPostBack="true" OnSelectedIndexChanged="DdlGradeSelectedIndexChanged" />
    <asp:Button ID="btCha" runat="server" Text="查询" OnClick="BtChaClick" />
    <asp:Label ID="lb_m" runat="server" />
</div>
<asp:GridView ID="GridView1" runat="server" AutoGenerateColumns="false" OnRowDataBound="GridView1RowDataBound" OnRowCreated="GridView1RowCreated">
    <Columns>
        <asp:BoundField DataField="semestername" HeaderText="学期" />
        <asp:BoundField DataField="coursecode" HeaderText="学科类别" />
        <asp:BoundField DataField="grade" HeaderText="社团" />
        <asp:BoundField DataField="planname" HeaderText="课题" />
        <asp:BoundField DataField="teachername" HeaderText="任课教师" />
        <asp:BoundField DataField="classdate1" HeaderText="授课日期" />
        <asp:BoundField DataField="classid" HeaderText="节次" />
        <asp:BoundField DataField="att" HeaderText="缺勤学生" />
    </Columns>
</asp:GridView>
</form>
</body>
</html>
