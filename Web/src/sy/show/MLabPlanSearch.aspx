<%@ Page Language="C#" AutoEventWireup="true" CodeBehind="MLabPlanSearch.aspx.cs" Inherits="Web.sy.show.MLabPlanSearch" %>
<!DOCTYPE html>
<html>
<head id="Head1" runat="server"><meta charset="utf-8" /><title>实验室使用</title><style>.hid { display: none; }</style></head>
<body>
<form id="fom" runat="server">
<h4>实验室使用（<asp:Label ID="lbSemester" runat="server" />）
    <asp:Button ID="btExcel" runat="server" Text="导出" OnClick="BtExcelClick" Visible="false" />
    <asp:Button ID="btPrintView" runat="server" Text="打印" OnClick="BtPrintViewClick" Visible="false" /></h4>
<div>实验室 <asp:RadioButtonList ID="rblLab" runat="server" RepeatDirection="Horizontal" RepeatLayout="Flow" /></div>
<div>
    年级/社团 <asp:DropDownList ID="ddlGrade" runat="server" AutoPostBack="true" OnSelectedIndexChanged="DdlGradeSelectedIndexChanged" />
    班级 <asp:DropDownList ID="ddlClass" runat="server" />
    <asp:Button ID="btCha" runat="server" Text="查询" OnClick="BtChaClick" />
    <asp:Label ID="lb_m" runat="server" />
</div>
<asp:GridView ID="GridView1" runat="server" AutoGenerateColumns="false" OnRowDataBound="GridView1RowDataBound" OnRowCreated="GridView1RowCreated">
    <Columns>
        <asp:BoundField DataField="id" HeaderText="id" ItemStyle-CssClass="hid" HeaderStyle-CssClass="hid" />
        <asp:BoundField DataField="planid" HeaderText="planid" ItemStyle-CssClass="hid" HeaderStyle-CssClass="hid" />
        <asp:BoundField DataField="专用教室" HeaderText="专用教室" />
        <asp:BoundField DataField="授课日期" HeaderText="授课日期" />
        <asp:BoundField DataField="节次" HeaderText="节次" />
        <asp:BoundField DataField="学科或社团类别" HeaderText="学科或社团类别" />
        <asp:BoundField DataField="年级或社团" HeaderText="年级或社团" />
        <asp:TemplateField HeaderText="班级"><ItemTemplate><asp:Label ID="Label1" runat="server" Text='<%# Eval("班级") %>' /></ItemTemplate></asp:TemplateField>
        <asp:BoundField DataField="课题" HeaderText="课题" />
        <asp:BoundField DataField="完成情况" HeaderText="完成情况" />
        <asp:BoundField DataField="教师姓名" HeaderText="教师姓名" />
        <asp:BoundField DataField="准时实验" HeaderText="准时实验" />
        <asp:BoundField DataField="准备充分" HeaderText="准备充分" />
        <asp:BoundField DataField="仪器完好" HeaderText="仪器完好" />
    </Columns>
</asp:GridView>
</form>
</body>
</html>
