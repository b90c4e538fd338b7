<%@ Page Language="C#" AutoEventWireup="true" CodeBehind="LLab.aspx.cs" Inherits="Web.sy.admin.LLab" %>
<!DOCTYPE html>
<html>
<head id="Head1" runat="server"><meta charset="utf-8" /><title>实验室设置</title></head>
<body>
<form id="form1" runat="server">
<h4>实验室/专用室设置</h4>
<div>
    名称 <asp:TextBox ID="tbAddlabname" runat="server" MaxLength="50" />
    <asp:RequiredFieldValidator ID="RequiredFieldValidator2" runat="server" ControlToValidate="tbAddlabname" ValidationGroup="add" Display="Dynamic" ErrorMessage="请填写名称" />
    <asp:RadioButtonList ID="rblAddCategories" runat="server" RepeatDirection="Horizontal" RepeatLayout="Flow">
        <asp:ListItem Value="实验" Selected="True">实验</asp:ListItem>
        <asp:ListItem Value="专业">专业</asp:ListItem>
    </asp:RadioButtonList>
    <div>开放日 <asp:CheckBoxList ID="cblDays" runat="server" RepeatDirection="Horizontal" RepeatLayout="Flow">
        <asp:ListItem Value="monday">星期一</asp:ListItem>
        <asp:ListItem Value="tuesday">星期二</asp:ListItem>
        <asp:ListItem Value="wednesday">星期三</asp:ListItem>
        <asp:ListItem Value="thursday">星期四</asp:ListItem>
        <asp:ListItem Value="friday">星期五</asp:ListItem>
        <asp:ListItem Value="saturday">星期六</asp:ListItem>
        <asp:ListItem Value="sunday">星期日</asp:ListItem>
    </asp:CheckBoxList></div>
    <asp:Button ID="Button1" runat="server" Text="添加" OnClick="BtAddLabClick" ValidationGroup="add" />
    <asp:Label ID="lbMessageManager" runat="server" />
</div>
<asp:GridView ID="gvUserlocation" runat="server" AutoGenerateColumns="false" OnRowEditing="GvUserLocationRowEditing" OnRowUpdating="GvUserLocationRowUpdating"
    OnRowCancelingEdit="GvUserLocationRowCancelingEdit" OnRowCreated="GvUserlocationRowCreated" OnRowDeleting="GvUserLocationRowDeleting" OnRowDataBound="GvUserLocationRowDataBound">
    <Columns>
        <asp:BoundField DataField="id" HeaderText="id" ReadOnly="true" />
        <asp:BoundField DataField="labname" HeaderText="名称" ReadOnly="true" />
        <asp:BoundField DataField="categories" HeaderText="类型" ReadOnly="true" />
        <asp:TemplateField HeaderText="管理员">
            <ItemTemplate><%# Eval("labmanagerid") %> <%# Eval("labmanagername") %></ItemTemplate>
            <EditItemTemplate><asp:TextBox ID="tbStaffnumber" runat="server" Text='<%# Eval("labmanagerid") %>' Width="90" /></EditItemTemplate>
        </asp:TemplateField>
        <asp:TemplateField HeaderText="开放日">
            <ItemTemplate><asp:Label ID="lbDays" runat="server" Text='<%# Eval("days") %>' /></ItemTemplate>
            <EditItemTemplate>
                <asp:Label ID="lbDays" runat="server" Text='<%# Eval("days") %>' Visible="false" />
                <asp:CheckBoxList ID="cblEditDays2" runat="server" RepeatDirection="Horizontal" RepeatLayout="Flow">
                    <asp:ListItem Value="monday">星期一</asp:ListItem>
                    <asp:ListItem Value="tuesday">星期二</asp:ListItem>
                    <asp:ListItem Value="wednesday">星期三</asp:ListItem>
                    <asp:ListItem Value="thursday">星期四</asp:ListItem>
                    <asp:ListItem Value="friday">星期五</asp:ListItem>
                    <asp:ListItem Value="saturday">星期六</asp:ListItem>
                    <asp:ListItem Value="sunday">星期日</asp:ListItem>
                </asp:CheckBoxList>
            </EditItemTemplate>
        </asp:TemplateField>
        <asp:TemplateField HeaderText="可用节次（如 1、2、3）">
            <ItemTemplate><%# Eval("labclassnum") %></ItemTemplate>
            <EditItemTemplate><asp:TextBox ID="tbLabclassnum" runat="server" Text='<%# Eval("labclassnum") %>' /></EditItemTemplate>
        </asp:TemplateField>
        <asp:CommandField ShowEditButton="true" EditText="修改" UpdateText="更新" CancelText="取消" CausesValidation="false" />
        <asp:TemplateField HeaderText="删除">
            <ItemTemplate><asp:LinkButton ID="lbtDel" runat="server" CommandName="Delete" Text="删除" CausesValidation="false" OnClientClick="return confirm('确定删除？');" /></ItemTemplate>
        </asp:TemplateField>
    </Columns>
</asp:GridView>
</form>
</body>
</html>
