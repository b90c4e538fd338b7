<%@ Page Language="C#" AutoEventWireup="true" CodeBehind="WageIc.aspx.cs" Inherits="Web.gz.show.WageIc" %>
<!DOCTYPE html>
<html>
<head id="Head1" runat="server"><meta charset="utf-8" /><title>工资查询</title></head>
<body>
<form id="fom" runat="server">
<asp:ScriptManager ID="ScriptManager1" runat="server" />
<div><asp:Label ID="lbhead" runat="server" /> <asp:Label ID="lbStaffinfo" runat="server" />
    <asp:ImageButton ID="imgbtExit" runat="server" ImageUrl="/images/blank.gif" AlternateText="退出" OnClick="ImgbtExitClick" />退出</div>
<asp:UpdatePanel ID="UpdatePanel1" runat="server"><ContentTemplate>
    <asp:TextBox ID="TextBox1" runat="server" AutoPostBack="true" OnTextChanged="TextBox1TextChanged" />
    <asp:Timer ID="t" runat="server" Interval="10000" OnTick="TTick" />
</ContentTemplate></asp:UpdatePanel>
<h4 style="text-align:center"><asp:Label ID="lbbiaoti" runat="server" /></h4>
<div>工资类别：<asp:RadioButtonList ID="rblProjectA" runat="server" RepeatDirection="Horizontal" AutoPostBack="true" OnSelectedIndexChanged="RblProjectASelectedIndexChanged" /></div>
<asp:Label ID="lbMessage" runat="server" />
<span id="spandanwei" runat="server" visible="false"><asp:Label ID="lbbianhao" runat="server" /></span>
<asp:GridView ID="GridView1" runat="server" AutoGenerateColumns="true" OnRowCreated="GridView1RowCreated" />
<div><asp:ImageButton ID="imgBtNext" runat="server" ImageUrl="/images/blank.gif" AlternateText="下一条" OnClick="ImgBtNextClick" />下一条</div>
</form>
</body>
</html>
