<%@ Page Language="C#" AutoEventWireup="true" CodeBehind="Default.aspx.cs" Inherits="Web.cms.trial.trialview.Default" %>
<!DOCTYPE html>
<html>
<head runat="server"><meta charset="utf-8" /><meta name="viewport" content="width=device-width, initial-scale=1" /><title>软件试用查询</title><link rel="stylesheet" href="/css/site.css" /></head>
<body>
<form id="form1" runat="server">
<p style="text-align:right"><a href="../Default.aspx">试用申请</a></p>
<h3><asp:Label ID="biaoti" runat="server" /></h3>
<p>手机号码或邮箱 <asp:TextBox ID="tbMobile" runat="server" MaxLength="100" />
授权码 <asp:TextBox ID="tbYanzheng" runat="server" MaxLength="10" />
<asp:Button ID="BtForget" runat="server" Text="查询" OnClick="BtForgetClick" /></p>
<asp:DataList ID="DataList1" runat="server" Width="100%">
    <ItemTemplate><table class="form">
        <tr><td>申请时间</td><td><%# Eval("applydate", "{0:yyyy-MM-dd HH:mm}") %></td></tr>
        <tr><td>使用单位</td><td><%# HttpUtility.HtmlEncode(Convert.ToString(Eval("company"))) %></td></tr>
        <tr><td>联系人</td><td><%# HttpUtility.HtmlEncode(Convert.ToString(Eval("contacts"))) %></td></tr>
        <tr><td>试用软件</td><td><%# HttpUtility.HtmlEncode(Convert.ToString(Eval("softname"))) %></td></tr>
        <tr><td>状态</td><td><%# HttpUtility.HtmlEncode(Convert.ToString(Eval("state"))) %></td></tr>
        <tr><td>试用天数</td><td><%# Eval("days") %></td></tr>
        <tr><td>试用期</td><td><%# Eval("startdate", "{0:yyyy-MM-dd}") %> 至 <%# Eval("enddate", "{0:yyyy-MM-dd}") %></td></tr>
        <tr><td>试用地址</td><td><%# Eval("trialadd") %></td></tr>
        <tr><td>管理账号</td><td><%# Convert.ToString(Eval("state")) == "已开通" ? "admin，密码 " + Eval("trialpsd") : "" %></td></tr>
    </table></ItemTemplate>
</asp:DataList>
</form>
</body>
</html>
