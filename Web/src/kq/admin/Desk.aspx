<%@ Page Language="C#" AutoEventWireup="true" CodeBehind="Desk.aspx.cs" Inherits="Web.kq.admin.Desk" %>
<!DOCTYPE html>
<html>
<head id="Head1" runat="server"><meta charset="utf-8" /><title>考勤管理</title><style>.desk div { display: inline-block; margin: 8px; text-align: center; }</style></head>
<body>
<form id="form1" runat="server">
<div class="desk">
    <div><asp:ImageButton ID="imgAtt" runat="server" ImageUrl="/images/blank.gif" AlternateText="打卡记录" OnClick="ImageBtnYWClick" CausesValidation="false" /><br />打卡记录</div>
    <div><asp:ImageButton ID="imgList" runat="server" ImageUrl="/images/blank.gif" AlternateText="考勤统计" OnClick="ImageBtnYWClick" CausesValidation="false" /><br />考勤统计</div>
    <div><asp:ImageButton ID="imgCheck" runat="server" ImageUrl="/images/blank.gif" AlternateText="考勤审核" OnClick="ImageBtnYWClick" CausesValidation="false" /><br />考勤审核</div>
    <div><asp:ImageButton ID="imgSys" runat="server" ImageUrl="/images/blank.gif" AlternateText="考勤设置" OnClick="ImageBtnYWClick" CausesValidation="false" /><br />考勤设置</div>
    <div><asp:ImageButton ID="imgUpdate" runat="server" ImageUrl="/images/blank.gif" AlternateText="重新计算网络考勤" OnClick="ImageBtnYWClick" CausesValidation="false" /><br />重新计算网络考勤</div>
    <div id="divImgStaff" runat="server" visible="false"><asp:ImageButton ID="ImageStaff" runat="server" ImageUrl="/images/blank.gif" AlternateText="人员管理" OnClick="ImageBtnClick" CausesValidation="false" /><br />人员管理</div>
    <div id="divImgNotice" runat="server" visible="false"><asp:ImageButton ID="ImageNotice" runat="server" ImageUrl="/images/blank.gif" AlternateText="通知公告" OnClick="ImageBtnClick" CausesValidation="false" /><br />通知公告</div>
    <div id="divImgGuestbook" runat="server" visible="false"><asp:ImageButton ID="ImageGuestbook" runat="server" ImageUrl="/images/blank.gif" AlternateText="留言板" OnClick="ImageBtnClick" CausesValidation="false" /><br />留言板</div>
    <div id="divImgBackup" runat="server" visible="false"><asp:ImageButton ID="ImageBackup" runat="server" ImageUrl="/images/blank.gif" AlternateText="数据备份" OnClick="ImageBtnClick" CausesValidation="false" /><br />数据备份</div>
</div>
</form>
</body>
</html>
