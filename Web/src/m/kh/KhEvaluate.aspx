<%@ Page Language="C#" AutoEventWireup="true" CodeBehind="KhEvaluate.aspx.cs" Inherits="Web.m.kh.KhEvaluate" %>
<!DOCTYPE html>
<html>
<head id="Head1" runat="server"><meta charset="utf-8" /><title>考核评价</title><meta name="viewport" content="width=device-width, initial-scale=1" /><link rel="stylesheet" href="/css/site.css" /></head>
<body>
<form id="fom" runat="server">
<h3><asp:Label ID="lbbiaoti" runat="server" Text="考核评价" /></h3>
<asp:ImageButton ID="imgBHome" runat="server" ImageUrl="/images/blank.gif" AlternateText="首页" OnClick="ImgBHomeClick" />
<asp:ImageButton ID="imgBExit" runat="server" ImageUrl="/images/blank.gif" AlternateText="退出" OnClick="ImgBExitClick" />
<div>考核周期 <asp:DropDownList ID="ddlDate" runat="server" AutoPostBack="true" OnSelectedIndexChanged="DdlDateSelectedIndexChanged" />
    机构 <asp:DropDownList ID="ddlDepartment" runat="server" AutoPostBack="true" OnSelectedIndexChanged="DdlDepartmentSelectedIndexChanged" /></div>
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
    <div>被评价人：<asp:CheckBox ID="cbChoose" runat="server" Text="全选" AutoPostBack="true" OnCheckedChanged="CbChooseCheckedChanged" />
        <asp:CheckBoxList ID="cblField" runat="server" RepeatDirection="Horizontal" RepeatColumns="4" /></div>
<asp:GridView ID="GridView2" runat="server" AutoGenerateColumns="false" OnRowCreated="GridView2RowCreated">
    <Columns>
        <asp:BoundField DataField="字段名称" HeaderText="考核项目" />
        <asp:BoundField DataField="列名" HeaderText="列名" />
        <asp:TemplateField HeaderText="评分"><ItemTemplate><asp:RadioButtonList ID="RadioButtonList1" runat="server" RepeatDirection="Horizontal" RepeatLayout="Flow"><asp:ListItem Value="5">优(5)</asp:ListItem><asp:ListItem Value="4">良(4)</asp:ListItem><asp:ListItem Value="3">中(3)</asp:ListItem><asp:ListItem Value="2">差(2)</asp:ListItem><asp:ListItem Value="1">很差(1)</asp:ListItem></asp:RadioButtonList></ItemTemplate></asp:TemplateField>
    </Columns>
</asp:GridView>
    <div>得分 <asp:Label ID="lbCount" runat="server" /> 等第 <asp:Label ID="lbLevel" runat="server" />
        <asp:Button ID="btCount" runat="server" Text="计算得分" OnClick="BtCountClick" />
        <asp:Button ID="btTiaojiao" runat="server" Text="提交评价" OnClick="BtTijiaoClick" /></div>
</div>
</form>
</body>
</html>
