<%@ Page Language="C#" AutoEventWireup="true" CodeBehind="Desk.aspx.cs" Inherits="Web.rl.admin.Desk" %>
<!DOCTYPE html>
<html>
<head id="Head1" runat="server"><meta charset="utf-8" /><title>人力资源管理</title><style>.desk div { display: inline-block; margin: 8px; text-align: center; }</style></head>
<body>
<form id="form1" runat="server">
<div class="desk">
    <div><asp:ImageButton ID="imgRledit" runat="server" ImageUrl="/images/blank.gif" AlternateText="人员档案" OnClick="ImageBtnYWClick" CausesValidation="false" /><br />人员档案</div>
    <div><asp:ImageButton ID="imgInq" runat="server" ImageUrl="/images/blank.gif" AlternateText="档案查询" OnClick="ImageBtnYWClick" CausesValidation="false" /><br />档案查询</div>
    <div><asp:ImageButton ID="imgUpload" runat="server" ImageUrl="/images/blank.gif" AlternateText="数据导入" OnClick="ImageBtnYWClick" CausesValidation="false" /><br />数据导入</div>
    <div><asp:ImageButton ID="imgCheckarc" runat="server" ImageUrl="/images/blank.gif" AlternateText="档案审核" OnClick="ImageBtnYWClick" CausesValidation="false" /><br />档案审核</div>
    <div id="divImgStaff" runat="server" visible="false"><asp:ImageButton ID="ImageStaff" runat="server" ImageUrl="/images/blank.gif" AlternateText="人员管理" OnClick="ImageBtnClick" CausesValidation="false" /><br />人员管理</div>
    <div id="divImgNotice" runat="server" visible="false"><asp:ImageButton ID="ImageNotice" runat="server" ImageUrl="/images/blank.gif" AlternateText="通知公告" OnClick="ImageBtnClick" CausesValidation="false" /><br />通知公告</div>
    <div id="divImgGuestbook" runat="server" visible="false"><asp:ImageButton ID="ImageGuestbook" runat="server" ImageUrl="/images/blank.gif" AlternateText="留言板" OnClick="ImageBtnClick" CausesValidation="false" /><br />留言板</div>
    <div id="divImgBackup" runat="server" visible="false"><asp:ImageButton ID="ImageBackup" runat="server" ImageUrl="/images/blank.gif" AlternateText="数据备份" OnClick="ImageBtnClick" CausesValidation="false" /><br />数据备份</div>
</div>
</form>
</body>
</html>
