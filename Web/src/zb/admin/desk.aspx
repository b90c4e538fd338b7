<%@ Page Language="C#" AutoEventWireup="true" CodeBehind="desk.aspx.cs" Inherits="Web.zb.admin.Desk" %>
<!DOCTYPE html>
<html>
<head id="Head1" runat="server"><meta charset="utf-8" /><title>资金指标管理</title><link rel="stylesheet" href="/css/site.css" />
<style>.desk div { display: inline-block; margin: 8px; text-align: center; }</style>
</head>
<body>
<form id="form1" runat="server">
<div class="desk">
    <div><asp:ImageButton ID="imgSh" runat="server" ImageUrl="/images/blank.gif" AlternateText="单位人员角色" OnClick="ImageBtnYWClick" /><br />单位人员角色</div>
    <div><asp:ImageButton ID="imgDw" runat="server" ImageUrl="/images/blank.gif" AlternateText="预算单位" OnClick="ImageBtnYWClick" /><br />预算单位</div>
    <div id="divImgStaff" runat="server" visible="false"><asp:ImageButton ID="ImageStaff" runat="server" ImageUrl="/images/blank.gif" AlternateText="人员管理" OnClick="ImageBtnClick" /><br />人员管理</div>
    <div id="divImgNotice" runat="server" visible="false"><asp:ImageButton ID="ImageNotice" runat="server" ImageUrl="/images/blank.gif" AlternateText="通知公告" OnClick="ImageBtnClick" /><br />通知公告</div>
    <div id="divImgGuestbook" runat="server" visible="false"><asp:ImageButton ID="ImageGuestbook" runat="server" ImageUrl="/images/blank.gif" AlternateText="留言板" OnClick="ImageBtnClick" /><br />留言板</div>
    <div id="divImgBackup" runat="server" visible="false"><asp:ImageButton ID="ImageBackup" runat="server" ImageUrl="/images/blank.gif" AlternateText="数据备份" OnClick="ImageBtnClick" /><br />数据备份</div>
</div>
</form>
</body>
</html>
