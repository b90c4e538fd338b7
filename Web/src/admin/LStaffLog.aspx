<%@ Page Language="C#" AutoEventWireup="true" CodeBehind="LStaffLog.aspx.cs" Inherits="Web.admin.LStaffLog" %>
<!DOCTYPE html>
<html>
<head id="Head1" runat="server"><meta charset="utf-8" /><title>人员登录日志</title></head>
<body>
<form id="form1" runat="server">
<asp:GridView ID="GridView1" runat="server" OnRowDataBound="GridView1RowDataBound" OnRowCreated="GridView1RowCreated" />
<table><tr><td id="allowpage" runat="server"></td></tr></table>
</form>
</body>
</html>
