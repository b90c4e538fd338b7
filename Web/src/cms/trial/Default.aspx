<%@ Page Language="C#" AutoEventWireup="true" CodeBehind="Default.aspx.cs" Inherits="Web.cms.trial.Default" %>
<!DOCTYPE html>
<html>
<head runat="server"><meta charset="utf-8" /><meta name="viewport" content="width=device-width, initial-scale=1" /><title>软件试用申请</title><link rel="stylesheet" href="/css/site.css" /></head>
<body>
<form id="form1" runat="server">
<p style="text-align:right"><a href="trialview/Default.aspx">申请查询</a></p>
<h3><asp:Label ID="biaoti" runat="server" /></h3>
<p>申请方式 <asp:RadioButtonList ID="RadioButtonList1" runat="server" RepeatDirection="Horizontal" RepeatLayout="Flow" AutoPostBack="true" OnSelectedIndexChanged="RadioButtonList1_SelectedIndexChanged" /></p>
<asp:Panel ID="Panel1" runat="server" Visible="false">
    <p>手机号码 <asp:TextBox ID="tbMobile" runat="server" MaxLength="20" />
    <asp:Button ID="BtForget" runat="server" Text="获取授权码" OnClick="BtForgetClick" /></p>
</asp:Panel>
<asp:Panel ID="Panel4" runat="server" Visible="false">
    <p>电子邮箱 <asp:TextBox ID="tbEmail" runat="server" MaxLength="100" />
    <asp:Button ID="BtForgetEmail" runat="server" Text="获取授权码" OnClick="BtForgetEmailClick" /></p>
</asp:Panel>
<asp:Panel ID="Panel2" runat="server" Visible="false">
    <asp:Label ID="LbId" runat="server" style="display:none" />
    <p>授权码已发送，请输入 <asp:TextBox ID="tbYanzheng" runat="server" MaxLength="10" />
    <asp:Button ID="BtYanzheng" runat="server" Text="验证" OnClick="BtYanzhengClick" /></p>
</asp:Panel>
<asp:Panel ID="Panel3" runat="server" Visible="false">
    <table class="form">
        <tr><td>试用软件</td><td><asp:CheckBoxList ID="CblSoftList" runat="server" RepeatDirection="Horizontal" RepeatColumns="4">
            <asp:ListItem>采购管理系统</asp:ListItem>
            <asp:ListItem>设备管理系统</asp:ListItem>
            <asp:ListItem>维修管理系统</asp:ListItem>
            <asp:ListItem>文印管理系统</asp:ListItem>
            <asp:ListItem>资金指标管理系统</asp:ListItem>
            <asp:ListItem>问卷调查系统</asp:ListItem>
            <asp:ListItem>考勤管理系统</asp:ListItem>
            <asp:ListItem>工资管理系统</asp:ListItem>
            <asp:ListItem>人事管理系统</asp:ListItem>
            <asp:ListItem>考核管理系统</asp:ListItem>
            <asp:ListItem>CMS管理系统</asp:ListItem>
        </asp:CheckBoxList></td></tr>
        <tr><td>使用单位</td><td><asp:TextBox ID="TbCom" runat="server" MaxLength="100" Width="300" /></td></tr>
        <tr><td>联系人</td><td><asp:TextBox ID="TbContacts" runat="server" MaxLength="50" /></td></tr>
        <tr><td>试用天数</td><td><asp:TextBox ID="TbDays" runat="server" MaxLength="3" Width="60" /></td></tr>
        <tr><td>备注</td><td><asp:TextBox ID="TbRemarks" runat="server" TextMode="MultiLine" Rows="3" Width="300" /></td></tr>
    </table>
    <p><asp:LinkButton ID="LbtSubmit" runat="server" Text="提交申请" OnClick="LbtSubmitClick" /></p>
</asp:Panel>
</form>
</body>
</html>
