<%@ Page Language="C#" AutoEventWireup="true" CodeBehind="PmCheckView.aspx.cs" Inherits="Web.cg.show.pm.PmCheckView" %>
<!DOCTYPE html>
<html>
<head id="Head1" runat="server"><meta charset="utf-8" /><title>项目验收</title><link rel="stylesheet" href="/css/site.css" /></head>
<body>
<form id="fom" runat="server">
    <h3>项目验收</h3>
    <table id="table_PmCheck" runat="server">
        <tr><td>合同</td><td><asp:Label ID="lbConname" runat="server" /></td></tr>
        <tr><td>验收日期</td><td><asp:Label ID="lbCheckDate" runat="server" /></td></tr>
        <tr><td>验收结果</td><td><asp:Label ID="lbState" runat="server" /></td></tr>
        <tr><td>结算金额</td><td><asp:Label ID="lbFinalPrice" runat="server" /></td></tr>
        <tr><td>项目变更</td><td><asp:Label ID="lbProjectChange" runat="server" /></td></tr>
        <tr><td>记录人</td><td><asp:Label ID="lbManager" runat="server" /></td></tr>
        <tr><td>附件</td><td><asp:BulletedList ID="BulletedList1" runat="server" DisplayMode="LinkButton" OnClick="BulletedList1Click" /></td></tr>
    </table>
</form>
</body>
</html>
