<%@ Page Language="C#" AutoEventWireup="true" CodeBehind="DeAttLisTCheck.aspx.cs" Inherits="Web.kq.show.DeAttLisTCheck" %>
<!DOCTYPE html>
<html>
<head id="Head1" runat="server"><meta charset="utf-8" /><title>部门考勤审核</title></head>
<body>
<form id="fom" runat="server">
<h4>部门考勤审核</h4>
<asp:Panel ID="pl" runat="server" Visible="false">
<div>
    每页 <asp:TextBox ID="tbNum" runat="server" Text="100" Width="40" /><asp:RequiredFieldValidator ID="RequiredFieldValidator1" runat="server" ControlToValidate="tbNum" Display="Dynamic" ErrorMessage="请输入每页行数" /><asp:RegularExpressionValidator ID="RegularExpressionValidator1" runat="server" ControlToValidate="tbNum" ValidationExpression="^[1-9]\d{0,3}$" Display="Dynamic" ErrorMessage="请输入整数" /> 行
    <asp:DropDownList ID="ddlCheck" runat="server"><asp:ListItem>未审核</asp:ListItem><asp:ListItem>已审核</asp:ListItem><asp:ListItem>所有</asp:ListItem></asp:DropDownList>
    所属机构 <asp:DropDownList ID="ddlDepartment" runat="server" />
    人员编号/姓名 <asp:TextBox ID="tbStaff" runat="server" Width="100" /><asp:RegularExpressionValidator ID="RegularExpressionValidator6" runat="server" ControlToValidate="tbStaff" ValidationExpression="^[^&lt;&gt;]*$" Display="Dynamic" ErrorMessage="含有不允许的字符" />
    日期 <asp:TextBox ID="date1" runat="server" Width="90" /><asp:RequiredFieldValidator ID="RequiredFieldValidator4" runat="server" ControlToValidate="date1" Display="Dynamic" ErrorMessage="请输入日期" /><asp:RegularExpressionValidator ID="RegularExpressionValidator4" runat="server" ControlToValidate="date1" ValidationExpression="^\d{4}-\d{2}-\d{2}$" Display="Dynamic" ErrorMessage="日期格式：2024-01-31" />
    至 <asp:TextBox ID="date2" runat="server" Width="90" /><asp:RequiredFieldValidator ID="RequiredFieldValidator5" runat="server" ControlToValidate="date2" Display="Dynamic" ErrorMessage="请输入日期" /><asp:RegularExpressionValidator ID="RegularExpressionValidator5" runat="server" ControlToValidate="date2" ValidationExpression="^\d{4}-\d{2}-\d{2}$" Display="Dynamic" ErrorMessage="日期格式：2024-01-31" />
    <asp:Button ID="btnQuery" runat="server" Text="查询" OnClick="BtnQueryClick" />
    <asp:Button ID="btQuery1" runat="server" Text="刷新" OnClick="BtnQueryClick" Visible="false" />
    <asp:Label ID="lbRowscountview" runat="server" />
</div>
<table><tr><td>
<asp:GridView ID="GridView1" runat="server" AutoGenerateColumns="false" OnRowDataBound="GridView1RowDataBound" OnRowCreated="GridView1RowCreated"
    OnRowEditing="GridView1_RowEditing" OnRowCancelingEdit="GridView1_RowCancelingEdit" OnRowUpdating="GridView1_RowUpdating">
    <Columns>
        <asp:BoundField DataField="序号" HeaderText="序号" ReadOnly="true" />
        <asp:BoundField DataField="人员编号" HeaderText="人员编号" ReadOnly="true" />
        <asp:BoundField DataField="姓名" HeaderText="姓名" ReadOnly="true" />
        <asp:BoundField DataField="所属机构" HeaderText="所属机构" ReadOnly="true" />
        <asp:BoundField DataField="起始日期" HeaderText="日期" ReadOnly="true" />
        <asp:BoundField DataField="摘要" HeaderText="摘要" ReadOnly="true" />
        <asp:BoundField DataField="应到天数" HeaderText="应到天数" ReadOnly="true" />
        <asp:BoundField DataField="实到天数" HeaderText="实到天数" ReadOnly="true" />
        <asp:BoundField DataField="未到天数" HeaderText="未到天数" ReadOnly="true" />
        <asp:TemplateField HeaderText="迟到次数"><ItemTemplate><asp:Label runat="server" Text='<%# Eval("迟到次数") %>' /></ItemTemplate><EditItemTemplate> <asp:TextBox runat="server" Width="40" Text='<%# Eval("迟到次数") %>' /></EditItemTemplate></asp:TemplateField>
        <asp:TemplateField HeaderText="早退次数"><ItemTemplate><asp:Label runat="server" Text='<%# Eval("早退次数") %>' /></ItemTemplate><EditItemTemplate> <asp:TextBox runat="server" Width="40" Text='<%# Eval("早退次数") %>' /></EditItemTemplate></asp:TemplateField>
        <asp:TemplateField HeaderText="事假天数"><ItemTemplate><asp:Label runat="server" Text='<%# Eval("事假天数") %>' /></ItemTemplate><EditItemTemplate> <asp:TextBox runat="server" Width="40" Text='<%# Eval("事假天数") %>' /></EditItemTemplate></asp:TemplateField>
        <asp:TemplateField HeaderText="病假天数"><ItemTemplate><asp:Label runat="server" Text='<%# Eval("病假天数") %>' /></ItemTemplate><EditItemTemplate> <asp:TextBox runat="server" Width="40" Text='<%# Eval("病假天数") %>' /></EditItemTemplate></asp:TemplateField>
        <asp:TemplateField HeaderText="公出天数"><ItemTemplate><asp:Label runat="server" Text='<%# Eval("公出天数") %>' /></ItemTemplate><EditItemTemplate> <asp:TextBox runat="server" Width="40" Text='<%# Eval("公出天数") %>' /></EditItemTemplate></asp:TemplateField>
        <asp:TemplateField HeaderText="带薪假天数"><ItemTemplate><asp:Label runat="server" Text='<%# Eval("带薪假天数") %>' /></ItemTemplate><EditItemTemplate> <asp:TextBox runat="server" Width="40" Text='<%# Eval("带薪假天数") %>' /></EditItemTemplate></asp:TemplateField>
        <asp:TemplateField HeaderText="其他假天数"><ItemTemplate><asp:Label runat="server" Text='<%# Eval("其他假天数") %>' /></ItemTemplate><EditItemTemplate> <asp:TextBox runat="server" Width="40" Text='<%# Eval("其他假天数") %>' /></EditItemTemplate></asp:TemplateField>
        <asp:TemplateField HeaderText="旷工天数"><ItemTemplate><asp:Label runat="server" Text='<%# Eval("旷工天数") %>' /></ItemTemplate><EditItemTemplate> <asp:TextBox runat="server" Width="40" Text='<%# Eval("旷工天数") %>' /></EditItemTemplate></asp:TemplateField>
        <asp:CommandField ShowEditButton="true" EditText="调整" UpdateText="审核通过" CancelText="取消" CausesValidation="false" HeaderText="审核" />
    </Columns>
</asp:GridView>
</td></tr><tr><td id="allowpage" runat="server"></td></tr></table>
<asp:Button ID="btCheck_All" runat="server" Text="本页全部审核通过" OnClick="BtCheckAllClick" Visible="false" CausesValidation="false" />
</asp:Panel>
</form>
</body>
</html>
