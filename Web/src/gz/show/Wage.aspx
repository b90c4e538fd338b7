<%@ Page Language="C#" AutoEventWireup="true" CodeBehind="Wage.aspx.cs" Inherits="Web.gz.show.Wage" %>
<!DOCTYPE html>
<html>
<head id="Head1" runat="server"><meta charset="utf-8" /><title>我的工资条</title></head>
<body>
<form id="fom" runat="server">
<div><asp:Button ID="btmore" runat="server" Text="查询更多" OnClick="BtMoreClick" CausesValidation="false" /></div>
<div>工资类别：<asp:RadioButtonList ID="rblProjectA" runat="server" RepeatDirection="Horizontal" AutoPostBack="true" OnSelectedIndexChanged="RblProjectASelectedIndexChanged" /></div>
<asp:Label ID="lbMessage" runat="server" />
<asp:Panel ID="pnCurrent" runat="server">
    <h4 style="text-align:center"><asp:Label ID="lbbiaoti" runat="server" /></h4>
    <span id="spandanwei" runat="server" visible="false"><asp:Label ID="lbbianhao" runat="server" /></span>
    <asp:GridView ID="GridView1" runat="server" AutoGenerateColumns="true" OnRowDataBound="GridView1RowDataBound" OnRowCreated="GridView1RowCreated" />
    <div>
        <asp:Button ID="btUp" runat="server" Text="上一月" OnClick="BtUpClick" Visible="false" />
        <asp:Button ID="btNext" runat="server" Text="下一月" OnClick="BtNextClick" Visible="false" />
        <span style="display:none"><asp:Label ID="lbUp" runat="server" /><asp:Label ID="lbNext" runat="server" /><asp:Label ID="lb0" runat="server" /></span>
        <asp:Button ID="btPrintView" runat="server" Text="打印预览" OnClick="BtPrintViewClick" Visible="false" />
    </div>
</asp:Panel>
</form>
</body>
</html>
