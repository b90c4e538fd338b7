<%@ Page Language="C#" AutoEventWireup="true" CodeBehind="SearchLend2.aspx.cs" Inherits="Web.sb.show.SearchLend2" %>
<!DOCTYPE html>
<html>
<head id="Head1" runat="server"><meta charset="utf-8" /><title>我的借用记录</title><link rel="stylesheet" href="/css/site.css" /></head>
<body>
<form id="fom" runat="server">
<h4>我的借用记录</h4>
<div><asp:HyperLink ID="HyperLink1" runat="server" NavigateUrl="LendSearch.aspx" Text="当前借用（延期/报损）" /></div>
<div>借用时间 <asp:TextBox ID="tbLendtime_Star" runat="server" Width="90" /> 至 <asp:TextBox ID="tbLendtime_End" runat="server" Width="90" /> <asp:Button ID="tbSub" runat="server" Text="查询" OnClick="TbSubClick" /></div>
<asp:GridView ID="GridView1" runat="server" AutoGenerateColumns="false" OnRowCreated="GridView1RowCreated" OnRowDataBound="GridView1RowDataBound">
    <Columns>
        <asp:BoundField DataField="id" HeaderText="id" />
        <asp:BoundField DataField="iouid" HeaderText="借用凭证" />
        <asp:BoundField DataField="devicenumber" HeaderText="设备编号" />
        <asp:BoundField DataField="devicename" HeaderText="设备名称" />
        <asp:BoundField DataField="type" HeaderText="型号" />
        <asp:TemplateField HeaderText="详细配置"><ItemTemplate><asp:Label ID="configuration_notv" runat="server" Visible="false" Text='<%# Eval("configuration") %>' /><asp:Label ID="configuration_v" runat="server" /></ItemTemplate></asp:TemplateField>
        <asp:BoundField DataField="lendnumber" HeaderText="借用数量" />
        <asp:BoundField DataField="returnnumber" HeaderText="已还数量" />
        <asp:BoundField DataField="unit" HeaderText="单位" />
        <asp:TemplateField HeaderText="借用说明"><ItemTemplate><asp:Label ID="lendnote_notv" runat="server" Visible="false" Text='<%# Eval("lendnote") %>' /><asp:Label ID="lendnote_v" runat="server" /></ItemTemplate></asp:TemplateField>
        <asp:BoundField DataField="lenddate" HeaderText="借用时间" />
        <asp:BoundField DataField="plansreturndate" HeaderText="应还日期" />
        <asp:BoundField DataField="devicestate" HeaderText="状态" />
        <asp:BoundField DataField="manager" HeaderText="办理人" />
    </Columns>
</asp:GridView>
</form>
</body>
</html>
