<%@ Page Language="C#" AutoEventWireup="true" CodeBehind="MPlan.aspx.cs" Inherits="Web.sy.show.MPlan" %>
<!DOCTYPE html>
<html>
<head id="Head1" runat="server"><meta charset="utf-8" /><title>教学计划审核</title></head>
<body>
<form id="fom" runat="server">
<h4>教学计划审核（<asp:Label ID="lbSemester" runat="server" />）</h4>
<div>学科 <asp:RadioButtonList ID="rblCourse" runat="server" AutoPostBack="true" RepeatDirection="Horizontal" RepeatLayout="Flow" OnSelectedIndexChanged="RblCourseSelectedIndexChanged" /></div>
<div>年级 <asp:RadioButtonList ID="rblGrade" runat="server" AutoPostBack="true" RepeatDirection="Horizontal" RepeatLayout="Flow" OnSelectedIndexChanged="RblGradeSelectedIndexChanged" /></div>
<div>班级 <asp:RadioButtonList ID="rblClass" runat="server" AutoPostBack="true" RepeatDirection="Horizontal" RepeatLayout="Flow" OnSelectedIndexChanged="RblClassSelectedIndexChanged" /></div>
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
            <ItemTemplate><asp:LinkButton ID="gvlbdel" runat="server" CommandName="Delete" Text="删除" Visible="false" CausesValidation="false" OnClientClick="return confirm('确定删除？');" /></ItemTemplate>
        </asp:TemplateField>
    </Columns>
</asp:GridView>
<div id="divCheck" runat="server" visible="false">
    <asp:RadioButtonList ID="rblCheck" runat="server" RepeatDirection="Horizontal" RepeatLayout="Flow">
        <asp:ListItem Value="审核通过" Selected="True">审核通过</asp:ListItem>
        <asp:ListItem Value="编辑">退回修改</asp:ListItem>
    </asp:RadioButtonList>
    审核意见 <asp:TextBox ID="tbChecknote" runat="server" MaxLength="200" />
    <asp:Button ID="btCheck" runat="server" Text="审核" OnClick="BtCheckClick" />
</div>
</form>
</body>
</html>
