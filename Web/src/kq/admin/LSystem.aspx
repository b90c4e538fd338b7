<%@ Page Language="C#" AutoEventWireup="true" CodeBehind="login_system.aspx.cs" Inherits="Web.kq.admin.login_system" %>
<!DOCTYPE html>
<html>
<head id="Head1" runat="server"><meta charset="utf-8" /><title>考勤设置</title></head>
<body>
<form id="form1" runat="server">
<h4>考勤设置</h4>
<div>网络考勤 <asp:RadioButtonList ID="rblNetatt" runat="server" RepeatDirection="Horizontal" RepeatLayout="Flow"><asp:ListItem Value="T">启用</asp:ListItem><asp:ListItem Value="F">关闭</asp:ListItem></asp:RadioButtonList>
    <asp:Button ID="btNetatt" runat="server" Text="保存" OnClick="btNetatt_Click" CausesValidation="false" /></div>
<asp:Panel ID="neirong" runat="server" Visible="false">
<h4>休息日</h4>
<div><asp:CheckBoxList ID="cblRest" runat="server" RepeatDirection="Horizontal" RepeatLayout="Flow">
    <asp:ListItem Value="Monday">星期一</asp:ListItem><asp:ListItem Value="Tuesday">星期二</asp:ListItem><asp:ListItem Value="Wednesday">星期三</asp:ListItem><asp:ListItem Value="Thursday">星期四</asp:ListItem><asp:ListItem Value="Friday">星期五</asp:ListItem><asp:ListItem Value="Saturday">星期六</asp:ListItem><asp:ListItem Value="Sunday">星期日</asp:ListItem>
</asp:CheckBoxList> <asp:Button ID="btInfo" runat="server" Text="保存休息日" OnClick="btInfo_Click" CausesValidation="false" /></div>
<h4>允许考勤的IP段</h4>
<asp:GridView ID="GridView1" runat="server" AutoGenerateColumns="false" OnRowDeleting="GridView1_RowDeleting" OnRowDataBound="GridView1_RowDataBound" OnRowCreated="GridView1_RowCreated">
    <Columns>
        <asp:BoundField DataField="id" HeaderText="id" />
        <asp:BoundField DataField="ipstar" HeaderText="起始IP" />
        <asp:BoundField DataField="ipend" HeaderText="终止IP" />
        <asp:TemplateField HeaderText="删除"><ItemTemplate><asp:LinkButton ID="lbtDel" runat="server" CommandName="Delete" Text="删除" CausesValidation="false" /></ItemTemplate></asp:TemplateField>
    </Columns>
</asp:GridView>
<div>起始IP <asp:TextBox ID="tbIPStar" runat="server" /><asp:RegularExpressionValidator ID="RegularExpressionValidator8" runat="server" ControlToValidate="tbIPStar" ValidationExpression="^\d{1,3}\.\d{1,3}\.\d{1,3}\.\d{1,3}$" Display="Dynamic" ErrorMessage="IP格式：192.168.0.1" ValidationGroup="ip" />
    终止IP <asp:TextBox ID="tbIPEnd" runat="server" /><asp:RegularExpressionValidator ID="RegularExpressionValidator9" runat="server" ControlToValidate="tbIPEnd" ValidationExpression="^\d{1,3}\.\d{1,3}\.\d{1,3}\.\d{1,3}$" Display="Dynamic" ErrorMessage="IP格式：192.168.0.255" ValidationGroup="ip" />
    <asp:Button ID="btIPAdd" runat="server" Text="添加" OnClick="btIPAdd_Click" ValidationGroup="ip" /></div>
<h4>考勤规则（班次）</h4>
<asp:GridView ID="GridView2" runat="server" AutoGenerateColumns="false" OnRowDeleting="GridView2_RowDeleting" OnRowCreated="GridView2_RowCreated">
    <Columns>
        <asp:BoundField DataField="id" HeaderText="id" />
        <asp:BoundField DataField="timename" HeaderText="班次" />
        <asp:BoundField DataField="timestar" HeaderText="上班时间" />
        <asp:BoundField DataField="timeend" HeaderText="下班时间" />
        <asp:BoundField DataField="atttimestar" HeaderText="考勤开始" />
        <asp:BoundField DataField="atttimeend" HeaderText="考勤结束" />
        <asp:BoundField DataField="late" HeaderText="迟到（分钟）" />
        <asp:BoundField DataField="leaveearly" HeaderText="早退（分钟）" />
        <asp:BoundField DataField="absenteeism_day" HeaderText="旷工（天）" />
        <asp:TemplateField HeaderText="删除"><ItemTemplate><asp:LinkButton ID="lbtDel" runat="server" CommandName="Delete" Text="删除" CausesValidation="false" /></ItemTemplate></asp:TemplateField>
    </Columns>
