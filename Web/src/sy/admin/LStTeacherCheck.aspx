<%@ Page Language="C#" AutoEventWireup="true" CodeBehind="LStTeacherCheck.aspx.cs" Inherits="Web.sy.admin.LStTeacherCheck" %>
<!DOCTYPE html>
<html>
<head id="Head1" runat="server"><meta charset="utf-8" /><title>社团检查</title></head>
<body>
<form id="form1" runat="server">
<h4>社团检查
    <asp:Button ID="btExcel" runat="server" Text="导出" OnClick="BtExcelClick" Visible="false" />
    <asp:Button ID="btPrintView" runat="server" Text="打印" OnClick="BtPrintViewClick" Visible="false" /></h4>
<div>
    <asp:RadioButtonList ID="rblXiangmu" runat="server" RepeatDirection="Horizontal" RepeatLayout="Flow">
        <asp:ListItem Value="教案" Selected="True">教案</asp:ListItem>
        <asp:ListItem Value="随笔">随笔</asp:ListItem>
        <asp:ListItem Value="计划">计划</asp:ListItem>
        <asp:ListItem Value="总结">总结</asp:ListItem>
    </asp:RadioButtonList>
</div>
<div>
    学期 <asp:DropDownList ID="ddlSemester" runat="server" AutoPostBack="true" OnSelectedIndexChanged="DdlSemesterSelectedIndexChanged" />
    社团类别 <asp:DropDownList ID="ddlcourse" runat="server" />
    检查月份 <asp:DropDownList ID="ddlCheckdate" runat="server" />
    教师 <asp:TextBox ID="tbTeacher" runat="server" Width="90" />
    <asp:Button ID="btCha" runat="server" Text="查询" OnClick="BtChaClick" />
    <asp:Label ID="lb_m" runat="server" />
</div>
<asp:GridView ID="gv" runat="server" AutoGenerateColumns="false" ShowFooter="true" OnRowCreated="GvviewRowCreated" OnRowDataBound="GvViewRowDataBound" OnRowDeleting="GvRowDeleting">
    <Columns>
        <asp:BoundField DataField="id" HeaderText="id" />
        <asp:BoundField DataField="semester" HeaderText="学期" />
        <asp:BoundField DataField="coursecode" HeaderText="社团类别" />
        <asp:BoundField DataField="checkdate1" HeaderText="检查日期" />
        <asp:BoundField DataField="teacherid" HeaderText="教师编号" />
        <asp:BoundField DataField="teachername" HeaderText="教师姓名" />
        <asp:BoundField DataField="score" HeaderText="分数" />
        <asp:BoundField DataField="process" HeaderText="完成进度" />
        <asp:BoundField DataField="checknote" HeaderText="检查备注" />
        <asp:BoundField DataField="checkername" HeaderText="检查人" />
        <asp:TemplateField HeaderText="删除">
            <ItemTemplate><asp:LinkButton ID="lbtDel" runat="server" CommandName="Delete" Text="删除" OnClientClick="return confirm('确定删除？');" /></ItemTemplate>
        </asp:TemplateField>
    </Columns>
</asp:GridView>
</form>
</body>
</html>
