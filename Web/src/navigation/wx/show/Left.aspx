<%@ Page Language="C#" AutoEventWireup="true" CodeBehind="Left.aspx.cs" Inherits="Web.navigation.wx.show.Left" %>
<!DOCTYPE html>
<html>
<head id="Head1" runat="server"><meta charset="utf-8" /><title>网络报修</title><link rel="stylesheet" href="/css/site.css" /></head>
<body>
<form id="form1" runat="server">
<div class="menu">
    <div id="back" runat="server" visible="false"><a href="/navigation/yw/Main.aspx" target="_parent">返回</a></div>
    <div id="u102" runat="server">
        <h3>网络报修</h3>
        <ul>
            <li><a href="/wx/show/Desk.aspx" target="main">首页</a></li>
            <li><a href="/wx/show/RepairReport.aspx?m=0" target="main">我要报修</a></li>
            <li><a href="/wx/show/RepairReportStaff.aspx" target="main">代人报修</a></li>
            <li><a href="/wx/show/RepairReportQuery.aspx" target="main">报修查询与评价</a></li>
        </ul>
    </div>
    <div id="yw" runat="server" visible="false">
        <h3>报修处理</h3>
        <ul>
            <li><a href="/wx/show/Processing.aspx" target="main">报修处理</a></li>
            <li><a href="/wx/show/RepairQuery.aspx" target="main">报修查询</a></li>
            <li><a href="/wx/show/Evaluate.aspx" target="main">评价统计</a></li>
        </ul>
    </div>
    <div id="wx" runat="server" visible="false">
        <h3>维修</h3>
        <ul>
            <li><a href="/wx/show/Receiving.aspx" target="main">接单</a></li>
            <li><a href="/wx/show/Repair.aspx" target="main">维修处理</a></li>
            <li><a href="/wx/show/RepairQueryRepairMan.aspx" target="main">维修查询</a></li>
        </ul>
    </div>
    <div id="ul03" runat="server" visible="false">
        <h3>管理</h3>
        <ul>
            <li><a href="/navigation/wx/admin/Main.aspx" target="_parent">维修管理后台</a></li>
        </ul>
    </div>
    <h3>&nbsp;</h3>
    <asp:LinkButton ID="LinkButton1" runat="server" OnClick="LbQuitClick" CausesValidation="false">退出</asp:LinkButton>
</div>
</form>
</body>
</html>
