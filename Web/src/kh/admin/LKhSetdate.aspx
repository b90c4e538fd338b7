<%@ Page Language="C#" AutoEventWireup="true" CodeBehind="LKhSetdate.aspx.cs" Inherits="Web.kh.admin.LKhSetdate" %>
<!DOCTYPE html>
<html>
<head id="Head1" runat="server"><meta charset="utf-8" /><title>考核周期与等第</title></head>
<body>
<form id="form1" runat="server">
<h4>考核周期</h4>
<div>考核周期（6位，如 202406） <asp:TextBox ID="tbAddDate" runat="server" Width="70" /><asp:RequiredFieldValidator ID="RequiredFieldValidator11" runat="server" ControlToValidate="tbAddDate" Display="Dynamic" ErrorMessage="必填" ValidationGroup="date" /><asp:RegularExpressionValidator ID="RegularExpressionValidator13" runat="server" ControlToValidate="tbAddDate" ValidationExpression="^\d{6}$" Display="Dynamic" ErrorMessage="请输入6位数字" ValidationGroup="date" />
    部门评分比例（0-100） <asp:TextBox ID="tbAddRatio" runat="server" Width="40" /><asp:RequiredFieldValidator ID="RequiredFieldValidator12" runat="server" ControlToValidate="tbAddRatio" Display="Dynamic" ErrorMessage="必填" ValidationGroup="date" /><asp:RegularExpressionValidator ID="RegularExpressionValidator14" runat="server" ControlToValidate="tbAddRatio" ValidationExpression="^(\d{1,2}|100)$" Display="Dynamic" ErrorMessage="请输入0-100的整数" ValidationGroup="date" />
    评价范围 <asp:RadioButtonList ID="rblScope" runat="server" RepeatDirection="Horizontal" RepeatLayout="Flow"><asp:ListItem Selected="True">所有</asp:ListItem><asp:ListItem>所属机构</asp:ListItem></asp:RadioButtonList>
    <asp:Button ID="btAddDate" runat="server" Text="添加周期" OnClick="BtAddDateClick" ValidationGroup="date" /></div>
<div><asp:Label ID="lbView" runat="server" ForeColor="Red" /></div>
<asp:GridView ID="GridView1" runat="server" AutoGenerateColumns="false" OnRowDataBound="GridView1RowDataBound" OnRowCreated="GridView1RowCreated" OnSelectedIndexChanged="GridView1_SelectedIndexChanged" OnRowDeleting="GridView1RowDeleting">
    <Columns>
        <asp:TemplateField>
            <HeaderTemplate><asp:CheckBox ID="CheckBox2" runat="server" AutoPostBack="true" OnCheckedChanged="CheckBox2CheckedChanged" Text="全选" /></HeaderTemplate>
            <ItemTemplate><asp:CheckBox ID="CheckBox1" runat="server" /></ItemTemplate>
        </asp:TemplateField>
        <asp:BoundField DataField="evaluationdate" HeaderText="考核周期" />
        <asp:BoundField DataField="scope" HeaderText="评价范围" />
        <asp:BoundField DataField="lock" HeaderText="锁定" />
        <asp:BoundField DataField="departmentratio" HeaderText="部门评分比例" />
        <asp:TemplateField HeaderText="未提交机构"><ItemTemplate><asp:LinkButton ID="lbtSelect" runat="server" CommandName="Select" Text="查看" CausesValidation="false" /></ItemTemplate></asp:TemplateField>
        <asp:TemplateField HeaderText="锁定/解锁"><ItemTemplate><asp:LinkButton ID="lbtLock" runat="server" CommandName="Delete" Text="锁定/解锁" CausesValidation="false" OnClientClick="return confirm('锁定时计算最终得分；确认？');" /></ItemTemplate></asp:TemplateField>
    </Columns>
</asp:GridView>
<asp:Button ID="btDelAll" runat="server" Text="删除选中周期" OnClick="BtDelAllClick" CausesValidation="false" OnClientClick="return confirm('删除选中周期及其考核数据？');" />
<h4>考核等第</h4>
<div>等第名称 <asp:TextBox ID="tbLevelName" runat="server" Width="80" /><asp:RequiredFieldValidator ID="RequiredFieldValidator1" runat="server" ControlToValidate="tbLevelName" Display="Dynamic" ErrorMessage="必填" ValidationGroup="level" />
    最低分 <asp:TextBox ID="tbLevelNum" runat="server" Width="40" />
    <asp:Button ID="btAddLevel" runat="server" Text="添加等第" OnClick="BtAddLevelClick" ValidationGroup="level" /></div>
<asp:GridView ID="GridView2" runat="server" AutoGenerateColumns="false" OnRowDeleting="GridView2RowDeleting">
    <Columns>
        <asp:BoundField DataField="levelname" HeaderText="等第" />
        <asp:BoundField DataField="levelnum" HeaderText="最低分" />
        <asp:TemplateField HeaderText="删除"><ItemTemplate><asp:LinkButton ID="lbtDel" runat="server" CommandName="Delete" Text="删除" CausesValidation="false" /></ItemTemplate></asp:TemplateField>
    </Columns>
</asp:GridView>
<h4>查询范围</h4>
<div>员工可查询的年数 <asp:TextBox ID="tbDaterangestaff" runat="server" Width="40" /><asp:RegularExpressionValidator ID="RegularExpressionValidator3" runat="server" ControlToValidate="tbDaterangestaff" ValidationExpression="^\d+$" Display="Dynamic" ErrorMessage="请输入整数" ValidationGroup="set" /><asp:RequiredFieldValidator ID="RequiredFieldValidator3" runat="server" ControlToValidate="tbDaterangestaff" Display="Dynamic" ErrorMessage="必填" ValidationGroup="set" />
    管理员单次查询的年数 <asp:TextBox ID="tbDaterangeadmin" runat="server" Width="40" /><asp:RegularExpressionValidator ID="RegularExpressionValidator4" runat="server" ControlToValidate="tbDaterangeadmin" ValidationExpression="^\d+$" Display="Dynamic" ErrorMessage="请输入整数" ValidationGroup="set" /><asp:RequiredFieldValidator ID="RequiredFieldValidator4" runat="server" ControlToValidate="tbDaterangeadmin" Display="Dynamic" ErrorMessage="必填" ValidationGroup="set" />
    <asp:Button ID="btnEdit" runat="server" Text="保存" OnClick="BtnEditClick" ValidationGroup="set" /></div>
</form>
</body>
</html>
