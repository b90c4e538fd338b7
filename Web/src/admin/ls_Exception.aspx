<%@ Page Language="C#" AutoEventWireup="true" CodeBehind="ls_Exception.aspx.cs" Inherits="Web.admin.LException" %>
<!DOCTYPE html>
<html>
<head id="Head1" runat="server"><meta charset="utf-8" /><title>系统异常记录</title></head>
<body>
<form id="form1" runat="server">
<asp:GridView ID="GridView1" runat="server" AutoGenerateColumns="false" OnRowDataBound="GridView1RowDataBound" OnRowCreated="GridView1RowCreated">
    <Columns>
        <asp:BoundField DataField="exceptionsource" HeaderText="位置" />
        <asp:BoundField DataField="exceptionmessage" HeaderText="异常信息" />
        <asp:BoundField DataField="exceptiontime" HeaderText="时间" />
    </Columns>
</asp:GridView>
</form>
</body>
</html>
