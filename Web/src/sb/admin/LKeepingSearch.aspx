<%@ Page Language="C#" AutoEventWireup="true" CodeBehind="LKeepingSearch.aspx.cs" Inherits="Web.sb.admin.LKeepingSearch" %>
<!DOCTYPE html>
<html>
<head id="Head1" runat="server"><meta charset="utf-8" /><title>保管查询</title><link rel="stylesheet" href="/css/site.css" /></head>
<body>
<form id="form1" runat="server">
<h4><asp:LinkButton ID="lbStaff" runat="server" Text="按责任人查询" OnClick="LbStaffClick" CausesValidation="false" /> | <asp:LinkButton ID="lbLocal" runat="server" Text="按地点/设备查询" OnClick="LbLocalClick" CausesValidation="false" /></h4>
<div>
    责任人编号 <asp:TextBox ID="tbStaffnumber" runat="server" />
    <asp:Button ID="btstaff" runat="server" Text="查询使用地点" OnClick="BtStaffClick" />
    <asp:RadioButtonList ID="rblLocal" runat="server" RepeatDirection="Horizontal" RepeatLayout="Flow" AutoPostBack="true" OnSelectedIndexChanged="RblLocalSelectedIndexChanged" />
    <asp:Label ID="lbMessage" runat="server" />
</div>
<div id="divSearch" runat="server" visible="false">在结果中搜索 <asp:TextBox ID="tbSearch" runat="server" /> <asp:Button ID="btSearch" runat="server" Text="搜索" OnClick="BtSearchClick" /></div>
<asp:GridView ID="GridView1" runat="server" AutoGenerateColumns="false" OnRowDataBound="GridView1RowDataBound" OnRowCreated="GridView1RowCreated">
    <Columns>
        <asp:BoundField DataField="id" HeaderText="id" />
        <asp:TemplateField>
            <HeaderTemplate><asp:CheckBox ID="CheckBox2" runat="server" AutoPostBack="true" OnCheckedChanged="CheckBox2CheckedChanged" Text="全选" /></HeaderTemplate>
            <ItemTemplate><asp:CheckBox ID="CheckBox1" runat="server" /></ItemTemplate>
        </asp:TemplateField>
        <asp:BoundField DataField="凭证号" HeaderText="凭证号" />
        <asp:BoundField DataField="设备编号" HeaderText="设备编号" />
        <asp:BoundField DataField="设备名称" HeaderText="设备名称" />
        <asp:BoundField DataField="类别" HeaderText="类别" />
        <asp:BoundField DataField="型号" HeaderText="型号" />
        <asp:TemplateField HeaderText="配置"><ItemTemplate><asp:Label ID="configuration_notv" runat="server" Visible="false" Text='<%# Eval("配置") %>' /><asp:Label ID="configuration_v" runat="server" /></ItemTemplate></asp:TemplateField>
        <asp:BoundField DataField="保管数量" HeaderText="保管数量" />
        <asp:BoundField DataField="单位" HeaderText="单位" />
        <asp:TemplateField HeaderText="保管说明"><ItemTemplate><asp:Label ID="lendnote_notv" runat="server" Visible="false" Text='<%# Eval("保管说明") %>' /><asp:Label ID="lendnote_v" runat="server" /></ItemTemplate></asp:TemplateField>
        <asp:BoundField DataField="开始时间" HeaderText="开始时间" />
        <asp:BoundField DataField="存放地点" HeaderText="使用地点" />
        <asp:BoundField DataField="责任人编号" HeaderText="责任人编号" />
        <asp:BoundField DataField="责任人" HeaderText="责任人" />
        <asp:BoundField DataField="操作人" HeaderText="操作人" />
    </Columns>
</asp:GridView>
<asp:Button ID="btReturn" runat="server" Text="收回选中设备" OnClick="BtReturnClick" Visible="false" OnClientClick="return confirm('收回选中的保管设备？');" />
<asp:Button ID="btPrintView0" runat="server" Text="打印预览" OnClick="BtPrintView0Click" Visible="false" />
<asp:Button ID="btExcel0" runat="server" Text="导出Excel" OnClick="BtExcel0Click" Visible="false" />
</form>
</body>
</html>
