<%@ Page Language="C#" AutoEventWireup="true" CodeBehind="StTeacherCheck.aspx.cs" Inherits="Web.sy.show.StTeacherCheck" %>
<!DOCTYPE html>
<html>
<head id="Head1" runat="server"><meta charset="utf-8" /><title>社团检查结果</title></head>
<body>
<form id="fom" runat="server">
<h4>社团检查结果（<asp:Label ID="lbSemester" runat="server" />）</h4>
<div>社团类别 <asp:RadioButtonList ID="rblCourse" runat="server" AutoPostBack="true" RepeatDirection="Horizontal" RepeatLayout="Flow" OnSelectedIndexChanged="RblCourseSelectedIndexChanged" /></div>
<div>活动计划：<asp:Label ID="lbJihuaScore" runat="server" /> <asp:Label ID="lbJihuaNote" runat="server" /></div>
<div>活动总结：<asp:Label ID="lbZongjieScore" runat="server" /> <asp:Label ID="lbZongjieNote" runat="server" /></div>
<h4>教案</h4>
<asp:GridView ID="gvJiaoanview" runat="server" AutoGenerateColumns="false" OnRowCreated="GvviewRowCreated">
    <Columns>
        <asp:BoundField DataField="id" HeaderText="id" />
        <asp:BoundField DataField="semester" HeaderText="学期" />
        <asp:BoundField DataField="checkdate" HeaderText="检查日期" DataFormatString="{0:yyyy-MM-dd}" />
        <asp:BoundField DataField="process" HeaderText="完成情况" />
        <asp:BoundField DataField="score" HeaderText="分数" />
        <asp:BoundField DataField="dengdi" HeaderText="等第" />
        <asp:BoundField DataField="checknote" HeaderText="备注" />
        <asp:BoundField DataField="checkername" HeaderText="检查人" />
    </Columns>
</asp:GridView>
<h4>随笔</h4>
<asp:GridView ID="gvSuibiScore" runat="server" AutoGenerateColumns="false" OnRowCreated="GvviewRowCreated">
    <Columns>
        <asp:BoundField DataField="id" HeaderText="id" />
        <asp:BoundField DataField="semester" HeaderText="学期" />
        <asp:BoundField DataField="checkdate" HeaderText="检查日期" DataFormatString="{0:yyyy-MM-dd}" />
        <asp:BoundField DataField="process" HeaderText="完成情况" />
        <asp:BoundField DataField="score" HeaderText="分数" />
        <asp:BoundField DataField="dengdi" HeaderText="等第" />
        <asp:BoundField DataField="checknote" HeaderText="备注" />
        <asp:BoundField DataField="checkername" HeaderText="检查人" />
    </Columns>
</asp:GridView>
</form>
</body>
</html>
