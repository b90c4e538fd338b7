<%@ Page Language="C#" AutoEventWireup="true" CodeBehind="LUpload.aspx.cs" Inherits="Web.rl.admin.LUpload" %>
<!DOCTYPE html>
<html>
<head id="Head1" runat="server"><meta charset="utf-8" /><title>数据导入</title></head>
<body>
<form id="form1" runat="server">
<h4>数据导入</h4>
<div><asp:Button ID="idUpdate_1" runat="server" Text="导入档案" OnClick="IdUpdate1Click" /></div>
<div><asp:Button ID="idUpdate_2" runat="server" Text="导入年度考核" OnClick="IdUpdate2Click" /></div>
<div><asp:Button ID="idUpdate_3" runat="server" Text="导入其他信息" OnClick="IdUpdate3Click" /></div>
</form>
</body>
</html>
