<%@ Page Language="C#" AutoEventWireup="true" CodeBehind="LSemesterSum.aspx.cs" Inherits="Web.sy.admin.LSemesterSum" %>
<!DOCTYPE html>
<html>
<head id="Head1" runat="server"><meta charset="utf-8" /><title>教学总结</title></head>
<body>
<form id="form1" runat="server">
<h4>教学总结
    <asp:Button ID="bt_sum" runat="server" Text="教学计划" OnClick="BtSumClick" />
    <asp:Button ID="btExcel" runat="server" Text="导出" OnClick="BtExcelClick" Visible="false" />
    <asp:Button ID="btPrintView" runat="server" Text="打印" OnClick="BtPrintViewClick" Visible="false" /></h4>
<div>
    学期 <asp:DropDownList ID="ddlSemester" runat="server" />
    学科 <asp:DropDownList ID="ddlcourse" runat="server" AutoPostBack="true" OnSelectedIndexChanged="DdlCourseSelectedIndexChanged" />
    年级 <asp:DropDownList ID="ddlGrade" runat="server" />
    <asp:Button ID="btCha" runat="server" Text="查询" OnClick="BtChaClick" />
    <asp:Label ID="lb_m" runat="server" />
</div>
<asp:GridView ID="GridView1" runat="server" AutoGenerateColumns="false" OnRowDataBound="GvRowDataBound" OnRowCreated="GridView1RowCreated" OnSelectedIndexChanging="GridView1SelectedIndexChanging">
    <Columns>
        <asp:BoundField DataField="id" HeaderText="id" />
        <asp:BoundField DataField="semestername" HeaderText="学期" />
        <asp:BoundField DataField="coursename" HeaderText="学科" />
        <asp:BoundField DataField="grade" HeaderText="年级" />
        <asp:BoundField DataField="classname" HeaderText="班级" />
        <asp:BoundField DataField="teachername" HeaderText="任课教师" />
        <asp:BoundField DataField="state" HeaderText="状态" />
        <asp:CommandField ShowSelectButton="true" SelectText="查看" />
    </Columns>
</asp:GridView>
</form>
</body>
</html>
