<%@ Page Language="C#" AutoEventWireup="true" CodeBehind="LRlUploadAssess.aspx.cs" Inherits="Web.rl.admin.LRlUploadAssess" %>
<!DOCTYPE html>
<html>
<head id="Head1" runat="server"><meta charset="utf-8" /><title>导入年度考核</title></head>
<body>
<form id="form1" runat="server">
<h4>导入年度考核</h4>
<div>年度 <asp:DropDownList ID="ddlAssessyears" runat="server" /></div>
<div>Excel 文件 <asp:FileUpload ID="FileUpload1" runat="server" /> <asp:Button ID="btLoad1" runat="server" Text="上传" OnClick="BtLoad1Click" /></div>
<div><asp:Label ID="lbRowsNum1" runat="server" /></div>
<div>表的列：人员编号、考核等第 <asp:Image ID="Image1" runat="server" ImageUrl="/images/blank.gif" AlternateText="样表" /></div>
<div id="divview" runat="server" visible="false">
<asp:GridView ID="GridView1" runat="server" AutoGenerateColumns="true" OnRowDataBound="GridView1RowDataBound" OnRowCreated="GridView1RowCreated" />
<asp:Button ID="btLoad2" runat="server" Text="导入" OnClick="BtLoad2Click" />
</div>
</form>
</body>
</html>
