<%@ Page Language="C#" AutoEventWireup="true" CodeBehind="LWage.aspx.cs" Inherits="Web.gz.admin.LWage" %>
<!DOCTYPE html>
<html>
<head id="Head1" runat="server"><meta charset="utf-8" /><title>工资查询</title></head>
<body>
<form id="form1" runat="server">
<h4><asp:Label ID="lbbiaoti" runat="server" Text="工资查询" /></h4>
<div>工资类别：<asp:RadioButtonList ID="rblProjectA" runat="server" RepeatDirection="Horizontal" AutoPostBack="true" OnSelectedIndexChanged="RblProjectASelectedIndexChanged" CausesValidation="false" /></div>
<div>
    每页 <asp:DropDownList ID="DdlNum" runat="server"><asp:ListItem Value="10">10</asp:ListItem><asp:ListItem Value="20" Selected="True">20</asp:ListItem><asp:ListItem Value="50">50</asp:ListItem><asp:ListItem Value="100">100</asp:ListItem></asp:DropDownList> 行
    所属机构 <asp:DropDownList ID="ddlDepartment" runat="server" />
    人员编号/姓名 <asp:TextBox ID="tbStaff" runat="server" Width="100" /><asp:RegularExpressionValidator ID="RegularExpressionValidator6" runat="server" ControlToValidate="tbStaff" ValidationExpression="^[^&lt;&gt;]*$" Display="Dynamic" ErrorMessage="含有不允许的字符" />
    日期 <asp:TextBox ID="date1" runat="server" Width="90" /><asp:RequiredFieldValidator ID="RequiredFieldValidator4" runat="server" ControlToValidate="date1" Display="Dynamic" ErrorMessage="请输入日期" /><asp:RegularExpressionValidator ID="RegularExpressionValidator4" runat="server" ControlToValidate="date1" ValidationExpression="^\d{4}-\d{2}-\d{2}$" Display="Dynamic" ErrorMessage="日期格式：2024-01-31" />
    至 <asp:TextBox ID="date2" runat="server" Width="90" /><asp:RequiredFieldValidator ID="RequiredFieldValidator5" runat="server" ControlToValidate="date2" Display="Dynamic" ErrorMessage="请输入日期" /><asp:RegularExpressionValidator ID="RegularExpressionValidator5" runat="server" ControlToValidate="date2" ValidationExpression="^\d{4}-\d{2}-\d{2}$" Display="Dynamic" ErrorMessage="日期格式：2024-01-31" />
    <asp:Button ID="btQuery1" runat="server" Text="查询" OnClick="BtnQueryClick" />
    <asp:Label ID="LbRowsCountView" runat="server" />
</div>
<asp:Panel ID="Panel1" runat="server">
<table><tr><td>
<asp:GridView ID="GridView1" runat="server" AutoGenerateColumns="true" OnRowDataBound="GridView1RowDataBound" OnRowCreated="GridView1RowCreated">
    <Columns>
        <asp:TemplateField>
            <HeaderTemplate><asp:CheckBox ID="CheckBox2" runat="server" AutoPostBack="true" OnCheckedChanged="CheckBox2CheckedChanged" Text="全选" /></HeaderTemplate>
            <ItemTemplate><asp:CheckBox ID="CheckBox1" runat="server" /></ItemTemplate>
        </asp:TemplateField>
    </Columns>
</asp:GridView>
</td></tr><tr><td id="allowpage" runat="server"></td></tr></table>
<asp:Button ID="btDelAll" runat="server" Text="删除选中记录" OnClick="BtDelAllClick" CausesValidation="false" OnClientClick="return confirm('删除选中的工资记录？');" />
</asp:Panel>
<asp:Panel ID="plOutput" runat="server" Visible="false">
    <asp:Button ID="btSmsview" runat="server" Text="短信工资条" OnClick="BtSmsviewClick" CausesValidation="false" />
    <asp:Button ID="btPrintView" runat="server" Text="打印预览" OnClick="BtPrintViewClick" CausesValidation="false" />
    <asp:Button ID="btExcel" runat="server" Text="导出Excel" OnClick="BtExcelClick" CausesValidation="false" />
</asp:Panel>
<table id="divSms" runat="server" visible="false">
    <tr><td>短信内容 <asp:TextBox ID="tbSms1" runat="server" /><asp:DropDownList ID="ddlSms" runat="server" AutoPostBack="true" OnSelectedIndexChanged="DdlSmsSelectedIndexChanged" CausesValidation="false" /><asp:TextBox ID="tbSms2" runat="server" />
        <asp:Button ID="btSms" runat="server" Text="发送选中" OnClick="BtSmsClick" CausesValidation="false" /><asp:Label ID="lbSmsDemo" runat="server" /></td></tr>
    <tr><td><asp:TextBox ID="tbSms3" runat="server" /><asp:TextBox ID="tbSms4" runat="server" />
        <asp:Button ID="btSmsAll" runat="server" Text="全部发送" OnClick="BtSmsAllClick" CausesValidation="false" /><asp:Label ID="lbSmsDemoAll" runat="server" /></td></tr>
</table>
</form>
</body>
</html>
