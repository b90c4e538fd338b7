<%@ Page Language="C#" AutoEventWireup="true" CodeBehind="LLendDateChange.aspx.cs" Inherits="Web.sb.admin.LLendDateChange" %>
<!DOCTYPE html>
<html>
<head id="Head1" runat="server"><meta charset="utf-8" /><title>延期审批</title><link rel="stylesheet" href="/css/site.css" /></head>
<body>
<form id="form1" runat="server">
<h4>延期审批</h4>
<div>
    <asp:RadioButtonList ID="RadioButtonList1" runat="server" RepeatDirection="Horizontal" RepeatLayout="Flow">
        <asp:ListItem Value="所有">所有</asp:ListItem>
        <asp:ListItem Value="未审核" Selected="True">未审核</asp:ListItem>
        <asp:ListItem Value="同意">同意</asp:ListItem>
        <asp:ListItem Value="未批准">未批准</asp:ListItem>
    </asp:RadioButtonList>
    每页 <asp:DropDownList ID="DropDownList2" runat="server" AutoPostBack="true" OnSelectedIndexChanged="DropDownList2_SelectedIndexChanged">
        <asp:ListItem Value="10">10</asp:ListItem>
        <asp:ListItem Value="20" Selected="True">20</asp:ListItem>
        <asp:ListItem Value="50">50</asp:ListItem>
        <asp:ListItem Value="100">100</asp:ListItem>
    </asp:DropDownList>
    申请时间 <asp:TextBox ID="date1" runat="server" Width="90" />
    <asp:RequiredFieldValidator ID="RequiredFieldValidator1" runat="server" ControlToValidate="date1" ValidationGroup="q" Display="Dynamic" ErrorMessage="请输入日期" />
    <asp:RegularExpressionValidator ID="RegularExpressionValidator1" runat="server" ControlToValidate="date1" ValidationGroup="q" Display="Dynamic" ValidationExpression="^\d{4}-\d{1,2}-\d{1,2}$" ErrorMessage="格式：yyyy-MM-dd" />
    至 <asp:TextBox ID="date2" runat="server" Width="90" />
    <asp:RequiredFieldValidator ID="RequiredFieldValidator2" runat="server" ControlToValidate="date2" ValidationGroup="q" Display="Dynamic" ErrorMessage="请输入日期" />
    <asp:RegularExpressionValidator ID="RegularExpressionValidator2" runat="server" ControlToValidate="date2" ValidationGroup="q" Display="Dynamic" ValidationExpression="^\d{4}-\d{1,2}-\d{1,2}$" ErrorMessage="格式：yyyy-MM-dd" />
    <asp:Button ID="tijiao" runat="server" Text="查询" OnClick="LbtViewlenddatechangeClick" ValidationGroup="q" />
</div>
<asp:GridView ID="GridView2" runat="server" AutoGenerateColumns="false" OnRowDataBound="GridView2RowDataBound" OnRowCreated="GridView2RowCreated">
    <Columns>
        <asp:TemplateField>
            <HeaderTemplate><asp:CheckBox ID="CheckBox2" runat="server" AutoPostBack="true" OnCheckedChanged="CheckBox2CheckedChanged" Text="全选" /></HeaderTemplate>
            <ItemTemplate><asp:CheckBox ID="CheckBox1" runat="server" /></ItemTemplate>
        </asp:TemplateField>
        <asp:BoundField DataField="id" HeaderText="id" />
        <asp:BoundField DataField="lendid" HeaderText="借用编号" />
        <asp:BoundField DataField="devicenumber" HeaderText="设备编号" />
        <asp:BoundField DataField="devicename" HeaderText="设备名称" />
        <asp:BoundField DataField="type" HeaderText="型号" />
        <asp:TemplateField HeaderText="配置"><ItemTemplate><asp:Label ID="configuration_notv0" runat="server" Visible="false" Text='<%# Eval("configuration") %>' /><asp:Label ID="configuration_v0" runat="server" /></ItemTemplate></asp:TemplateField>
        <asp:BoundField DataField="unit" HeaderText="单位" />
        <asp:BoundField DataField="lendnumber" HeaderText="借用数量" />
        <asp:BoundField DataField="returnnumber" HeaderText="已还数量" />
        <asp:BoundField DataField="lender" HeaderText="借用人" />
        <asp:TemplateField HeaderText="借用说明"><ItemTemplate><asp:Label ID="lendnote_notv0" runat="server" Visible="false" Text='<%# Eval("lendnote") %>' /><asp:Label ID="lendnote_v0" runat="server" /></ItemTemplate></asp:TemplateField>
        <asp:BoundField DataField="lenddate" HeaderText="借用时间" />
        <asp:BoundField DataField="plansreturndate" HeaderText="原归还日期" />
        <asp:BoundField DataField="claimdate" HeaderText="申请时间" />
        <asp:BoundField DataField="plansreturndate_new" HeaderText="申请归还日期" />
        <asp:BoundField DataField="ratify" HeaderText="审批" />
        <asp:BoundField DataField="manager" HeaderText="审批人" />
        <asp:BoundField DataField="ratifydate" HeaderText="审批时间" />
    </Columns>
</asp:GridView>
<table><tr><td id="allowpage" runat="server"></td></tr></table>
<div id="divratify" runat="server">
    处理选中申请：<asp:DropDownList ID="ddlRatify" runat="server">
        <asp:ListItem Value="同意">同意</asp:ListItem>
        <asp:ListItem Value="未批准">未批准</asp:ListItem>
        <asp:ListItem Value="删除">删除</asp:ListItem>
    </asp:DropDownList>
    归还日期改为 <asp:TextBox ID="date3" runat="server" Width="90" placeholder="空则按申请日期" />
    <asp:RegularExpressionValidator ID="RegularExpressionValidator3" runat="server" ControlToValidate="date3" ValidationGroup="r" Display="Dynamic" ValidationExpression="^\d{4}-\d{1,2}-\d{1,2}$" ErrorMessage="格式：yyyy-MM-dd" />
    <asp:Button ID="brRatify" runat="server" Text="提交" OnClick="BrRatifyClick" ValidationGroup="r" />
</div>
<asp:Panel ID="plOutput" runat="server" Visible="false">
    <asp:Button ID="btPrintView" runat="server" Text="打印预览" OnClick="BtPrintViewClick" CausesValidation="false" />
    <asp:Button ID="btExcel" runat="server" Text="导出Excel" OnClick="BtExcelClick" CausesValidation="false" />
</asp:Panel>
</form>
</body>
</html>
