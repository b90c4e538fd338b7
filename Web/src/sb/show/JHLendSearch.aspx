<%@ Page Language="C#" AutoEventWireup="true" CodeBehind="JHLendSearch.aspx.cs" Inherits="Web.sb.show.JHLendSearch" %>
<!DOCTYPE html>
<html>
<head id="Head1" runat="server"><meta charset="utf-8" /><title>借用查询</title><link rel="stylesheet" href="/css/site.css" /></head>
<body>
<form id="fom" runat="server">
<h4>借用查询 | <asp:LinkButton ID="lbtViewlenddatechange" runat="server" Text="我办理的延期" OnClick="LbtViewlenddatechangeClick" CausesValidation="false" /></h4>
<asp:Label ID="lbMessage" runat="server" />
<div>
    查询方式 <asp:DropDownList ID="ddl" runat="server" AutoPostBack="true" OnSelectedIndexChanged="DdlSelectedIndexChanged">
        <asp:ListItem Value="设备类别">设备类别</asp:ListItem>
        <asp:ListItem Value="设备">设备</asp:ListItem>
        <asp:ListItem Value="借用人">借用人</asp:ListItem>
        <asp:ListItem Value="借出凭证">借出凭证</asp:ListItem>
    </asp:DropDownList>
    <asp:DropDownList ID="ddlCategories" runat="server" />
    <asp:TextBox ID="tb" runat="server" Visible="false" />
    <span id="spanDate" runat="server">借出时间 <asp:TextBox ID="tbGettime_Star" runat="server" Width="90" /> 至 <asp:TextBox ID="tbGettime_End" runat="server" Width="90" /></span>
    <asp:Button ID="btCha" runat="server" Text="查询" OnClick="BtChaClick" CausesValidation="false" />
</div>
<asp:GridView ID="GridView1" runat="server" AutoGenerateColumns="false" OnRowCreated="GridView1RowCreated" OnRowDataBound="GridView1RowDataBound"
    OnRowEditing="GridView1_RowEditing" OnRowCancelingEdit="GridView1_RowCancelingEdit" OnRowUpdating="GridView1_RowUpdating">
    <Columns>
        <asp:BoundField DataField="序号" HeaderText="序号" ReadOnly="true" />
        <asp:BoundField DataField="借用凭证" HeaderText="借用凭证" ReadOnly="true" />
        <asp:BoundField DataField="设备编号" HeaderText="设备编号" ReadOnly="true" />
        <asp:BoundField DataField="设备名称" HeaderText="设备名称" ReadOnly="true" />
        <asp:BoundField DataField="类别" HeaderText="类别" ReadOnly="true" />
        <asp:TemplateField HeaderText="配置"><ItemTemplate><asp:Label ID="configuration_notv" runat="server" Visible="false" Text='<%# Eval("配置") %>' /><asp:Label ID="configuration_v" runat="server" /></ItemTemplate></asp:TemplateField>
        <asp:BoundField DataField="借用数量" HeaderText="借用数量" ReadOnly="true" />
        <asp:BoundField DataField="已还数量" HeaderText="已还数量" ReadOnly="true" />
        <asp:BoundField DataField="借用人" HeaderText="借用人" ReadOnly="true" />
        <asp:TemplateField HeaderText="借用说明"><ItemTemplate><asp:Label ID="lendnote_notv" runat="server" Visible="false" Text='<%# Eval("借用说明") %>' /><asp:Label ID="lendnote_v" runat="server" /></ItemTemplate></asp:TemplateField>
        <asp:TemplateField HeaderText="计划归还日期">
            <ItemTemplate><asp:Label ID="plansreturndate_note" runat="server" Text='<%# Eval("计划归还日期") %>' /></ItemTemplate>
            <EditItemTemplate><asp:Label ID="plansreturndate_note" runat="server" Text='<%# Eval("计划归还日期") %>' /><asp:TextBox ID="tb_plansreturndate_e" runat="server" Width="90" /></EditItemTemplate>
        </asp:TemplateField>
        <asp:BoundField DataField="状态" HeaderText="状态" ReadOnly="true" />
        <asp:BoundField DataField="借用时间" HeaderText="借用时间" ReadOnly="true" />
        <asp:TemplateField HeaderText="延期">
            <ItemTemplate><asp:LinkButton ID="LinkButton1" runat="server" CommandName="Edit" Text="延期" CausesValidation="false" /></ItemTemplate>
            <EditItemTemplate>
                <asp:LinkButton ID="LinkButton1" runat="server" CommandName="Update" Text="确定" CausesValidation="false" />
                <asp:LinkButton ID="lbtCancel" runat="server" CommandName="Cancel" Text="取消" CausesValidation="false" />
            </EditItemTemplate>
        </asp:TemplateField>
    </Columns>
</asp:GridView>
<div>
    <asp:Button ID="btPrintView" runat="server" Text="打印预览" OnClick="BtPrintViewClick" CausesValidation="false" />
    <asp:Button ID="btExcel" runat="server" Text="导出Excel" OnClick="BtExcelClick" CausesValidation="false" />
</div>
<asp:Panel ID="Panel2" runat="server" Visible="false">
    <h4>我办理的延期</h4>
    <asp:GridView ID="GridView2" runat="server" AutoGenerateColumns="false" OnRowDataBound="GridView2RowDataBound" OnRowCreated="GridView2RowCreated">
        <Columns>
            <asp:BoundField DataField="lendid" HeaderText="借用编号" />
            <asp:BoundField DataField="devicenumber" HeaderText="设备编号" />
            <asp:BoundField DataField="devicename" HeaderText="设备名称" />
            <asp:TemplateField HeaderText="配置"><ItemTemplate><asp:Label ID="configuration_notv0" runat="server" Visible="false" Text='<%# Eval("configuration") %>' /><asp:Label ID="configuration_v0" runat="server" /></ItemTemplate></asp:TemplateField>
            <asp:BoundField DataField="lendnumber" HeaderText="数量" />
            <asp:BoundField DataField="lenderid" HeaderText="借用人编号" />
            <asp:BoundField DataField="lender" HeaderText="借用人" />
            <asp:TemplateField HeaderText="借用说明"><ItemTemplate><asp:Label ID="lendnote_notv0" runat="server" Visible="false" Text='<%# Eval("lendnote") %>' /><asp:Label ID="lendnote_v0" runat="server" /></ItemTemplate></asp:TemplateField>
            <asp:BoundField DataField="plansreturndate_new" HeaderText="新归还日期" />
            <asp:BoundField DataField="claimer" HeaderText="申请人" />
            <asp:BoundField DataField="ratify" HeaderText="审批" />
            <asp:BoundField DataField="ratifydate" HeaderText="审批时间" />
        </Columns>
    </asp:GridView>
</asp:Panel>
</form>
</body>
</html>
