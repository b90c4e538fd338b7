<%@ Page Language="C#" AutoEventWireup="true" CodeBehind="LDataBack.aspx.cs" Inherits="Web.admin.LDataBack" %>
<!DOCTYPE html>
<html>
<head id="Head1" runat="server"><meta charset="utf-8" /><title>数据备份</title></head>
<body>
<form id="form1" runat="server">
<p>备份保存在网站目录旁的 database 文件夹。</p>
<asp:Button ID="btBackTemp" runat="server" Text="立即备份" OnClick="BtBackTempClick" />
<h4>备份文件</h4>
<asp:RadioButtonList ID="RadioButtonList2" runat="server" DataTextField="Name" DataValueField="Name" />
<asp:Button ID="delbackupfile2" runat="server" Text="删除选中的备份" OnClick="DelBackupFile2Click" OnClientClick="return confirm('删除选中的备份文件？');" />
</form>
</body>
</html>
