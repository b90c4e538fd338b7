<%@ Page Language="C#" AutoEventWireup="true" CodeBehind="Desk.aspx.cs" Inherits="Web.dc.admin.Desk" %>
<!DOCTYPE html>
<html>
<head id="Head1" runat="server"><meta charset="utf-8" /><title>调查问卷管理</title><link rel="stylesheet" href="/css/site.css" />
<style>.desk div { display: inline-block; margin: 8px; text-align: center; }</style>
</head>
<body>
<form id="form1" runat="server">
<div class="desk">
    <div><asp:ImageButton ID="imgCreate" runat="server" ImageUrl="/images/blank.gif" AlternateText="新建问卷" OnClick="ImageBtnYWClick" /><br />新建问卷</div>
    <div><asp:ImageButton ID="imgTitle" runat="server" ImageUrl="/images/blank.gif" AlternateText="问卷管理" OnClick="ImageBtnYWClick" /><br />问卷管理</div>
    <div><asp:ImageButton ID="imgRuntime" runat="server" ImageUrl="/images/blank.gif" AlternateText="答卷时间" OnClick="ImageBtnYWClick" /><br />答卷时间</div>
    <div><asp:ImageButton ID="imgDc" runat="server" ImageUrl="/images/blank.gif" AlternateText="答卷查看" OnClick="ImageBtnYWClick" /><br />答卷查看</div>
    <div id="divImgStaff" runat="server" visible="false"><asp:ImageButton ID="ImageStaff" runat="server" ImageUrl="/images/blank.gif" AlternateText="人员管理" OnClick="ImageBtnClick" /><br />人员管理</div>
    <div id="divImgNotice" runat="server" visible="false"><asp:ImageButton ID="ImageNotice" runat="server" ImageUrl="/images/blank.gif" AlternateText="通知公告" OnClick="ImageBtnClick" /><br />通知公告</div>
    <div id="divImgGuestbook" runat="server" visible="false"><asp:ImageButton ID="ImageGuestbook" runat="server" ImageUrl="/images/blank.gif" AlternateText="留言板" OnClick="ImageBtnClick" /><br />留言板</div>
    <div id="divImgBackup" runat="server" visible="false"><asp:ImageButton ID="ImageBackup" runat="server" ImageUrl="/images/blank.gif" AlternateText="数据备份" OnClick="ImageBtnClick" /><br />数据备份</div>
</div>
</form>
</body>
</html>
