<%@ Page Language="C#" AutoEventWireup="true" CodeBehind="SearchLossCheck.aspx.cs" Inherits="Web.sb.show.SearchLossCheck" %>
<!DOCTYPE html>
<html>
<head id="Head1" runat="server"><meta charset="utf-8" /><title>报损查询</title><link rel="stylesheet" href="/css/site.css" /></head>
<body>
<form id="fom" runat="server">
<h4>报损查询</h4>
<div>
    状态 <asp:DropDownList ID="ddlLossstate" runat="server">
        <asp:ListItem Value="所有">所有</asp:ListItem>
        <asp:ListItem Value="未审核">未审核</asp:ListItem>
        <asp:ListItem Value="审核中">审核中</asp:ListItem>
        <asp:ListItem Value="报损完成">报损完成</asp:ListItem>
    </asp:DropDownList>
    原因 <asp:DropDownList ID="ddlLosscause" runat="server" />
    类型 <asp:DropDownList ID="ddlApplicantkinds" runat="server">
        <asp:ListItem Value="所有">所有</asp:ListItem>
        <asp:ListItem Value="库存报损">库存报损</asp:ListItem>
        <asp:ListItem Value="借用报损">借用报损</asp:ListItem>
    </asp:DropDownList>
    类别 <asp:DropDownList ID="ddlCategories" runat="server" />
</div>
<div>
    查询方式 <asp:DropDownList ID="ddl" runat="server" AutoPostBack="true" OnSelectedIndexChanged="DdlSelectedIndexChanged">
        <asp:ListItem Value="申请人">申请人</asp:ListItem>
        <asp:ListItem Value="设备">设备</asp:ListItem>
        <asp:ListItem Value="办理人">办理人</asp:ListItem>
        <asp:ListItem Value="审核人">审核人</asp:ListItem>
        <asp:ListItem Value="审批人">审批人</asp:ListItem>
    </asp:DropDownList>
    <asp:TextBox ID="tb" runat="server" />
    <span id="spanDate" runat="server"><asp:Label ID="lb" runat="server" Text="申请日期" /> <asp:TextBox ID="tbGettime_Star" runat="server" Width="90" /> 至 <asp:TextBox ID="tbGettime_End" runat="server" Width="90" /></span>
    <asp:Button ID="btCha" runat="server" Text="查询" OnClick="TbSubClick" />
    <asp:Label ID="lbMessage" runat="server" />
</div>
<div id="divSearch" runat="server" visible="false">在结果中搜索 <asp:TextBox ID="tbSearch" runat="server" /> <asp:Button ID="btSearch" runat="server" Text="搜索" OnClick="BtSearchClick" /></div>
<asp:GridView ID="GridView1" runat="server" AutoGenerateColumns="true" OnRowCreated="GridView1RowCreated" />
<asp:Button ID="btPrintView" runat="server" Text="打印预览" OnClick="BtPrintViewClick" />
<asp:Button ID="btExcel" runat="server" Text="导出Excel" OnClick="BtExcelClick" />
</form>
</body>
</html>
