<%@ Page Language="C#" AutoEventWireup="true" CodeBehind="MStPlan.aspx.cs" Inherits="Web.sy.show.MStPlan" %>
<!DOCTYPE html>
<html>
<head id="Head1" runat="server"><meta charset="utf-8" /><title>社团活动</title></head>
<body>
<form id="fom" runat="server">
<h4>社团活动（<asp:Label ID="lbSemester" runat="server" />）</h4>
<div>社团类别 <asp:RadioButtonList ID="rblCourse" runat="server" AutoPostBack="true" RepeatDirection="Horizontal" RepeatLayout="Flow" OnSelectedIndexChanged="RblCourseSelectedIndexChanged" /></div>
<div>社团 <asp:RadioButtonList ID="rblGrade" runat="server" AutoPostBack="true" RepeatDirection="Horizontal" RepeatLayout="Flow" OnSelectedIndexChanged="RblGradeSelectedIndexChanged" /></div>
<asp:GridView ID="GridView1" runat="server" AutoGenerateColumns="false" OnRowCreated="GridView1RowCreated" OnRowDataBound="GridView1RowDataBound" OnRowDeleting="GridView1RowDeleting">
    <Columns>
        <asp:BoundField DataField="id" HeaderText="id" />
        <asp:BoundField DataField="paixu" HeaderText="序号" />
        <asp:BoundField DataField="planname" HeaderText="课题" />
        <asp:BoundField DataField="teachername" HeaderText="教师" />
        <asp:BoundField DataField="state" HeaderText="状态" />
        <asp:TemplateField HeaderText="查看">
            <ItemTemplate><asp:Label ID="Label_select" runat="server" Text="" /><asp:HyperLink ID="HyperLink_select" runat="server" Text="查看" Target="_blank" Visible="false" /></ItemTemplate>
        </asp:TemplateField>
        <asp:TemplateField HeaderText="删除">
            <ItemTemplate><asp:LinkButton ID="gvlbdel" runat="server" CommandName="Delete" Text="删除" OnClientClick="return confirm('确定删除？');" /></ItemTemplate>
        </asp:TemplateField>
    </Columns>
</asp:GridView>
</form>
</body>
</html>
