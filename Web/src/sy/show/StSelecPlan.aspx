<%@ Page Language="C#" AutoEventWireup="true" CodeBehind="StSelecPlan.aspx.cs" Inherits="Web.sy.show.StSelecPlan" %>
<!DOCTYPE html>
<html>
<head id="Head1" runat="server"><meta charset="utf-8" /><title>复制社团活动</title></head>
<body>
<form id="fom" runat="server">
<h4>复制社团活动</h4>
<div>
    学期 <asp:DropDownList ID="ddlSemester" runat="server" AutoPostBack="true" OnSelectedIndexChanged="DdlSemesterSelectedIndexChanged" />
    社团类别 <asp:DropDownList ID="ddlCourse" runat="server" />
    社团 <asp:DropDownList ID="ddlGrade" runat="server" />
    <asp:Button ID="btCha" runat="server" Text="查询" OnClick="BtChaClick" />
</div>
<asp:GridView ID="GridView1" runat="server" AutoGenerateColumns="false" OnRowCreated="GridView1RowCreated" OnRowDataBound="GridView1RowDataBound">
    <Columns>
        <asp:BoundField DataField="id" HeaderText="id" />
        <asp:BoundField DataField="paixu" HeaderText="序号" />
        <asp:BoundField DataField="semestername" HeaderText="学期" />
        <asp:BoundField DataField="grade" HeaderText="社团" />
        <asp:BoundField DataField="planname" HeaderText="课题" />
        <asp:BoundField DataField="state" HeaderText="状态" />
        <asp:BoundField DataField="teachername" HeaderText="教师" />
        <asp:BoundField DataField="coursecode" HeaderText="coursecode" />
        <asp:TemplateField HeaderText="查看">
            <ItemTemplate><asp:Label ID="Label_select" runat="server" Text="未完成" /><asp:HyperLink ID="HyperLink_select" runat="server" Text="查看" Target="_blank" Visible="false" /></ItemTemplate>
        </asp:TemplateField>
    </Columns>
</asp:GridView>
<div id="divfuzhi" runat="server" visible="false">
    复制到 <asp:Label ID="lbSemester_now" runat="server" /> <asp:Label ID="lbCourse_now" runat="server" /> 的社团：
    <asp:CheckBoxList ID="cblClass" runat="server" RepeatDirection="Horizontal" RepeatLayout="Flow" />
    <asp:Button ID="btTiaojiao" runat="server" Text="复制" OnClick="BtTijiaoClick" />
</div>
</form>
</body>
</html>
