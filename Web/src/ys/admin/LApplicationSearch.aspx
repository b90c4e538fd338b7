<%@ Page Language="C#" AutoEventWireup="true" CodeBehind="LApplicationSearch.aspx.cs" Inherits="Web.ys.admin.LApplicationSearch" %>
<!DOCTYPE html>
<html>
<head id="Head1" runat="server"><meta charset="utf-8" /><title>文印申请查询</title><link rel="stylesheet" href="/css/site.css" /></head>
<body>
<form id="form1" runat="server">
<asp:Panel ID="Panelview" runat="server">
<h4>文印申请查询</h4>
<div>
    状态 <asp:RadioButtonList ID="rbl1" runat="server" RepeatDirection="Horizontal" RepeatLayout="Flow">
        <asp:ListItem>已申请</asp:ListItem>
        <asp:ListItem>审核通过</asp:ListItem>
        <asp:ListItem>审核退回</asp:ListItem>
        <asp:ListItem>印刷完成</asp:ListItem>
        <asp:ListItem>退回</asp:ListItem>
        <asp:ListItem Selected="True">完成</asp:ListItem>
    </asp:RadioButtonList>
</div>
<div>
    机构 <asp:DropDownList ID="ddlDepartment" runat="server" />
    类别 <asp:DropDownList ID="ddlCategories" runat="server" />
    申请人 <asp:TextBox ID="tbStaff" runat="server" Width="90" />
    <asp:RegularExpressionValidator ID="RegularExpressionValidator4" runat="server" ControlToValidate="tbStaff" ValidationExpression="^[^'&lt;&gt;]{0,50}$" Display="Dynamic" ErrorMessage="含非法字符" />
    日期 <asp:TextBox ID="date1" runat="server" Width="90" />
    <asp:RequiredFieldValidator ID="RequiredFieldValidator4" runat="server" ControlToValidate="date1" Display="Dynamic" ErrorMessage="*" />
    <asp:RegularExpressionValidator ID="RegularExpressionValidator5" runat="server" ControlToValidate="date1" ValidationExpression="^\d{4}-\d{1,2}-\d{1,2}$" Display="Dynamic" ErrorMessage="日期格式 yyyy-MM-dd" />
    至 <asp:TextBox ID="date2" runat="server" Width="90" />
    <asp:RequiredFieldValidator ID="RequiredFieldValidator5" runat="server" ControlToValidate="date2" Display="Dynamic" ErrorMessage="*" />
    <asp:RegularExpressionValidator ID="RegularExpressionValidator6" runat="server" ControlToValidate="date2" ValidationExpression="^\d{4}-\d{1,2}-\d{1,2}$" Display="Dynamic" ErrorMessage="日期格式 yyyy-MM-dd" />
    <asp:Button ID="btQuery1" runat="server" Text="查询" OnClick="BtnQueryClick" />
    <asp:Label ID="lbRowscountview" runat="server" />
</div>
<asp:GridView ID="GridView1" runat="server" AutoGenerateColumns="false" OnRowDataBound="GridView1RowDataBound" OnRowCreated="GridView1RowCreated" OnSelectedIndexChanging="GridView1SelectedIndexChanging">
    <Columns>
        <asp:TemplateField>
            <HeaderTemplate><asp:CheckBox ID="CheckBox2" runat="server" AutoPostBack="true" OnCheckedChanged="CheckBox2CheckedChanged" /></HeaderTemplate>
            <ItemTemplate><asp:CheckBox ID="CheckBox1" runat="server" /></ItemTemplate>
        </asp:TemplateField>
        <asp:BoundField DataField="id" HeaderText="编号" />
        <asp:BoundField DataField="applicationtime" HeaderText="申请时间" />
        <asp:BoundField DataField="name" HeaderText="文件名称" />
        <asp:BoundField DataField="categories" HeaderText="类别" />
        <asp:BoundField DataField="staffname" HeaderText="申请人" />
        <asp:BoundField DataField="department" HeaderText="机构" />
        <asp:BoundField DataField="pagetype" HeaderText="纸张" />
        <asp:BoundField DataField="pagedouble" HeaderText="单双面" />
        <asp:BoundField DataField="pagenumber" HeaderText="总页数" />
        <asp:BoundField DataField="state" HeaderText="状态" />
        <asp:CommandField ShowSelectButton="true" SelectText="详情" />
    </Columns>
</asp:GridView>
<asp:Panel ID="Panel1" runat="server" Visible="false">
    <asp:Button ID="btDelAll" runat="server" Text="删除所选" OnClick="BtDelAllClick" CausesValidation="false" OnClientClick="return confirm('删除所选申请及其文件？');" />
</asp:Panel>
<table><tr><td id="allowpage" runat="server"></td></tr></table>
<asp:Panel ID="plOutput" runat="server" Visible="false">
    <asp:Button ID="btPrintView" runat="server" Text="打印预览" OnClick="BtPrintViewClick" />
    <asp:Button ID="btExcel" runat="server" Text="导出Excel" OnClick="BtExcelClick" />
</asp:Panel>
</asp:Panel>
<asp:Panel ID="PanelEdit" runat="server" Visible="false">
<h4>申请详情</h4>
    <table class="form">
        <tr><td>编号</td><td><asp:Label ID="lbId" runat="server" /></td><td>状态</td><td><asp:Label ID="lbState" runat="server" /></td></tr>
        <tr><td>文件名称</td><td colspan="3"><asp:Label ID="lbName" runat="server" /></td></tr>
        <tr><td>文件</td><td colspan="3"><asp:BulletedList ID="BulletedList1" runat="server" DisplayMode="LinkButton" OnClick="BulletedList1Click" /></td></tr>
        <tr><td>纸张</td><td><asp:Label ID="lbPagetype" runat="server" /> <asp:Label ID="lbPagedouble" runat="server" /></td>
            <td>每份页数 × 份数</td><td><asp:Label ID="lbEachnumber" runat="server" /> × <asp:Label ID="lbCopyiesnumber" runat="server" /> = <asp:Label ID="lbPagenumber" runat="server" /></td></tr>
    </table>
    <asp:DataList ID="DataList1" runat="server">
        <ItemTemplate><div><%# Eval("operationtime") %> <%# Eval("staffname") %> <%# Eval("operation") %> <%# HttpUtility.HtmlEncode(Convert.ToString(Eval("remarks"))) %></div></ItemTemplate>
    </asp:DataList>
    <asp:Button ID="btBack" runat="server" Text="返回" OnClick="BtBackClick" CausesValidation="false" />
</asp:Panel>
</form>
</body>
</html>
