<%@ Page Language="C#" AutoEventWireup="true" CodeBehind="Left.aspx.cs" Inherits="Web.navigation.other.wx.Left" %>
<!DOCTYPE html>
<html>
<head id="Head1" runat="server">
    <meta charset="utf-8" />
    <title></title>
    <link rel="stylesheet" href="/css/site.css" />
</head>
<body>
    <form id="form1" runat="server">
        <div class="menu">
            <div id="wx" runat="server">
                <h3>网络报修</h3>
                <ul>
                    <li><a href="/wx/show/Receiving.aspx" target="main">接单</a></li>
                    <li><a href="/wx/show/Repair.aspx" target="main">维修处理</a></li>
                    <li><a href="/wx/show/RepairQueryRepairMan.aspx" target="main">维修查询</a></li>
                </ul>
            </div>
            <h3>个人</h3>
            <ul>
                <li><a href="/yw/StaffInfo.aspx" target="main">个人信息</a></li>
            </ul>
            <asp:LinkButton ID="LinkButton1" runat="server" OnClick="LbQuitClick" CausesValidation="false">退出</asp:LinkButton>
        </div>
    </form>
</body>
</html>
