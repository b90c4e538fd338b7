<%@ Page Language="C#" AutoEventWireup="true" CodeBehind="Lsystem.aspx.cs" Inherits="Web.sb.admin.Lsystem" %>
<!DOCTYPE html>
<html>
<head id="Head1" runat="server"><meta charset="utf-8" /><title>参数设置</title><link rel="stylesheet" href="/css/site.css" />
<style>fieldset { margin: 6px 0; }</style>
</head>
<body>
<form id="form1" runat="server">
<fieldset><legend>计量单位</legend>
    <asp:Label ID="lbMessageUnit" runat="server" /><br />
    <asp:Label ID="lbUnit" runat="server" /><br />
    添加单位 <asp:TextBox ID="tbAddUnit" runat="server" MaxLength="10" />
    <asp:Button ID="btAddUnit" runat="server" Text="添加" OnClick="BtAddUnitClick" ValidationGroup="unit" />
    <asp:RequiredFieldValidator ID="RequiredFieldValidator5" runat="server" ControlToValidate="tbAddUnit" ValidationGroup="unit" Display="Dynamic" ErrorMessage="请输入计量单位" />
    <asp:RegularExpressionValidator ID="RegularExpressionValidator9" runat="server" ControlToValidate="tbAddUnit" ValidationGroup="unit" Display="Dynamic" ValidationExpression="^.{1,10}$" ErrorMessage="不超过10字" />
    <asp:RegularExpressionValidator ID="RegularExpressionValidator10" runat="server" ControlToValidate="tbAddUnit" ValidationGroup="unit" Display="Dynamic" ValidationExpression="^[^'&quot;&lt;&gt;]*$" ErrorMessage="不能含引号和尖括号" />
    <div id="DivDelUnit" runat="server">删除单位 <asp:DropDownList ID="ddlDelUnit" runat="server" />
        <asp:Button ID="btDelUnit" runat="server" Text="删除" OnClick="BtDelUnitClick" CausesValidation="false" OnClientClick="return confirm('确定删除？');" /></div>
</fieldset>
<fieldset><legend>存放地点（库房）</legend>
    <asp:Label ID="lbMessageLocation" runat="server" /><br />
    <asp:Label ID="lbLocation" runat="server" /><br />
    添加存放地点 <asp:TextBox ID="tbAddLocation" runat="server" MaxLength="50" />
    <asp:Button ID="btAddLocation" runat="server" Text="添加" OnClick="BtAddLocationClick" ValidationGroup="location" />
    <asp:RequiredFieldValidator ID="RequiredFieldValidator3" runat="server" ControlToValidate="tbAddLocation" ValidationGroup="location" Display="Dynamic" ErrorMessage="请输入存放地点" />
    <asp:RegularExpressionValidator ID="RegularExpressionValidator3" runat="server" ControlToValidate="tbAddLocation" ValidationGroup="location" Display="Dynamic" ValidationExpression="^[^'&quot;&lt;&gt;]{1,50}$" ErrorMessage="不超过50字，不含引号和尖括号" />
    <div id="DivDelLocation" runat="server">删除存放地点 <asp:DropDownList ID="ddlDelLocation" runat="server" />
        <asp:Button ID="btDelLocation" runat="server" Text="删除" OnClick="BtDelLocationClick" CausesValidation="false" OnClientClick="return confirm('确定删除？');" /></div>
