<%@ Page Language="C#" AutoEventWireup="true" CodeBehind="LoginAttendanceListUpload.aspx.cs" Inherits="Web.kq.admin.LoginAttendanceListUpload" %>
<!DOCTYPE html>
<html>
<head id="Head1" runat="server"><meta charset="utf-8" /><title>导入考勤统计表</title></head>
<body>
<form id="form1" runat="server">
<h4>导入考勤统计表</h4>
<asp:Panel ID="pl" runat="server" Visible="false">
<div>Excel 文件 <asp:FileUpload ID="FileUpload1" runat="server" /> <asp:Button ID="btLoad1" runat="server" Text="上传" OnClick="BtLoad1Click" />
<asp:ImageButton ID="ImageButton1" runat="server" ImageUrl="/images/blank.gif" AlternateText="下载样表" OnClick="ImageButton1Click" />下载样表
</div>
<div><asp:Label ID="lbRowsNum1" runat="server" /> <asp:Button ID="btEXCEL_up" runat="server" Text="下载核查表" OnClick="BtEXCELupClick" Visible="false" /></div>
<div><asp:Label ID="lbFailMessage" runat="server" ForeColor="Red" /></div>
<asp:GridView ID="GridView1" runat="server" AutoGenerateColumns="true" OnRowDataBound="GridView1RowDataBound" OnRowCreated="GridView1RowCreated" />
<asp:Button ID="btLoad2" runat="server" Text="导入" OnClick="BtLoad2Click" Visible="false" />
<asp:Button ID="btExcel" runat="server" Text="导出错误行" OnClick="BtExcelClick" Visible="false" />
</asp:Panel>
</form>
</body>
</html>
