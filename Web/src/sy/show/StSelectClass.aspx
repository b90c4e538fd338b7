<%@ Page Language="C#" AutoEventWireup="true" CodeBehind="StSelectClass.aspx.cs" Inherits="Web.sy.show.StSelectClass" %>
<!DOCTYPE html>
<html>
<head id="Head1" runat="server"><meta charset="utf-8" /><title>登记社团</title></head>
<body>
<form id="fom" runat="server">
<h4>登记社团（<asp:Label ID="lbSemester" runat="server" />）</h4>
<div id="add" runat="server">
    社团类别 <asp:RadioButtonList ID="rblCourse" runat="server" RepeatDirection="Horizontal" RepeatLayout="Flow" />
    <div>社团名称 <asp:TextBox ID="tbName" runat="server" MaxLength="50" />
    <asp:RequiredFieldValidator ID="RequiredFieldValidator12" runat="server" ControlToValidate="tbName" ValidationGroup="add" Display="Dynamic" ErrorMessage="请填写社团名称" />
    <asp:Button ID="btSelectclass" runat="server" Text="登记" OnClick="BtSelectClassClick" ValidationGroup="add" /></div>
</div>
<h4>我的社团</h4>
<asp:GridView ID="GridView2" runat="server" AutoGenerateColumns="false" OnRowCreated="GridView2RowCreated" OnRowDeleting="GridView2RowDeleting" OnRowDataBound="GridView2RowDataBound">
    <Columns>
        <asp:BoundField DataField="id" HeaderText="id" />
        <asp:BoundField DataField="coursecode" HeaderText="类别编码" />
        <asp:BoundField DataField="grade" HeaderText="社团" />
        <asp:BoundField DataField="checked" HeaderText="审核" />
        <asp:BoundField DataField="coursename" HeaderText="社团类别" />
        <asp:TemplateField HeaderText="删除">
            <ItemTemplate><asp:LinkButton ID="gvlbdel" runat="server" CommandName="Delete" Text="删除" CausesValidation="false" OnClientClick="return confirm('确定删除该社团？');" /></ItemTemplate>
        </asp:TemplateField>
    </Columns>
</asp:GridView>
</form>
</body>
</html>
