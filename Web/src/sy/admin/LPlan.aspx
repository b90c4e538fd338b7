<%@ Page Language="C#" AutoEventWireup="true" CodeBehind="LPlan.aspx.cs" Inherits="Web.sy.admin.LPlan" %>
<!DOCTYPE html>
<html>
<head id="Head1" runat="server"><meta charset="utf-8" /><title>教学计划</title></head>
<body>
<form id="form1" runat="server">
<h4>教学计划
    <asp:Button ID="btExcel" runat="server" Text="导出" OnClick="BtExcelClick" Visible="false" />
    <asp:Button ID="btPrintView" runat="server" Text="打印" OnClick="BtPrintViewClick" Visible="false" /></h4>
<div>
    学期 <asp:DropDownList ID="ddlSemester" runat="server" />
    学科 <asp:DropDownList ID="ddlcourse" runat="server" AutoPostBack="true" OnSelectedIndexChanged="DdlCourseSelectedIndexChanged" />
    年级 <asp:DropDownList ID="ddlGrade" runat="server" AutoPostBack="true" OnSelectedIndexChanged="DdlGradeSelectedIndexChanged" />
    班级 <asp:DropDownList ID="ddlClass" runat="server" />
    <asp:Button ID="btCha" runat="server" Text="查询" OnClick="BtChaClick" />
    <asp:Label ID="lb_m" runat="server" />
</div>
<asp:GridView ID="GridView1" runat="server" AutoGenerateColumns="false" OnRowDataBound="GridView1RowDataBound" OnRowCreated="GridView1RowCreated" OnRowDeleting="GridView1RowDeleting">
    <Columns>
        <asp:BoundField DataField="id" HeaderText="id" />
        <asp:BoundField DataField="semestername" HeaderText="学期" />
        <asp:BoundField DataField="coursename" HeaderText="学科" />
        <asp:BoundField DataField="grade" HeaderText="年级" />
        <asp:BoundField DataField="classname" HeaderText="班级" />
        <asp:BoundField DataField="paixu" HeaderText="序号" />
        <asp:BoundField DataField="planname" HeaderText="课题" />
        <asp:BoundField DataField="teachername" HeaderText="任课教师" />
        <asp:BoundField DataField="state" HeaderText="状态" />
        <asp:TemplateField HeaderText="查看"><ItemTemplate><asp:HyperLink ID="HyperLink_select" runat="server" Text="查看" Target="_blank" /></ItemTemplate></asp:TemplateField>
        <asp:TemplateField HeaderText="删除">
            <ItemTemplate><asp:LinkButton ID="lbtDel" runat="server" CommandName="Delete" Text="删除" OnClientClick="return confirm('确定删除？');" /></ItemTemplate>
        </asp:TemplateField>
    </Columns>
</asp:GridView>
</form>
</body>
</html>
