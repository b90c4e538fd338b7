<%@ Page Language="C#" AutoEventWireup="true" CodeBehind="MSemesterPlan.aspx.cs" Inherits="Web.sy.show.MSemesterPlan" %>
<!DOCTYPE html>
<html>
<head id="Head1" runat="server"><meta charset="utf-8" /><title>学期计划审核</title></head>
<body>
<form id="fom" runat="server">
<h4>学期计划审核（<asp:Label ID="lbSemester" runat="server" />） <asp:Button ID="bt_sum" runat="server" Text="学期总结审核" OnClick="BtSumClick" /></h4>
<div>学科 <asp:RadioButtonList ID="rblCourse" runat="server" AutoPostBack="true" RepeatDirection="Horizontal" RepeatLayout="Flow" OnSelectedIndexChanged="RblCourseSelectedIndexChanged" /></div>
<div>年级 <asp:RadioButtonList ID="rblGrade" runat="server" AutoPostBack="true" RepeatDirection="Horizontal" RepeatLayout="Flow" OnSelectedIndexChanged="RblGradeSelectedIndexChanged" /></div>
<asp:GridView ID="GridView1" runat="server" AutoGenerateColumns="false" OnRowCreated="GridView1RowCreated" OnRowDataBound="GvRowDataBound" OnSelectedIndexChanging="GridView1SelectedIndexChanging">
    <Columns>
        <asp:BoundField DataField="id" HeaderText="id" />
        <asp:BoundField DataField="grade" HeaderText="年级" />
        <asp:BoundField DataField="classname" HeaderText="班级" />
        <asp:BoundField DataField="teachername" HeaderText="教师" />
        <asp:BoundField DataField="state" HeaderText="状态" />
        <asp:CommandField ShowSelectButton="true" SelectText="查看/审核" />
    </Columns>
</asp:GridView>
</form>
</body>
</html>
