<%@ Page Language="C#" AutoEventWireup="true" CodeBehind="Main.aspx.cs" Inherits="Web.navigation.kh.admin.Main" %>
<%@ Register Src="~/share/Foot.ascx" TagPrefix="uc" TagName="Foot" %>
<!DOCTYPE html>
<html>
<head id="Head1" runat="server"><meta charset="utf-8" /><title>考核管理</title>
<style>
    body { margin: 0; }
    iframe { border: 0; vertical-align: top; }
    #left { width: 200px; height: 640px; }
    #main { width: calc(100% - 210px); height: 640px; }
</style>
</head>
<body>
<form id="form1" runat="server">
    <div><asp:Literal ID="lstitle" runat="server" Text="考核管理" /><%= Session["headtext"] %></div>
    <iframe id="head" name="head" src="/share/Head.aspx" style="width:100%;height:60px;"></iframe>
    <div>
        <iframe id="left" name="left" src="/navigation/kh/admin/Left.aspx"></iframe>
        <iframe id="main" name="main" src="/kh/admin/LKH.aspx"></iframe>
    </div>
    <uc:Foot ID="foot1" runat="server" />
</form>
</body>
</html>
