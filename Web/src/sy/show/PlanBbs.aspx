<%@ Page Language="C#" AutoEventWireup="true" CodeBehind="PlanBbs.aspx.cs" Inherits="Web.sy.show.PlanBbs" %>
<!DOCTYPE html>
<html>
<head id="Head1" runat="server"><meta charset="utf-8" /><title>集体备课</title></head>
<body>
<form id="fom" runat="server">
<h4>集体备课（<asp:Label ID="lbSemester" runat="server" />）</h4>
<div><asp:RadioButtonList ID="rblCourse" runat="server" AutoPostBack="true" RepeatDirection="Horizontal" RepeatLayout="Flow" OnSelectedIndexChanged="RblCourseSelectedIndexChanged" /></div>
<asp:GridView ID="GridView2" runat="server" AutoGenerateColumns="false" OnRowCreated="GridView2RowCreated" OnRowDataBound="GridView2RowDataBound">
    <Columns>
        <asp:BoundField DataField="id" HeaderText="id" />
        <asp:BoundField DataField="mainteacherid" HeaderText="mainteacherid" />
        <asp:BoundField DataField="paixu" HeaderText="序号" />
        <asp:BoundField DataField="planname" HeaderText="课题" />
        <asp:BoundField DataField="mainteachername" HeaderText="主备教师" />
        <asp:BoundField DataField="state" HeaderText="状态" />
        <asp:TemplateField HeaderText="操作"><ItemTemplate><asp:LinkButton ID="LinkButton1" runat="server" Text="" /></ItemTemplate></asp:TemplateField>
    </Columns>
</asp:GridView>
</form>
</body>
</html>
