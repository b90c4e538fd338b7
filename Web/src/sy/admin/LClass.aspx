<%@ Page Language="C#" AutoEventWireup="true" CodeBehind="LClass.aspx.cs" Inherits="Web.sy.admin.LClass" %>
<!DOCTYPE html>
<html>
<head id="Head1" runat="server"><meta charset="utf-8" /><title>年级班级</title></head>
<body>
<form id="form1" runat="server">
<h4>年级班级（当前学期：<asp:Label ID="lbSemester" runat="server" />）</h4>
<div>
    年级名称 <asp:TextBox ID="tbGrade" runat="server" MaxLength="50" />
    <asp:RequiredFieldValidator ID="RequiredFieldValidator2" runat="server" ControlToValidate="tbGrade" ValidationGroup="add" Display="Dynamic" ErrorMessage="请填入年级名称" />
    班级个数 <asp:TextBox ID="tbClass" runat="server" MaxLength="2" Width="40" />
    <asp:RequiredFieldValidator ID="RequiredFieldValidator3" runat="server" ControlToValidate="tbClass" ValidationGroup="add" Display="Dynamic" ErrorMessage="请填入班级个数" />
    <asp:RegularExpressionValidator ID="RegularExpressionValidator2" runat="server" ControlToValidate="tbClass" ValidationGroup="add" Display="Dynamic" ValidationExpression="^[0-9]{1,2}$" ErrorMessage="班级个数只能是数字" />
    <asp:Button ID="btAddclass" runat="server" Text="添加" OnClick="BtAddclassClick" ValidationGroup="add" />
</div>
<asp:GridView ID="GridView1" runat="server" AutoGenerateColumns="false" OnRowDeleting="GridView1RowDeleting" OnRowDataBound="GvRowDataBound"
    OnRowCreated="GridView1RowCreated1" OnRowEditing="GridView1_RowEditing" OnRowUpdating="GridView1_RowUpdating" OnRowCancelingEdit="GridView1_RowCancelingEdit">
    <Columns>
        <asp:BoundField DataField="id" HeaderText="id" ReadOnly="true" />
        <asp:TemplateField HeaderText="排序">
            <ItemTemplate><%# Eval("paixu") %></ItemTemplate>
            <EditItemTemplate><asp:TextBox ID="gv_tbEditpaixu" runat="server" Text='<%# Eval("paixu") %>' Width="40" /></EditItemTemplate>
        </asp:TemplateField>
        <asp:BoundField DataField="grade" HeaderText="年级" ReadOnly="true" />
        <asp:TemplateField HeaderText="班级">
            <ItemTemplate><%# Eval("classname") %></ItemTemplate>
            <EditItemTemplate><asp:TextBox ID="gv_tbEditclass" runat="server" Text='<%# Eval("classname") %>' /></EditItemTemplate>
        </asp:TemplateField>
        <asp:CommandField ShowEditButton="true" EditText="修改" UpdateText="更新" CancelText="取消" CausesValidation="false" />
        <asp:TemplateField HeaderText="删除">
            <ItemTemplate><asp:LinkButton ID="lbtDel" runat="server" CommandName="Delete" Text="删除" CausesValidation="false" OnClientClick="return confirm('确定删除该年级？');" /></ItemTemplate>
        </asp:TemplateField>
    </Columns>
</asp:GridView>
</form>
</body>
</html>
