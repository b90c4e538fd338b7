<%@ Page Language="C#" AutoEventWireup="true" CodeBehind="LLabPlanSearch.aspx.cs" Inherits="Web.sy.admin.LLabPlanSearch" %>
<!DOCTYPE html>
<html>
<head id="Head1" runat="server"><meta charset="utf-8" /><title>实验室使用查询</title></head>
<body>
<form id="form1" runat="server">
<h4>实验室使用查询
    <asp:Button ID="btExcel" runat="server" Text="导出" OnClick="BtExcelClick" Visible="false" />
    <asp:Button ID="btPrintView" runat="server" Text="打印" OnClick="BtPrintViewClick" Visible="false" /></h4>
<div>实验室 <asp:RadioButtonList ID="rblLab" runat="server" RepeatDirection="Horizontal" RepeatLayout="Flow" /></div>
<div>
    学期 <asp:DropDownList ID="ddlSemester" runat="server" AutoPostBack="true" OnSelectedIndexChanged="DdlSemesterSelectedIndexChanged" />
    年级 <asp:DropDownList ID="ddlGrade" runat="server" AutoPostBack="true" OnSelectedIndexChanged="DdlGradeSelectedIndexChanged" />
    班级 <asp:DropDownList ID="ddlClass" runat="server" />
    <asp:Button ID="btCha" runat="server" Text="查询" OnClick="BtChaClick" />
    <asp:Label ID="lb_m" runat="server" />
</div>
<asp:GridView ID="GridView1" runat="server" AutoGenerateColumns="true" OnRowDataBound="GridView1RowDataBound" OnRowCreated="GridView1RowCreated" />
</form>
</body>
</html>
