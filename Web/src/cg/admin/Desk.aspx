<%@ Page Language="C#" AutoEventWireup="true" CodeBehind="Desk.aspx.cs" Inherits="Web.cg.admin.Desk" %>
<!DOCTYPE html>
<html>
<head id="Head1" runat="server"><meta charset="utf-8" /><title>采购管理</title><link rel="stylesheet" href="/css/site.css" /></head>
<body>
<form id="form1" runat="server">
    <h3>采购管理</h3>
    <div>
        <asp:ImageButton ID="imgGl" runat="server" ImageUrl="/images/blank.gif" AlternateText="权限设置" OnClick="ImageBtnYWClick" CausesValidation="false" /> 权限设置
        <asp:ImageButton ID="imgAgent" runat="server" ImageUrl="/images/blank.gif" AlternateText="招标代理" OnClick="ImageBtnYWClick" CausesValidation="false" /> 招标代理
    </div>
    <div id="divImgStaff" runat="server" visible="false"><asp:ImageButton ID="ImageStaff" runat="server" ImageUrl="/images/blank.gif" AlternateText="人员管理" OnClick="ImageBtnClick" CausesValidation="false" /> 人员管理</div>
    <div id="divImgNotice" runat="server" visible="false"><asp:ImageButton ID="ImageNotice" runat="server" ImageUrl="/images/blank.gif" AlternateText="通知公告" OnClick="ImageBtnClick" CausesValidation="false" /> 通知公告</div>
    <div id="divImgGuestbook" runat="server" visible="false"><asp:ImageButton ID="ImageGuestbook" runat="server" ImageUrl="/images/blank.gif" AlternateText="留言板" OnClick="ImageBtnClick" CausesValidation="false" /> 留言板</div>
    <div id="divImgBackup" runat="server" visible="false"><asp:ImageButton ID="ImageBackup" runat="server" ImageUrl="/images/blank.gif" AlternateText="数据备份" OnClick="ImageBtnClick" CausesValidation="false" /> 数据备份</div>
</form>
</body>
</html>
