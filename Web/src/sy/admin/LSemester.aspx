<%@ Page Language="C#" AutoEventWireup="true" CodeBehind="LSemester.aspx.cs" Inherits="Web.sy.admin.LSemester" %>
<!DOCTYPE html>
<html>
<head id="Head1" runat="server"><meta charset="utf-8" /><title>学期设置</title></head>
<body>
<form id="form1" runat="server">
<h4>学期设置</h4>
<div>
    学期名称 <asp:TextBox ID="tbsemester" runat="server" MaxLength="50" />
    <asp:RequiredFieldValidator ID="RequiredFieldValidator1" runat="server" ControlToValidate="tbsemester" ValidationGroup="add" Display="Dynamic" ErrorMessage="请填入学期名称" />
    每天课时数 <asp:TextBox ID="tbClassnum" runat="server" MaxLength="2" Width="40" />
    <asp:RequiredFieldValidator ID="RequiredFieldValidator2" runat="server" ControlToValidate="tbClassnum" ValidationGroup="add" Display="Dynamic" ErrorMessage="请填入课时数" />
    <asp:RegularExpressionValidator ID="RegularExpressionValidator2" runat="server" ControlToValidate="tbClassnum" ValidationGroup="add" Display="Dynamic" ValidationExpression="^[0-9]{1,2}$" ErrorMessage="课时数只能是数字" />
    <asp:CheckBox ID="CheckBox1" runat="server" Text="设为当前学期" />
    <asp:Button ID="btAddsemester" runat="server" Text="添加" OnClick="BtAddSemesterClick" ValidationGroup="add" />
</div>
<asp:GridView ID="GridView1" runat="server" AutoGenerateColumns="false" OnRowDeleting="GridView1RowDeleting" OnRowDataBound="GvRowDataBound"
    OnRowCreated="GridView1RowCreated" OnSelectedIndexChanging="GridView1SelectedIndexChanging">
    <Columns>
        <asp:BoundField DataField="id" HeaderText="id" />
        <asp:BoundField DataField="semestername" HeaderText="学期" />
        <asp:BoundField DataField="classnum" HeaderText="每天课时数" />
        <asp:BoundField DataField="state" HeaderText="当前学期" />
        <asp:CommandField ShowSelectButton="true" SelectText="设为当前学期" />
        <asp:TemplateField HeaderText="删除">
            <ItemTemplate><asp:LinkButton ID="lbtDel" runat="server" CommandName="Delete" Text="删除" CausesValidation="false" OnClientClick="return confirm('确定删除该学期？');" /></ItemTemplate>
        </asp:TemplateField>
    </Columns>
</asp:GridView>
</form>
</body>
</html>
