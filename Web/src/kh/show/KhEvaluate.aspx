<%@ Page Language="C#" AutoEventWireup="true" CodeBehind="kh_evaluate.aspx.cs" Inherits="Web.kh.show.kh_evaluate" %>
<!DOCTYPE html>
<html>
<head id="Head1" runat="server"><meta charset="utf-8" /><title>考核评价</title></head>
<body>
<form id="fom" runat="server">
<h4>考核评价</h4>
<div>考核周期 <asp:DropDownList ID="ddlDate" runat="server" AutoPostBack="true" OnSelectedIndexChanged="ddlDate_SelectedIndexChanged" />
    机构 <asp:DropDownList ID="ddlDepartment" runat="server" AutoPostBack="true" OnSelectedIndexChanged="ddlDepartment_SelectedIndexChanged" /></div>
<div>查看考核小结：<asp:DropDownList ID="ddlStaff" runat="server" AutoPostBack="true" OnSelectedIndexChanged="ddlStaff_SelectedIndexChanged" />
    <asp:Button ID="btAdd" runat="server" Text="加入被评价人" OnClick="btAdd_Click" /></div>
<table><tr><td>考核周期 <asp:Label ID="lbEvaluationdate" runat="server" /> 提交时间 <asp:Label ID="lbSummarydate" runat="server" /></td></tr>
    <tr><td><asp:Label ID="lbContent" runat="server" /></td></tr>
    <tr><td>附件：<asp:BulletedList ID="BulletedList1" runat="server" DisplayMode="LinkButton" OnClick="BulletedList1_Click" /></td></tr></table>
<div>已评价：</div>
<asp:GridView ID="GridView1" runat="server" AutoGenerateColumns="false">
    <Columns>
        <asp:BoundField DataField="考核周期" HeaderText="考核周期" />
        <asp:BoundField DataField="姓名" HeaderText="姓名" />
        <asp:BoundField DataField="人员编号" HeaderText="人员编号" />
        <asp:BoundField DataField="考核得分" HeaderText="得分" />
        <asp:BoundField DataField="考核等第" HeaderText="等第" />
    </Columns>
</asp:GridView>
<div id="divStaff" runat="server">
    <div>被评价人：<asp:CheckBox ID="cbChoose" runat="server" Text="全选" AutoPostBack="true" OnCheckedChanged="cbChoose_CheckedChanged" />
        <asp:CheckBoxList ID="cblField" runat="server" RepeatDirection="Horizontal" RepeatColumns="6" /></div>
<asp:GridView ID="GridView2" runat="server" AutoGenerateColumns="false" OnRowCreated="GridView2_RowCreated">
    <Columns>
        <asp:BoundField DataField="字段名称" HeaderText="考核项目" />
        <asp:BoundField DataField="列名" HeaderText="列名" />
        <asp:TemplateField HeaderText="评分"><ItemTemplate><asp:RadioButtonList ID="RadioButtonList1" runat="server" RepeatDirection="Horizontal" RepeatLayout="Flow"><asp:ListItem Value="5">优(5)</asp:ListItem><asp:ListItem Value="4">良(4)</asp:ListItem><asp:ListItem Value="3">中(3)</asp:ListItem><asp:ListItem Value="2">差(2)</asp:ListItem><asp:ListItem Value="1">很差(1)</asp:ListItem></asp:RadioButtonList></ItemTemplate></asp:TemplateField>
    </Columns>
</asp:GridView>
    <div>得分 <asp:Label ID="lbCount" runat="server" /> 等第 <asp:Label ID="lbLevel" runat="server" />
        <asp:Button ID="btCount" runat="server" Text="计算得分" OnClick="btCount_Click" />
        <asp:Button ID="btTiaojiao" runat="server" Text="提交评价" OnClick="btTiaojiao_Click" /></div>
</div>
</form>
</body>
</html>
