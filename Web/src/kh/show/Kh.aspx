<%@ Page Language="C#" AutoEventWireup="true" CodeBehind="Kh.aspx.cs" Inherits="Web.kh.show.Kh" %>
<%@ Register Assembly="System.Web.DataVisualization" Namespace="System.Web.UI.DataVisualization.Charting" TagPrefix="asp" %>
<!DOCTYPE html>
<html>
<head id="Head1" runat="server"><meta charset="utf-8" /><title>我的考核结果</title></head>
<body>
<form id="fom" runat="server">
<h4>我的考核结果</h4>
结果类别 <asp:RadioButtonList ID="RadioButtonList1" runat="server" RepeatDirection="Horizontal" RepeatLayout="Flow"><asp:ListItem Value="0" Selected="True">最终结果</asp:ListItem><asp:ListItem Value="1">考核得分</asp:ListItem><asp:ListItem Value="2">评价汇总</asp:ListItem><asp:ListItem Value="-1">评价明细</asp:ListItem></asp:RadioButtonList>
考核周期 <asp:DropDownList ID="ddlYear1" runat="server" />
至 <asp:DropDownList ID="ddlYear2" runat="server" />
<asp:Button ID="tijiao" runat="server" Text="查询" OnClick="TijiaoClick" />
<asp:Label ID="lbRowscountview" runat="server" />
<div><asp:GridView ID="GridView1" runat="server" AutoGenerateColumns="true" OnRowDataBound="GridView1RowDataBound" OnRowCreated="GridView1RowCreated" /></div>
<asp:Panel ID="plOutput" runat="server" Visible="false">
    <asp:Button ID="btPrintView" runat="server" Text="打印预览" OnClick="BtPrintViewClick" CausesValidation="false" />
    <asp:Button ID="btToExcel" runat="server" Text="导出Excel" OnClick="BtToExcelClick" CausesValidation="false" />
</asp:Panel>
<div id="tongji" runat="server" visible="false"><table><tr><td id="rank" runat="server"></td><td><asp:Chart ID="Chart1" runat="server" /></td></tr></table></div>
</form>
</body>
</html>