</fieldset>
<fieldset><legend>报损原因</legend>
    <asp:Label ID="lbMessageLosscause" runat="server" /><br />
    <asp:Label ID="lbLosscause" runat="server" /><br />
    添加报损原因 <asp:TextBox ID="tbAddLosscause" runat="server" MaxLength="50" />
    <asp:Button ID="btAddLosscause" runat="server" Text="添加" OnClick="BtAddLossCauseClick" ValidationGroup="losscause" />
    <asp:RequiredFieldValidator ID="RequiredFieldValidator1" runat="server" ControlToValidate="tbAddLosscause" ValidationGroup="losscause" Display="Dynamic" ErrorMessage="请输入报损原因" />
    <asp:RegularExpressionValidator ID="RegularExpressionValidator1" runat="server" ControlToValidate="tbAddLosscause" ValidationGroup="losscause" Display="Dynamic" ValidationExpression="^.{1,50}$" ErrorMessage="不超过50字" />
    <asp:RegularExpressionValidator ID="RegularExpressionValidator2" runat="server" ControlToValidate="tbAddLosscause" ValidationGroup="losscause" Display="Dynamic" ValidationExpression="^[^'&quot;&lt;&gt;]*$" ErrorMessage="不能含引号和尖括号" />
    <div id="DivDelLosscause" runat="server">删除报损原因 <asp:DropDownList ID="ddlDelLosscause" runat="server" />
        <asp:Button ID="btDelLosscause" runat="server" Text="删除" OnClick="BtDelLossCauseClick" CausesValidation="false" OnClientClick="return confirm('确定删除？');" /></div>
</fieldset>
<fieldset><legend>其他设置</legend>
    <asp:Label ID="lbMessageOther" runat="server" /><br />
    设备编号流水号位数 <asp:TextBox ID="tbDevicecharnumber" runat="server" MaxLength="2" />
    <asp:Button ID="btDevicecharnumber" runat="server" Text="设置" OnClick="BtDeviceCharNumberClick" ValidationGroup="charnumber" />
    <asp:RegularExpressionValidator ID="RegularExpressionValidator16" runat="server" ControlToValidate="tbDevicecharnumber" ValidationGroup="charnumber" Display="Dynamic" ValidationExpression="^[1-9]\d?$" ErrorMessage="请填入数字" />
    <asp:RequiredFieldValidator ID="RequiredFieldValidator13" runat="server" ControlToValidate="tbDevicecharnumber" ValidationGroup="charnumber" Display="Dynamic" ErrorMessage="请填入位数" /><br />
    预借保留天数 <asp:TextBox ID="tbSetPreLendTime" runat="server" MaxLength="3" />
    <asp:Button ID="btSetPreLendTime" runat="server" Text="设置" OnClick="BtSetPreLendTimeClick" ValidationGroup="predate" />
    <asp:RegularExpressionValidator ID="RegularExpressionValidator13" runat="server" ControlToValidate="tbSetPreLendTime" ValidationGroup="predate" Display="Dynamic" ValidationExpression="^\d+$" ErrorMessage="请填入数字" />
    <asp:RequiredFieldValidator ID="RequiredFieldValidator7" runat="server" ControlToValidate="tbSetPreLendTime" ValidationGroup="predate" Display="Dynamic" ErrorMessage="请填入天数" /><br />
    <asp:Label ID="lbLendTime" runat="server" /><br />
    缺省借出天数 <asp:TextBox ID="tbDefaultLenddays" runat="server" MaxLength="4" />
    <asp:Button ID="btSetDefaultLendDays" runat="server" Text="设置" OnClick="BtSetDefaultLendDaysClick" ValidationGroup="lenddays" />
    <asp:RegularExpressionValidator ID="RegularExpressionValidator14" runat="server" ControlToValidate="tbDefaultLenddays" ValidationGroup="lenddays" Display="Dynamic" ValidationExpression="^\d+$" ErrorMessage="请填入数字" />
    <asp:RequiredFieldValidator ID="RequiredFieldValidator8" runat="server" ControlToValidate="tbDefaultLenddays" ValidationGroup="lenddays" Display="Dynamic" ErrorMessage="请填入天数" /><br />
    或 缺省最后归还日期 <asp:TextBox ID="tbDefaultReturnDate" runat="server" placeholder="yyyy-MM-dd" />
    <asp:Button ID="btSetDefaultReturnDate" runat="server" Text="设置" OnClick="BtSetDefaultReturnDateClick" ValidationGroup="returndate" />
    <asp:RequiredFieldValidator ID="RequiredFieldValidator9" runat="server" ControlToValidate="tbDefaultReturnDate" ValidationGroup="returndate" Display="Dynamic" ErrorMessage="请输入日期" />
</fieldset>
</form>
</body>
</html>
