<%@ Page Language="C#" AutoEventWireup="true" CodeBehind="Desk.aspx.cs" Inherits="Web.ys.show.Desk" %>
<!DOCTYPE html>
<html>
<head id="Head1" runat="server"><meta charset="utf-8" /><title>文印申请</title><link rel="stylesheet" href="/css/site.css" />
<style>.desk div { display: inline-block; margin: 8px; text-align: center; }</style>
</head>
<body>
<form id="fom" runat="server">
<div class="desk">
    <div><asp:ImageButton ID="ImageApp" runat="server" ImageUrl="/images/blank.gif" AlternateText="提交申请" OnClick="ImageBtnYWClick" /><br />提交申请</div>
    <div><asp:ImageButton ID="ImageSer" runat="server" ImageUrl="/images/blank.gif" AlternateText="我的申请" OnClick="ImageBtnYWClick" /><br />我的申请</div>
    <div id="divImgStaff" runat="server" visible="false"><asp:ImageButton ID="imageStaff" runat="server" ImageUrl="/images/blank.gif" AlternateText="个人信息" OnClick="ImageBtnClick" /><br />个人信息</div>
    <div id="divImgNotice" runat="server" visible="false"><asp:ImageButton ID="imageNotice" runat="server" ImageUrl="/images/blank.gif" AlternateText="通知公告" OnClick="ImageBtnClick" /><br />通知公告</div>
    <div id="divImgGuestbook" runat="server" visible="false"><asp:ImageButton ID="imageGuestbook" runat="server" ImageUrl="/images/blank.gif" AlternateText="留言板" OnClick="ImageBtnClick" /><br />留言板</div>
</div>
</form>
</body>
</html>
