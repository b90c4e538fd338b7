<%@ Page Language="C#" AutoEventWireup="true" CodeBehind="LKeeping.aspx.cs" Inherits="Web.sb.admin.LKeeping" %>
<!DOCTYPE html>
<html>
<head id="Head1" runat="server"><meta charset="utf-8" /><title>设备保管</title><link rel="stylesheet" href="/css/site.css" /></head>
<body>
<form id="form1" runat="server">
<h4>设备保管（交使用地点保管）</h4>
<div><asp:LinkButton ID="lbXianshi" runat="server" Text="选择使用地点" OnClick="LbXianshiClick" CausesValidation="false" /></div>
<asp:Panel ID="plPost" runat="server">
    <table><tr>
        <td>全部使用地点<br /><asp:ListBox ID="lbPost1" runat="server" SelectionMode="Multiple" Rows="8" Width="180" /></td>
        <td>
            <asp:Button ID="btPostAllselect" runat="server" Text="&gt;&gt;" OnClick="BtPostAllselectClick" CausesValidation="false" /><br />
            <asp:Button ID="btPostselect" runat="server" Text="&gt;" OnClick="BtPostselectClick" CausesValidation="false" /><br />
            <asp:Button ID="btPostdel" runat="server" Text="&lt;" OnClick="BtPostdelClick" CausesValidation="false" /><br />
            <asp:Button ID="btPostAlldel" runat="server" Text="&lt;&lt;" OnClick="BtPostAlldelClick" CausesValidation="false" />
        </td>
        <td>选中的使用地点<br /><asp:ListBox ID="lbPost2" runat="server" SelectionMode="Multiple" Rows="8" Width="180" /></td>
    </tr></table>
    <asp:LinkButton ID="lbYincang" runat="server" Text="隐藏" OnClick="LbYincangClick" CausesValidation="false" />
</asp:Panel>
<div id="div1" runat="server" visible="false">
    已选 <asp:Label ID="lbLocationnum" runat="server" /> 个使用地点。
    设备编号 <asp:TextBox ID="tbNumber" runat="server" />
    <asp:Button ID="btSelect" runat="server" Text="查询设备" OnClick="BtSelectClick" ValidationGroup="sel" />
    <asp:RequiredFieldValidator ID="RequiredFieldValidator3" runat="server" ControlToValidate="tbNumber" ValidationGroup="sel" Display="Dynamic" ErrorMessage="请输入设备编号" />
</div>
<asp:Panel ID="plXiangqing" runat="server" Visible="false">
    <table>
        <tr><td>设备编号</td><td><asp:Label ID="lbDevicenumber" runat="server" /></td><td>设备名称</td><td><asp:Label ID="lbDevicename" runat="server" /></td></tr>
        <tr><td>图片</td><td><asp:ImageButton ID="imgBt" runat="server" Visible="false" ImageUrl="/images/blank.gif" Width="80" OnClick="ImgBtClick" CausesValidation="false" /></td><td>类别</td><td><asp:Label ID="lbCategories" runat="server" /></td></tr>
        <tr><td>序列号</td><td><asp:Label ID="lbSn" runat="server" /></td><td>库存</td><td><asp:Label ID="lbInitialinventory" runat="server" /> <asp:Label ID="lbUnit" runat="server" /></td></tr>
        <tr><td>状态</td><td><asp:Label ID="lbState" runat="server" /></td><td>型号</td><td><asp:Label ID="lbType" runat="server" /></td></tr>
        <tr><td>存放地点</td><td><asp:Label ID="lbLocation" runat="server" /></td><td>配置</td><td><asp:Label ID="lbConfiguration" runat="server" /></td></tr>
    </table>
</asp:Panel>
<div id="div2" runat="server" visible="false">
    <asp:Label ID="lbDevicenumber0" runat="server" /> <asp:Label ID="lbDevicename0" runat="server" />
    每个地点保管数量 <asp:TextBox ID="tbshuliang" runat="server" Text="1" Width="50" /> <asp:Label ID="lbUnit0" runat="server" />
    <asp:Button ID="btTiaojiao" runat="server" Text="交付保管" OnClick="BtTijiaoClick" CausesValidation="false" />
</div>
</form>
</body>
</html>
