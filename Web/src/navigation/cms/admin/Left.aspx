<%@ Page Language="C#" AutoEventWireup="true" CodeBehind="Left.aspx.cs" Inherits="Web.navigation.cms.admin.Left" %>
<!DOCTYPE html>
<html>
<head id="Head1" runat="server"><meta charset="utf-8" /><title>CMS管理</title><link rel="stylesheet" href="/css/site.css" /></head>
<body>
<form id="form1" runat="server">
<div class="menu">
    <div id="back" runat="server" visible="false"><a href="/navigation/admin/Main.aspx" target="_parent">返回</a></div>
    <div><a href="/cms/Desk.aspx" target="main">CMS首页</a></div>
    <div id="divset1" runat="server" visible="false">
        <h3>网站内容</h3>
        <ul>
            <li><a href="/cms/LChannel.aspx" target="main">栏目管理</a></li>
            <li><a href="/cms/LContent.aspx" target="main">内容管理</a></li>
        </ul>
    </div>
    <div id="divset2" runat="server" visible="false">
        <h3>模板</h3>
        <ul>
            <li><a href="/cms/LTemplate.aspx" target="main">模板管理</a></li>
            <li><a href="/cms/LInclude.aspx" target="main">包含文件</a></li>
            <li><a href="/cms/LTemplateTag.aspx" target="main">模板标签</a></li>
        </ul>
    </div>
    <div id="divset3" runat="server" visible="false">
        <h3>发布</h3>
        <ul>
            <li><a href="/cms/LGenerateFileAll.aspx" target="main">生成静态页</a></li>
            <li><a href="/html/index.html" target="_blank">浏览网站</a></li>
        </ul>
    </div>
    <div id="divset4" runat="server" visible="false">
        <h3>软件试用</h3>
        <ul>
            <li><a href="/cms/trial/Ltrial.aspx" target="main">试用申请处理</a></li>
        </ul>
    </div>
    <div id="divset5" runat="server" visible="false">
        <ul>
            <li><a href="/cms/trial/Default.aspx" target="_blank">试用申请页</a></li>
            <li><a href="/cms/trial/trialview/Default.aspx" target="_blank">试用查询页</a></li>
        </ul>
    </div>
    <h3>&nbsp;</h3>
    <asp:LinkButton ID="LinkButton1" runat="server" OnClick="LbQuitClick" CausesValidation="false">退出</asp:LinkButton>
</div>
</form>
</body>
</html>
