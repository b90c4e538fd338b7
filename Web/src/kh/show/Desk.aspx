<%@ Page Language="C#" AutoEventWireup="true" CodeBehind="DepartmentKh.aspx.cs" Inherits="Web.kh.show.Desk" %>
<!DOCTYPE html>
<html>
<head id="Head1" runat="server"><meta charset="utf-8" /><title>考核管理</title><style>.desk div { display: inline-block; margin: 8px; text-align: center; }</style></head>
<body>
<form id="fom" runat="server">
<div class="desk">
    <div><asp:ImageButton ID="ImageKh" runat="server" ImageUrl="/images/blank.gif" AlternateText="我的考核结果" OnClick="ImageBtnYWClick" CausesValidation="false" /><br />我的考核结果</div>
    <div><asp:ImageButton ID="ImageYg" runat="server" ImageUrl="/images/blank.gif" AlternateText="考核评价" OnClick="ImageBtnYWClick" CausesValidation="false" /><br />考核评价</div>
    <div><asp:ImageButton ID="ImageXj" runat="server" ImageUrl="/images/blank.gif" AlternateText="考核小结" OnClick="ImageBtnYWClick" CausesValidation="false" /><br />考核小结</div>
    <div id="divImgStaff" runat="server" visible="false"><asp:ImageButton ID="imageStaff" runat="server" ImageUrl="/images/blank.gif" AlternateText="通讯录" OnClick="ImageBtnClick" CausesValidation="false" /><br />通讯录</div>
    <div id="divImgNotice" runat="server" visible="false"><asp:ImageButton ID="imageNotice" runat="server" ImageUrl="/images/blank.gif" AlternateText="通知公告" OnClick="ImageBtnClick" CausesValidation="false" /><br />通知公告</div>
    <div id="divImgGuestbook" runat="server" visible="false"><asp:ImageButton ID="imageGuestbook" runat="server" ImageUrl="/images/blank.gif" AlternateText="留言板" OnClick="ImageBtnClick" CausesValidation="false" /><br />留言板</div>
</div>
</form>
</body>
</html>
