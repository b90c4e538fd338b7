<%@ Page Language="C#" AutoEventWireup="true" CodeBehind="LDesk.aspx.cs" Inherits="Web.sb.admin.LDesk" %>
<!DOCTYPE html>
<html>
<head id="Head1" runat="server"><meta charset="utf-8" /><title>设备管理</title><link rel="stylesheet" href="/css/site.css" />
<style>.desk div { display: inline-block; margin: 8px; text-align: center; }</style>
</head>
<body>
<form id="form1" runat="server">
<div class="desk">
    <div><asp:ImageButton ID="imgLend" runat="server" ImageUrl="/images/blank.gif" AlternateText="设备借出" OnClick="ImageBtnYWClick" /><br />设备借出</div>
    <div><asp:ImageButton ID="imgReturn" runat="server" ImageUrl="/images/blank.gif" AlternateText="设备归还" OnClick="ImageBtnYWClick" /><br />设备归还</div>
    <div><asp:ImageButton ID="imgGet" runat="server" ImageUrl="/images/blank.gif" AlternateText="耗材领用" OnClick="ImageBtnYWClick" /><br />耗材领用</div>
    <div><asp:ImageButton ID="imgKeep" runat="server" ImageUrl="/images/blank.gif" AlternateText="设备保管" OnClick="ImageBtnYWClick" /><br />设备保管</div>
    <div><asp:ImageButton ID="imgWer" runat="server" ImageUrl="/images/blank.gif" AlternateText="设备入库" OnClick="ImageBtnYWClick" /><br />设备入库</div>
    <div><asp:ImageButton ID="imgSer" runat="server" ImageUrl="/images/blank.gif" AlternateText="库存查询" OnClick="ImageBtnYWClick" /><br />库存查询</div>
    <div id="divImgStaff" runat="server" visible="false"><asp:ImageButton ID="ImageStaff" runat="server" ImageUrl="/images/blank.gif" AlternateText="人员管理" OnClick="ImageBtnClick" /><br />人员管理</div>
    <div id="divImgNotice" runat="server" visible="false"><asp:ImageButton ID="ImageNotice" runat="server" ImageUrl="/images/blank.gif" AlternateText="通知公告" OnClick="ImageBtnClick" /><br />通知公告</div>
    <div id="divImgGuestbook" runat="server" visible="false"><asp:ImageButton ID="ImageGuestbook" runat="server" ImageUrl="/images/blank.gif" AlternateText="留言板" OnClick="ImageBtnClick" /><br />留言板</div>
    <div id="divImgBackup" runat="server" visible="false"><asp:ImageButton ID="ImageBackup" runat="server" ImageUrl="/images/blank.gif" AlternateText="数据备份" OnClick="ImageBtnClick" /><br />数据备份</div>
</div>
</form>
</body>
</html>
