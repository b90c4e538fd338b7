<%@ Page Language="C#" AutoEventWireup="true" CodeBehind="Desk.aspx.cs" Inherits="Web.sy.show.Desk" %>
<!DOCTYPE html>
<html>
<head id="Head1" runat="server"><meta charset="utf-8" /><title>实验管理</title>
<style>.desk div { display: inline-block; margin: 8px; text-align: center; }</style>
</head>
<body>
<form id="fom" runat="server">
<div class="desk">
    <div><asp:ImageButton ID="ImagePlan" runat="server" ImageUrl="/images/blank.gif" AlternateText="教学计划" OnClick="ImageBtnYWClick" /><br />教学计划</div>
    <div><asp:ImageButton ID="ImageBbs" runat="server" ImageUrl="/images/blank.gif" AlternateText="集体备课" OnClick="ImageBtnYWClick" /><br />集体备课</div>
    <div><asp:ImageButton ID="ImageCheck" runat="server" ImageUrl="/images/blank.gif" AlternateText="检查结果" OnClick="ImageBtnYWClick" /><br />检查结果</div>
    <div id="divImgStaff" runat="server" visible="false"><asp:ImageButton ID="imageStaff" runat="server" ImageUrl="/images/blank.gif" AlternateText="个人信息" OnClick="ImageBtnClick" /><br />个人信息</div>
    <div id="divImgNotice" runat="server" visible="false"><asp:ImageButton ID="imageNotice" runat="server" ImageUrl="/images/blank.gif" AlternateText="通知" OnClick="ImageBtnClick" /><br />通知</div>
    <div id="divImgGuestbook" runat="server" visible="false"><asp:ImageButton ID="imageGuestbook" runat="server" ImageUrl="/images/blank.gif" AlternateText="留言" OnClick="ImageBtnClick" /><br />留言</div>
</div>
</form>
</body>
</html>
