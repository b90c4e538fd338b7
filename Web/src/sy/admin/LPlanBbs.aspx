<%@ Page Language="C#" AutoEventWireup="true" CodeBehind="LPlanBbs.aspx.cs" Inherits="Web.sy.admin.LPlanBbs" %>
<!DOCTYPE html>
<html>
<head id="Head1" runat="server"><meta charset="utf-8" /><title>集体备课</title></head>
<body>
<form id="form1" runat="server">
<h4>集体备课
    <asp:Button ID="btExcel" runat="server" Text="导出" OnClick="BtExcelClick" Visible="false" />
    <asp:Button ID="btPrintView" runat="server" Text="打印" OnClick="BtPrintViewClick" Visible="false" /></h4>
<div>
    学期 <asp:DropDownList ID="ddlSemester" runat="server" />
    学科 <asp:DropDownList ID="ddlcourse" runat="server" AutoPostBack="true" OnSelectedIndexChanged="DdlCourseSelectedIndexChanged" />
    年级 <asp:DropDownList ID="ddlGrade" runat="server" />
    <asp:Button ID="btCha" runat="server" Text="查询" OnClick="BtChaClick" />
    <asp:Label ID="lb_m" runat="server" />
</div>
<asp:GridView ID="GridView1" runat="server" AutoGenerateColumns="false" OnRowDataBound="GvRowDataBound" OnRowCreated="GridView1RowCreated" OnRowDeleting="GridView1RowDeleting">
    <Columns>
        <asp:BoundField DataField="id" HeaderText="id" />
        <asp:BoundField DataField="semestername" HeaderText="学期" />
        <asp:BoundField DataField="coursename" HeaderText="学科" />
        <asp:BoundField DataField="grade" HeaderText="年级" />
        <asp:BoundField DataField="paixu" HeaderText="序号" />
        <asp:BoundField DataField="planname" HeaderText="课题" />
        <asp:BoundField DataField="mainteachername" HeaderText="主备教师" />
        <asp:BoundField DataField="state" HeaderText="状态" />
        <asp:BoundField DataField="planend" HeaderText="完成时间" />
        <asp:TemplateField HeaderText="删除">
            <ItemTemplate><asp:LinkButton ID="lbtDel" runat="server" CommandName="Delete" Text="删除" OnClientClick="return confirm('确定删除？');" /></ItemTemplate>
        </asp:TemplateField>
    </Columns>
</asp:GridView>
</form>
</body>
</html>
