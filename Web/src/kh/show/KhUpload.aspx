<%@ Page Language="C#" AutoEventWireup="true" CodeBehind="KhUpload.aspx.cs" Inherits="Web.kh.show.KhUpload" %>
<!DOCTYPE html>
<html>
<head id="Head1" runat="server"><meta charset="utf-8" /><title>导入部门考核得分</title></head>
<body>
<form id="fom" runat="server">
<h4>导入部门考核得分</h4>
<div>考核周期 <asp:DropDownList ID="ddlDate" runat="server" />
    机构 <asp:DropDownList ID="ddlDepartment" runat="server" AutoPostBack="true" OnSelectedIndexChanged="DdlDepartmentSelectedIndexChanged" /></div>
<div>Excel 文件 <asp:FileUpload ID="FileUpload1" runat="server" /> <asp:Button ID="btLoad1" runat="server" Text="上传" OnClick="BtLoad1Click" />
    <asp:ImageButton ID="ImageButton1" runat="server" ImageUrl="/images/blank.gif" AlternateText="下载样表" OnClick="ImageButton1Click" />下载样表</div>
<div><asp:Label ID="lbRowsNum1" runat="server" /> <asp:Label ID="Label1" runat="server" /></div>
<span style="display:none"><asp:Label ID="lbsql" runat="server" /><asp:Label ID="lbexcel" runat="server" /></span>
<asp:GridView ID="GridView1" runat="server" AutoGenerateColumns="true" OnRowCreated="GridView1RowCreated" />
<asp:Button ID="btLoadt" runat="server" Text="导入" OnClick="BtLoadtClick" Visible="false" />
<asp:Button ID="btExcel" runat="server" Text="导出错误行" OnClick="BtExcelClick" Visible="false" />
</form>
</body>
</html>
