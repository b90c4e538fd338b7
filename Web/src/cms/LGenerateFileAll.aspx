<%@ Page Language="C#" AutoEventWireup="true" CodeBehind="LGenerateFileAll.aspx.cs" Inherits="Web.cms.LGenerateFileAll" %>
<!DOCTYPE html>
<html>
<head id="Head1" runat="server"><meta charset="utf-8" /><title>生成静态页</title><link rel="stylesheet" href="/css/site.css" /></head>
<body>
<form id="form1" runat="server">
<h4>生成静态页</h4>
<p><asp:Button ID="BtGenerateFileIndex" runat="server" Text="生成首页" OnClick="BtGenerateFileIndexClick" /> <asp:Label ID="LbStateIndex" runat="server" /></p>
<p><asp:Button ID="BtGenerateFileChannel" runat="server" Text="生成全部栏目页" OnClick="BtGenerateFileChannelClick" /> <asp:Label ID="LbStateChannel" runat="server" /></p>
<p><asp:Button ID="BtGenerateFileContent" runat="server" Text="生成全部内容页" OnClick="BtGenerateFileContentClick" /> <asp:Label ID="LbStateContent" runat="server" /></p>
<p><asp:Button ID="BtGenerateFileAll" runat="server" Text="全部生成" OnClick="BtGenerateFileAllClick" /></p>
<p>生成的页面在 <a href="/html/index.html" target="_blank">/html/index.html</a>。</p>
</form>
</body>
</html>