</asp:GridView>
<div>班次名称 <asp:TextBox ID="tbTimename" runat="server" /><asp:RequiredFieldValidator ID="RequiredFieldValidator1" runat="server" ControlToValidate="tbTimename" Display="Dynamic" ErrorMessage="请输入班次名称" ValidationGroup="rule" /></div>
<div>上班时间 <asp:TextBox ID="tbTimestar" runat="server" Width="60" /><asp:RegularExpressionValidator ID="RegularExpressionValidator10" runat="server" ControlToValidate="tbTimestar" ValidationExpression="^([01]?\d|2[0-3]):[0-5]\d$" Display="Dynamic" ErrorMessage="时间格式：9:00" ValidationGroup="rule" />
    下班时间 <asp:TextBox ID="tbTimeend" runat="server" Width="60" /><asp:RegularExpressionValidator ID="RegularExpressionValidator11" runat="server" ControlToValidate="tbTimeend" ValidationExpression="^([01]?\d|2[0-3]):[0-5]\d$" Display="Dynamic" ErrorMessage="时间格式：18:00" ValidationGroup="rule" /></div>
<div>考勤开始 <asp:TextBox ID="tbAtttimestar" runat="server" Width="60" /><asp:RegularExpressionValidator ID="RegularExpressionValidator12" runat="server" ControlToValidate="tbAtttimestar" ValidationExpression="^([01]?\d|2[0-3]):[0-5]\d$" Display="Dynamic" ErrorMessage="时间格式：8:00" ValidationGroup="rule" />
    考勤结束 <asp:TextBox ID="tbAtttimeend" runat="server" Width="60" /><asp:RegularExpressionValidator ID="RegularExpressionValidator13" runat="server" ControlToValidate="tbAtttimeend" ValidationExpression="^([01]?\d|2[0-3]):[0-5]\d$" Display="Dynamic" ErrorMessage="时间格式：20:00" ValidationGroup="rule" /></div>
<div>迟到超过（分钟） <asp:TextBox ID="tbLate" runat="server" Width="40" /><asp:RegularExpressionValidator ID="RegularExpressionValidator1" runat="server" ControlToValidate="tbLate" ValidationExpression="^\d+$" Display="Dynamic" ErrorMessage="请输入整数" ValidationGroup="rule" />
    早退超过（分钟） <asp:TextBox ID="tbLeaveearly" runat="server" Width="40" /><asp:RegularExpressionValidator ID="RegularExpressionValidator14" runat="server" ControlToValidate="tbLeaveearly" ValidationExpression="^\d+$" Display="Dynamic" ErrorMessage="请输入整数" ValidationGroup="rule" />
    旷工折合（天） <asp:TextBox ID="tbAbsenteeism_day" runat="server" Width="40" />
    <asp:Button ID="btAddattregulation" runat="server" Text="添加班次" OnClick="btAddattregulation_Click" ValidationGroup="rule" /></div>
<h4>按日期重新计算网络考勤</h4>
<div><asp:TextBox ID="date1" runat="server" Width="90" /><asp:RequiredFieldValidator ID="RequiredFieldValidator4" runat="server" ControlToValidate="date1" Display="Dynamic" ErrorMessage="请输入日期" ValidationGroup="time" /><asp:RegularExpressionValidator ID="RegularExpressionValidator5" runat="server" ControlToValidate="date1" ValidationExpression="^\d{4}-\d{2}-\d{2}$" Display="Dynamic" ErrorMessage="日期格式：2024-01-31" ValidationGroup="time" />
    至 <asp:TextBox ID="date2" runat="server" Width="90" /><asp:RequiredFieldValidator ID="RequiredFieldValidator5" runat="server" ControlToValidate="date2" Display="Dynamic" ErrorMessage="请输入日期" ValidationGroup="time" /><asp:RegularExpressionValidator ID="RegularExpressionValidator6" runat="server" ControlToValidate="date2" ValidationExpression="^\d{4}-\d{2}-\d{2}$" Display="Dynamic" ErrorMessage="日期格式：2024-01-31" ValidationGroup="time" />
    <asp:Button ID="btTime" runat="server" Text="重新计算" OnClick="btTime_Click" ValidationGroup="time" /></div>
</asp:Panel>
</form>
</body>
</html>
