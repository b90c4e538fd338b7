<%@ Page Language="C#" AutoEventWireup="true" CodeBehind="LLoss1.aspx.cs" Inherits="Web.sb.admin.LLoss1" %>
<!DOCTYPE html>
<html>
<head id="Head1" runat="server"><meta charset="utf-8" /><title>库存报损</title><link rel="stylesheet" href="/css/site.css" />
<script type="text/javascript">
    function doSubmit2() { var m = document.getElementById('showMask'); if (m) m.style.display = 'block'; var b = document.getElementById('thisBG'); if (b) b.style.display = 'block'; }
    function btnclose() { var m = document.getElementById('showMask'); if (m) m.style.display = 'none'; var b = document.getElementById('thisBG'); if (b) b.style.display = 'none'; }
</script>
<style>#thisBG { display: none; } #showMask { display: none; border: 1px solid #888; padding: 6px; margin: 6px 0; }</style>
</head>
<body>
<form id="form1" runat="server">
<h4>设备报损</h4>
<asp:RadioButtonList ID="rblApp" runat="server" RepeatDirection="Horizontal" RepeatLayout="Flow" AutoPostBack="true" OnSelectedIndexChanged="RblAppSelectedIndexChanged">
    <asp:ListItem Value="库存报损" Selected="True">库存报损</asp:ListItem>
    <asp:ListItem Value="借用报损" >借用报损</asp:ListItem>
</asp:RadioButtonList>
<div>设备编号 <asp:TextBox ID="tbDevicenumber" runat="server" /> <asp:Button ID="btSerchdevicenumber" runat="server" Text="查询设备" OnClick="BtSerchDeviceNumberClick" CausesValidation="false" /></div>
<div id="thisBG" runat="server"></div>
<div id="showMask" runat="server">
<table>
    <tr><td>设备编号</td><td><asp:Label ID="lbDevicenumber" runat="server" /><asp:Label ID="lbId" runat="server" Style="display:none" /></td><td>设备名称</td><td><asp:Label ID="lbDevicename" runat="server" /></td></tr>
    <tr><td>类别</td><td><asp:Label ID="LbCategoriesname" runat="server" /><asp:Label ID="LbCategories" runat="server" Style="display:none" /></td><td>型号</td><td><asp:Label ID="lbType" runat="server" /></td></tr>
    <tr><td>配置</td><td colspan="3"><asp:Label ID="lbConfiguration" runat="server" /></td></tr>
    <tr><td>可报损数量</td><td><asp:Label ID="lbNumber" runat="server" /> <asp:Label ID="lbUnit1" runat="server" /></td><td>报损原因</td><td><asp:DropDownList ID="ddlLosscause" runat="server" /></td></tr>
    <tr><td>报损数量</td><td><asp:TextBox ID="tbLossnumber" runat="server" Text="1" Width="60" /> <asp:Label ID="lbUnit" runat="server" />
        <asp:RequiredFieldValidator ID="RequiredFieldValidator3" runat="server" ControlToValidate="tbLossnumber" ValidationGroup="loss" Display="Dynamic" ErrorMessage="请输入报损数量" />
        <asp:RegularExpressionValidator ID="RegularExpressionValidator13" runat="server" ControlToValidate="tbLossnumber" ValidationGroup="loss" Display="Dynamic" ValidationExpression="^[1-9]\d*$" ErrorMessage="请输入正整数" /></td>
        <td>报损说明</td><td><asp:TextBox ID="tbLossnote" runat="server" TextMode="MultiLine" Rows="2" /></td></tr>
    <tr><td>管理员意见</td><td><asp:DropDownList ID="ddlManagerdecided" runat="server">
            <asp:ListItem Value="同意报损" Selected="True">同意报损</asp:ListItem>
            <asp:ListItem Value="不同意报损">不同意报损</asp:ListItem>
        </asp:DropDownList></td><td>意见说明</td><td><asp:TextBox ID="tbManagernote" runat="server" /></td></tr>
    <tr><td></td><td colspan="3"><asp:CheckBox ID="chbfinal" runat="server" Text="直接生效（终审）" />
        <asp:Button ID="btTijiao" runat="server" Text="提交报损" OnClick="BtTijiaoClick" ValidationGroup="loss" />
        <input type="button" value="关闭" onclick="btnclose();" /></td></tr>
</table>
</div>
<asp:Literal ID="Literal1" runat="server" />

</form>
</body>
</html>
