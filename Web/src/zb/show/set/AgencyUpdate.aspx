<%@ Page Language="C#" AutoEventWireup="true" CodeBehind="AgencyUpdate.aspx.cs" Inherits="Web.zb.show.set.AgencyUpdate" %>
<!DOCTYPE html>
<html>
<head id="Head1" runat="server"><meta charset="utf-8" /><title>导入预算单位</title><link rel="stylesheet" href="/css/site.css" /></head>
<body>
<form id="fom" runat="server">
<h4>导入预算单位</h4>
<p>Excel 文件第一行为列名：预算单位代码、预算单位（参照 <a href="Agency.aspx">预算单位</a>）。</p>
<p><asp:Image ID="Image1" runat="server" ImageUrl="/images/blank.gif" AlternateText="" />
    <asp:FileUpload ID="FileUpload1" runat="server" /> <asp:Button ID="btLoad1" runat="server" Text="上传并检查" OnClick="BtLoad1Click" />
    <asp:Button ID="btLoad2" runat="server" Text="导入" OnClick="BtLoad2Click" Visible="false" /></p>
<div id="DivErr" runat="server" class="err"></div>
<asp:Label ID="lbRowsNum1" runat="server" />
<asp:GridView ID="GridView1" runat="server" AutoGenerateColumns="true" OnRowDataBound="GridView1RowDataBound" OnRowCreated="GridView1RowCreated" />
</form>
</body>
</html>
