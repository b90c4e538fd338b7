<%@ Page Language="C#" AutoEventWireup="true" CodeBehind="ImgShow.aspx.cs" Inherits="Web.share.ImgShow" %>
<!DOCTYPE html>
<html>
<head runat="server"><meta charset="utf-8" /><title>图片</title></head>
<body>
<form id="form1" runat="server">
    <asp:Image ID="Image1" runat="server" AlternateText="" />
</form>
</body>
</html>
