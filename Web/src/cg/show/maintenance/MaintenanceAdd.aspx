<%@ Page Language="C#" AutoEventWireup="true" CodeBehind="MaintenanceAdd.aspx.cs" Inherits="Web.cg.show.maintenance.MaintenanceAdd" %>
<!DOCTYPE html>
<html>
<head id="Head1" runat="server"><meta charset="utf-8" /><title>维保登记</title><link rel="stylesheet" href="/css/site.css" /></head>
<body>
<form id="fom" runat="server">
    <div><asp:HyperLink ID="HyperLink2" runat="server" NavigateUrl="MaintenanceList.aspx" Text="维保管理" /> <a href="MaintenanceAdd.aspx">维保登记</a></div>
    <h3>维保登记</h3>
    <table>
        <tr><td>项目</td><td><asp:DropDownList ID="ddlApp" runat="server" AutoPostBack="true" OnSelectedIndexChanged="DdlAppSelectedIndexChanged" /></td></tr>
        <tr><td>维保单位</td><td><asp:TextBox ID="tbMaintenanceCom" runat="server" Width="300" /><asp:RequiredFieldValidator ID="RequiredFieldValidator9" runat="server" ControlToValidate="tbMaintenanceCom" Display="Dynamic" ErrorMessage="请填写维保单位" /></td></tr>
        <tr><td>维保截止日期</td><td><asp:TextBox ID="tbMaintenanceEnddate" runat="server" /><asp:RequiredFieldValidator ID="RequiredFieldValidator12" runat="server" ControlToValidate="tbMaintenanceEnddate" Display="Dynamic" ErrorMessage="请填写截止日期" />
            <asp:RegularExpressionValidator ID="RegularExpressionValidator5" runat="server" ControlToValidate="tbMaintenanceEnddate" ValidationExpression="^\d{4}-\d{1,2}-\d{1,2}( [\d:]+)?$" Display="Dynamic" ErrorMessage="日期格式为 2024-01-31" /></td></tr>
        <tr><td>联系人</td><td><asp:TextBox ID="tbMaintenanceContacts" runat="server" /></td></tr>
        <tr><td>电话</td><td><asp:TextBox ID="tbMaintenanceTel" runat="server" /></td></tr>
        <tr><td></td><td><asp:Button ID="btAdd" runat="server" Text="登记" OnClick="BtAddClick" /></td></tr>
    </table>
</form>
</body>
</html>
