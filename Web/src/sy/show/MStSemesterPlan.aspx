<%@ Page Language="C#" AutoEventWireup="true" CodeBehind="MStSemesterPlan.aspx.cs" Inherits="Web.sy.show.MStSemesterPlan" %>
<!DOCTYPE html>
<html>
<head id="Head1" runat="server"><meta charset="utf-8" /><title>社团活动计划审核</title></head>
<body>
<form id="fom" runat="server">
<h4>社团活动计划审核（<asp:Label ID="lbSemester" runat="server" />） <asp:Button ID="bt_sum" runat="server" Text="社团活动总结审核" OnClick="BtSumClick" /></h4>
<div>社团类别 <asp:RadioButtonList ID="rblCourse" runat="server" AutoPostBack="true" RepeatDirection="Horizontal" RepeatLayout="Flow" OnSelectedIndexChanged="RblCourseSelectedIndexChanged" /></div>
<asp:GridView ID="GridView1" runat="server" AutoGenerateColumns="false" OnRowCreated="GridView1RowCreated" OnRowDataBound="GvRowDataBound" OnSelectedIndexChanging="GridView1SelectedIndexChanging">
    <Columns>
        <asp:BoundField DataField="id" HeaderText="id" />
        <asp:BoundField DataField="grade" HeaderText="社团" />
        <asp:BoundField DataField="teachername" HeaderText="教师" />
        <asp:BoundField DataField="state" HeaderText="状态" />
        <asp:CommandField ShowSelectButton="true" SelectText="查看/审核" />
    </Columns>
</asp:GridView>
</form>
</body>
</html>
