<%@ Page Language="C#" AutoEventWireup="true" CodeBehind="Left1.aspx.cs" Inherits="Web.navigation.rl.show.Left1" %>
<!DOCTYPE html>
<html>
<head id="Head1" runat="server"><meta charset="utf-8" /><title>人力资源管理</title>
<style>
    body { font-size: 13px; margin: 4px; }
    ul { list-style: none; padding-left: 8px; margin: 2px 0 8px 0; }
    h4 { margin: 6px 0 2px 0; }
</style>
</head>
<body>
<form id="form1" runat="server">
    <div id="back" runat="server" visible="false"><a href="/navigation/yw/Main.aspx" target="_parent">返回</a></div>
    <div id="u102" runat="server" visible="false">
        <h4>人力资源管理</h4>
        <ul>
            <li><a href="/rl/show/Desk.aspx" target="main">首页</a></li>
            <li><a href="/rl/show/RLView.aspx" target="main">我的档案</a></li>
            <li><a href="/rl/show/Edit.aspx" target="main">修改档案</a></li>
            <li><a href="/rl/show/editqita.aspx" target="main">其他信息</a></li>
            <li><a href="/rl/show/editassess.aspx" target="main">考核记录</a></li>
            <li><a href="/rl/show/editworkexperience.aspx" target="main">工作经历</a></li>
            <li><a href="/rl/show/editarchivaldata.aspx" target="main">我的修改申请</a></li>
        </ul>
    </div>
    <ul id="ul03" runat="server" visible="false">
        <li><a href="/admin/Default.aspx" target="_top">人力资源管理（管理员登录）</a></li>
    </ul>
    <div><asp:LinkButton ID="LinkButton1" runat="server" Text="退出" OnClick="LbQuitClick" CausesValidation="false" /></div>
</form>
</body>
</html>
