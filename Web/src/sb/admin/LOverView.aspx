<%@ Page Language="C#" AutoEventWireup="true" CodeBehind="LOverView.aspx.cs" Inherits="Web.sb.admin.LOverView" %>
<!DOCTYPE html>
<html>
<head id="Head1" runat="server"><meta charset="utf-8" /><title>概览</title><link rel="stylesheet" href="/css/site.css" /></head>
<body>
<form id="form1" runat="server">
<h4>借用申请（预借）</h4>
<asp:Label ID="lbPreLend" runat="server" />
<asp:Panel ID="pnPreLend" runat="server">
<asp:GridView ID="gvPreLend" runat="server" AutoGenerateColumns="false" OnRowDataBound="GvPreLendRowDataBound" OnRowCreated="GvPreLendRowCreated">
    <Columns>
        <asp:BoundField DataField="devicenumber" HeaderText="设备编号" />
        <asp:BoundField DataField="devicename" HeaderText="设备名称" />
        <asp:BoundField DataField="categories" HeaderText="类别" />
        <asp:BoundField DataField="type" HeaderText="型号" />
        <asp:TemplateField HeaderText="详细配置"><ItemTemplate><asp:Label ID="configuration_notv" runat="server" Visible="false" Text='<%# Eval("configuration") %>' /><asp:Label ID="configuration_v" runat="server" /></ItemTemplate></asp:TemplateField>
        <asp:BoundField DataField="lendnumber" HeaderText="数量" />
        <asp:BoundField DataField="lenderid" HeaderText="人员编号" />
        <asp:BoundField DataField="lender" HeaderText="借用人" />
        <asp:TemplateField HeaderText="借用说明"><ItemTemplate><asp:Label ID="lendnote_notv" runat="server" Visible="false" Text='<%# Eval("lendnote") %>' /><asp:Label ID="lendnote_v" runat="server" /></ItemTemplate></asp:TemplateField>
        <asp:BoundField DataField="lenddate" HeaderText="申请时间" />
    </Columns>
</asp:GridView>
</asp:Panel>
<h4>领用申请（预领）</h4>
<asp:Label ID="lbPreGet" runat="server" />
<asp:Panel ID="pnPreGet" runat="server">
<asp:GridView ID="gvpreGet" runat="server" AutoGenerateColumns="false" OnRowDataBound="GvPreGetRowDataBound" OnRowCreated="GvPreLendRowCreated">
    <Columns>
        <asp:BoundField DataField="devicenumber" HeaderText="设备编号" />
        <asp:BoundField DataField="devicename" HeaderText="设备名称" />
        <asp:BoundField DataField="categories" HeaderText="类别" />
        <asp:BoundField DataField="type" HeaderText="型号" />
        <asp:TemplateField HeaderText="详细配置"><ItemTemplate><asp:Label ID="configuration_notv" runat="server" Visible="false" Text='<%# Eval("configuration") %>' /><asp:Label ID="configuration_v" runat="server" /></ItemTemplate></asp:TemplateField>
        <asp:BoundField DataField="getnumber" HeaderText="数量" />
        <asp:BoundField DataField="geterid" HeaderText="人员编号" />
        <asp:BoundField DataField="geter" HeaderText="领用人" />
        <asp:TemplateField HeaderText="领用说明"><ItemTemplate><asp:Label ID="lendnote_notv" runat="server" Visible="false" Text='<%# Eval("getnote") %>' /><asp:Label ID="lendnote_v" runat="server" /></ItemTemplate></asp:TemplateField>
        <asp:BoundField DataField="getdate" HeaderText="申请时间" />
    </Columns>
</asp:GridView>
</asp:Panel>
<h4>正在归还（待还）</h4>
<asp:Label ID="lbPreReturn" runat="server" />
<asp:Panel ID="pnPreReturn" runat="server">
<asp:GridView ID="gvPreReturn" runat="server" AutoGenerateColumns="false" OnRowDataBound="GvPreReturnRowDataBound" OnRowCreated="GvPreLendRowCreated">
    <Columns>
        <asp:BoundField DataField="devicenumber" HeaderText="设备编号" />
        <asp:BoundField DataField="devicename" HeaderText="设备名称" />
        <asp:BoundField DataField="type" HeaderText="型号" />
        <asp:TemplateField HeaderText="详细配置"><ItemTemplate><asp:Label ID="configuration_notv" runat="server" Visible="false" Text='<%# Eval("configuration") %>' /><asp:Label ID="configuration_v" runat="server" /></ItemTemplate></asp:TemplateField>
        <asp:BoundField DataField="returnnumber" HeaderText="数量" />
        <asp:BoundField DataField="lenderid" HeaderText="人员编号" />
        <asp:BoundField DataField="lender" HeaderText="借用人" />
        <asp:TemplateField HeaderText="归还说明"><ItemTemplate><asp:Label ID="lendnote_notv" runat="server" Visible="false" Text='<%# Eval("returnnote") %>' /><asp:Label ID="lendnote_v" runat="server" /></ItemTemplate></asp:TemplateField>
        <asp:BoundField DataField="returndate" HeaderText="时间" />
    </Columns>
</asp:GridView>
</asp:Panel>
<h4>过期未还</h4>
<asp:Label ID="lbLendexpire" runat="server" />
<asp:Panel ID="pnLendexpire" runat="server">
<asp:GridView ID="gvLendexpire" runat="server" AutoGenerateColumns="false" OnRowDataBound="GvPreLendRowDataBound" OnRowCreated="GvPreLendRowCreated">
    <Columns>
        <asp:BoundField DataField="iouid" HeaderText="借条编号" />
        <asp:BoundField DataField="devicenumber" HeaderText="设备编号" />
        <asp:BoundField DataField="devicename" HeaderText="设备名称" />
        <asp:BoundField DataField="type" HeaderText="型号" />
        <asp:TemplateField HeaderText="详细配置"><ItemTemplate><asp:Label ID="configuration_notv" runat="server" Visible="false" Text='<%# Eval("configuration") %>' /><asp:Label ID="configuration_v" runat="server" /></ItemTemplate></asp:TemplateField>
        <asp:BoundField DataField="lendnumber" HeaderText="借用数量" />
        <asp:BoundField DataField="returnnumber" HeaderText="已还数量" />
        <asp:BoundField DataField="lenderid" HeaderText="人员编号" />
        <asp:BoundField DataField="lender" HeaderText="借用人" />
        <asp:TemplateField HeaderText="借用说明"><ItemTemplate><asp:Label ID="lendnote_notv" runat="server" Visible="false" Text='<%# Eval("lendnote") %>' /><asp:Label ID="lendnote_v" runat="server" /></ItemTemplate></asp:TemplateField>
        <asp:BoundField DataField="lenddate" HeaderText="借出时间" />
        <asp:BoundField DataField="plansreturndate" HeaderText="应还日期" />
    </Columns>
</asp:GridView>
</asp:Panel>
</form>
</body>
</html>
