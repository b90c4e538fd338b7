<%@ Page Language="C#" AutoEventWireup="true" CodeBehind="Main.aspx.cs" Inherits="Web.navigation.admin.Main" %>
<!DOCTYPE html>
<html>
<head>
    <meta charset="utf-8" />
    <title>管理中心</title>
    <link rel="stylesheet" href="/css/site.css" />
</head>
<body class="frames">
    <iframe name="head" src="/share/Head.aspx" class="fhead"></iframe>
    <div class="fbody">
        <iframe name="left" src="/navigation/admin/Left.aspx" class="fleft"></iframe>
        <iframe name="main" src="/admin/Desk.aspx" class="fmain"></iframe>
    </div>
</body>
</html>
