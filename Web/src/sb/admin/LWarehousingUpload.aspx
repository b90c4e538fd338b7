<%@ Page Language="C#" AutoEventWireup="true" CodeBehind="LWarehousingUpload.aspx.cs" Inherits="Web.sb.admin.LWarehousingUpload" %>
<!DOCTYPE html>
<html>
<head id="Head1" runat="server"><meta charset="utf-8" /><title>批量入库</title><link rel="stylesheet" href="/css/site.css" /></head>
<body>
<form id="form1" runat="server">
<h4>批量入库（Excel）</h4>
<div>
    <asp:FileUpload ID="FileUpload1" runat="server" />
    <asp:Button ID="btLoad1" runat="server" Text="上传并检查" OnClick="BtLoad1Click" />
    <asp:Button ID="btSn" runat="server" Text="导出重复序列号" OnClick="BtSnClick" Visible="false" />
</div>
<div><asp:Label ID="lbRowsNum1" runat="server" /> <asp:Image ID="Image1" runat="server" ImageUrl="/images/blank.gif" Visible="false" /> <asp:Label ID="lbFailMessage" runat="server" /></div>
<asp:GridView ID="GridView1" runat="server" AutoGenerateColumns="true" OnRowDataBound="GridView1RowDataBound" OnRowCreated="GridView1RowCreated" />
<div>
    <asp:Button ID="btLoad2" runat="server" Text="导入" OnClick="BtLoad2Click" Visible="false" />
    <asp:Button ID="btExcel" runat="server" Text="导出错误行" OnClick="BtExcelClick" Visible="false" />
</div>
</form>
</body>
</html>
