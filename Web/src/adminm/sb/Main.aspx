<%@ Page Language="C#" AutoEventWireup="true" CodeBehind="Main.aspx.cs" Inherits="Web.adminm.sb.Main" %>
<!DOCTYPE html>
<html>
<head id="Head1" runat="server"><meta charset="utf-8" /><meta name="viewport" content="width=device-width, initial-scale=1" /><title>设备借还</title><link rel="stylesheet" href="/css/site.css" />
<style>ul { list-style: none; padding: 0; } li { margin: 8px 0; font-size: 16px; }</style>
</head>
<body>
<form id="form1" runat="server">
    <h3>设备借还</h3>
    <ul>
        <li><a href="/adminm/sb/Lend.aspx">设备借出</a></li>
        <li><a href="/adminm/sb/Return.aspx">设备归还（按人员）</a></li>
        <li><a href="/adminm/sb/ReturnDevice.aspx">设备归还（按设备）</a></li>
        <li><a href="/adminm/sb/Get.aspx">耗材领用</a></li>
        <li><a href="/adminm/sb/Inventory.aspx">盘点</a></li>
        <li><a href="/adminm/sb/SearchLend.aspx">借用查询</a></li>
        <li><a href="/adminm/sb/SearchStorage.aspx">库存查询</a></li>
        <li><a href="/adminm/Main.aspx">返回主菜单</a></li>
    </ul>
    <asp:LinkButton ID="lbQuit" runat="server" Text="安全退出" OnClick="LbQuitClick" CausesValidation="false" />
</form>
</body>
</html>
