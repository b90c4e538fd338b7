<%@ Page Language="C#" AutoEventWireup="true" CodeBehind="Desk.aspx.cs" Inherits="Web.wx.admin.Desk" %>
<!DOCTYPE html>
<html>
<head id="Head1" runat="server"><meta charset="utf-8" /><title>维修管理</title><link rel="stylesheet" href="/css/site.css" />
<style>.desk div { display: inline-block; margin: 8px; text-align: center; }</style>
</head>
<body>
<form id="form1" runat="server">
<div class="desk">
    <div><asp:ImageButton ID="imgRepair" runat="server" ImageUrl="/images/blank.gif" AlternateText="报修查询" OnClick="ImageBtnYWClick" /><br />报修查询</div>
    <div><asp:ImageButton ID="imgEva" runat="server" ImageUrl="/images/blank.gif" AlternateText="评价统计" OnClick="ImageBtnYWClick" /><br />评价统计</div>
    <div><asp:ImageButton ID="imgSys" runat="server" ImageUrl="/images/blank.gif" AlternateText="系统设置" OnClick="ImageBtnYWClick" /><br />系统设置</div>
    <div id="divImgStaff" runat="server" visible="false"><asp:ImageButton ID="ImageStaff" runat="server" ImageUrl="/images/blank.gif" AlternateText="人员管理" OnClick="ImageBtnClick" /><br />人员管理</div>
    <div id="divImgNotice" runat="server" visible="false"><asp:ImageButton ID="ImageNotice" runat="server" ImageUrl="/images/blank.gif" AlternateText="通知公告" OnClick="ImageBtnClick" /><br />通知公告</div>
    <div id="divImgGuestbook" runat="server" visible="false"><asp:ImageButton ID="ImageGuestbook" runat="server" ImageUrl="/images/blank.gif" AlternateText="留言板" OnClick="ImageBtnClick" /><br />留言板</div>
    <div id="divImgBackup" runat="server" visible="false"><asp:ImageButton ID="ImageBackup" runat="server" ImageUrl="/images/blank.gif" AlternateText="数据备份" OnClick="ImageBtnClick" /><br />数据备份</div>
</div>
</form>
</body>
</html>
