<%@ Page Language="C#" AutoEventWireup="true" CodeBehind="desk.aspx.cs" Inherits="Web.zb.show.Desk" %>
<!DOCTYPE html>
<html>
<head id="Head1" runat="server"><meta charset="utf-8" /><title>资金指标</title><link rel="stylesheet" href="/css/site.css" />
<style>.desk div { display: inline-block; margin: 8px; text-align: center; }</style>
</head>
<body>
<form id="fom" runat="server">
<div class="desk">
    <div id="DivGl" runat="server" visible="false"><asp:ImageButton ID="ImageGl" runat="server" ImageUrl="/images/blank.gif" AlternateText="指标管理" OnClick="ImageBtnYWClick" /><br />指标管理</div>
    <div id="DivSy" runat="server" visible="false"><asp:ImageButton ID="ImageSy" runat="server" ImageUrl="/images/blank.gif" AlternateText="支付录入" OnClick="ImageBtnYWClick" /><br />支付录入</div>
    <div id="DivFs" runat="server" visible="false"><asp:ImageButton ID="ImageFs" runat="server" ImageUrl="/images/blank.gif" AlternateText="支付复审" OnClick="ImageBtnYWClick" /><br />支付复审</div>
    <div id="DivCx" runat="server" visible="false"><asp:ImageButton ID="ImageCx" runat="server" ImageUrl="/images/blank.gif" AlternateText="综合查询" OnClick="ImageBtnYWClick" /><br />综合查询</div>
    <div id="divImgStaff" runat="server" visible="false"><asp:ImageButton ID="imageStaff" runat="server" ImageUrl="/images/blank.gif" AlternateText="个人信息" OnClick="ImageBtnClick" /><br />个人信息</div>
    <div id="divImgNotice" runat="server" visible="false"><asp:ImageButton ID="imageNotice" runat="server" ImageUrl="/images/blank.gif" AlternateText="通知公告" OnClick="ImageBtnClick" /><br />通知公告</div>
    <div id="divImgGuestbook" runat="server" visible="false"><asp:ImageButton ID="imageGuestbook" runat="server" ImageUrl="/images/blank.gif" AlternateText="留言板" OnClick="ImageBtnClick" /><br />留言板</div>
</div>
</form>
</body>
</html>
