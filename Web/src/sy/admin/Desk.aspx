<%@ Page Language="C#" AutoEventWireup="true" CodeBehind="Desk.aspx.cs" Inherits="Web.sy.admin.Desk" %>
<!DOCTYPE html>
<html>
<head id="Head1" runat="server"><meta charset="utf-8" /><title>实验管理</title>
<style>.desk div { display: inline-block; margin: 8px; text-align: center; }</style>
</head>
<body>
<form id="form1" runat="server">
<div class="desk">
    <div><asp:ImageButton ID="imgOver" runat="server" ImageUrl="/images/blank.gif" AlternateText="进度概览" OnClick="ImageBtnYWClick" /><br />进度概览</div>
    <div><asp:ImageButton ID="imgSt" runat="server" ImageUrl="/images/blank.gif" AlternateText="社团概览" OnClick="ImageBtnYWClick" /><br />社团概览</div>
    <div><asp:ImageButton ID="imgLabplan" runat="server" ImageUrl="/images/blank.gif" AlternateText="实验室使用" OnClick="ImageBtnYWClick" /><br />实验室使用</div>
    <div><asp:ImageButton ID="imgLab" runat="server" ImageUrl="/images/blank.gif" AlternateText="专用室使用" OnClick="ImageBtnYWClick" /><br />专用室使用</div>
    <div><asp:ImageButton ID="imgCl" runat="server" ImageUrl="/images/blank.gif" AlternateText="数据清理" OnClick="ImageBtnYWClick" /><br />数据清理</div>
    <div id="divImgStaff" runat="server" visible="false"><asp:ImageButton ID="ImageStaff" runat="server" ImageUrl="/images/blank.gif" AlternateText="人员管理" OnClick="ImageBtnClick" /><br />人员管理</div>
    <div id="divImgNotice" runat="server" visible="false"><asp:ImageButton ID="ImageNotice" runat="server" ImageUrl="/images/blank.gif" AlternateText="通知公告" OnClick="ImageBtnClick" /><br />通知公告</div>
    <div id="divImgGuestbook" runat="server" visible="false"><asp:ImageButton ID="ImageGuestbook" runat="server" ImageUrl="/images/blank.gif" AlternateText="留言板" OnClick="ImageBtnClick" /><br />留言板</div>
    <div id="divImgBackup" runat="server" visible="false"><asp:ImageButton ID="ImageBackup" runat="server" ImageUrl="/images/blank.gif" AlternateText="数据备份" OnClick="ImageBtnClick" /><br />数据备份</div>
</div>
</form>
</body>
</html>
