<%@ Page Language="C#" AutoEventWireup="true" CodeBehind="Attendance.aspx.cs" Inherits="Web.m.kq.Attendance" %>
<!DOCTYPE html>
<html>
<head id="Head1" runat="server"><meta charset="utf-8" /><title>我的打卡记录</title><meta name="viewport" content="width=device-width, initial-scale=1" /><link rel="stylesheet" href="/css/site.css" /></head>
<body>
<form id="fom" runat="server">
<asp:Label ID="lbbiaoti" runat="server" />
日期 <asp:TextBox ID="date1" runat="server" Width="90" />
至 <asp:TextBox ID="date2" runat="server" Width="90" />
<asp:Button ID="tijiao" runat="server" Text="查询" OnClick="TijiaoClick" />
<asp:RequiredFieldValidator ID="RequiredFieldValidator1" runat="server" ControlToValidate="date1" Display="Dynamic" ErrorMessage="必填" />
<asp:RequiredFieldValidator ID="RequiredFieldValidator2" runat="server" ControlToValidate="date2" Display="Dynamic" ErrorMessage="必填" />
<asp:RegularExpressionValidator ID="RegularExpressionValidator1" runat="server" ControlToValidate="date1" ValidationExpression="^\d{4}-\d{2}-\d{2}$" Display="Dynamic" ErrorMessage="日期格式：2024-01-31" />
<asp:RegularExpressionValidator ID="RegularExpressionValidator2" runat="server" ControlToValidate="date2" ValidationExpression="^\d{4}-\d{2}-\d{2}$" Display="Dynamic" ErrorMessage="日期格式：2024-01-31" />
<div><asp:GridView ID="GridView2" runat="server" AutoGenerateColumns="true" OnRowCreated="GridView2RowCreated" Visible="false" Width="100%" /></div>
<asp:Label ID="lbMessage" runat="server" />
<asp:ImageButton ID="imgBHome" runat="server" ImageUrl="/images/blank.gif" AlternateText="首页" OnClick="ImgBHomeClick" CausesValidation="false" />首页
<asp:ImageButton ID="imgBExit" runat="server" ImageUrl="/images/blank.gif" AlternateText="退出" OnClick="ImgBExitClick" CausesValidation="false" />退出
</form>
</body>
</html>
