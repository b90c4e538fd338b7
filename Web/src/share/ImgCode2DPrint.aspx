<%@ Page Language="C#" AutoEventWireup="true" CodeBehind="ImgCode2DPrint.aspx.cs" Inherits="Web.share.ImgCode2DPrint" %>
<!DOCTYPE html>
<html>
<head runat="server"><meta charset="utf-8" /><title>标签打印</title>
<style>@media print{.noprint{display:none}}</style></head>
<body>
<form id="form1" runat="server">
<p class="noprint"><input type="button" id="Button1" runat="server" value="打印" onclick="window.print()" /></p>
<div id="divimg" runat="server">
    <asp:Panel ID="Panel1" runat="server">
        <asp:Image ID="Image1" runat="server" AlternateText="" /><br />
        <asp:Label ID="Label1" runat="server" />
    </asp:Panel>
</div>
</form>
</body>
</html>
