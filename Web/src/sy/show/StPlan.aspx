<%@ Page Language="C#" AutoEventWireup="true" CodeBehind="SemesterSum.aspx.cs" Inherits="Web.sy.show.StPlan" %>
<!DOCTYPE html>
<html>
<head id="Head1" runat="server"><meta charset="utf-8" /><title>社团活动</title></head>
<body>
<form id="fom" runat="server">
<h4>社团活动（<asp:Label ID="lbSemester" runat="server" />） <asp:Label ID="lbCatrgories" runat="server" /></h4>
<div><asp:RadioButtonList ID="rblCourse" runat="server" AutoPostBack="true" RepeatDirection="Horizontal" RepeatLayout="Flow" OnSelectedIndexChanged="RblCourseSelectedIndexChanged" /></div>
<div id="divadd" runat="server" visible="false">
    课题 <asp:TextBox ID="tbPlanname" runat="server" MaxLength="100" />
    <asp:RequiredFieldValidator ID="RequiredFieldValidator11" runat="server" ControlToValidate="tbPlanname" ValidationGroup="add" Display="Dynamic" ErrorMessage="请填写课题" />
    <asp:Button ID="btAddPlan" runat="server" Text="添加课次" OnClick="BtAddPlanClick" ValidationGroup="add" />
</div>
<asp:GridView ID="GridView2" runat="server" AutoGenerateColumns="false" OnRowCreated="GridView2RowCreated" OnRowDeleting="GridView2RowDeleting"
    OnRowEditing="GridView2_RowEditing" OnRowUpdating="GridView2_RowUpdating" OnRowCancelingEdit="GridView2_RowCancelingEdit"
    OnRowDataBound="GridView2RowDataBound" OnSelectedIndexChanging="GridView2SelectedIndexChanging">
    <Columns>
        <asp:BoundField DataField="id" HeaderText="id" ReadOnly="true" />
        <asp:TemplateField HeaderText="序号">
            <ItemTemplate><%# Eval("序号") %></ItemTemplate>
            <EditItemTemplate><asp:TextBox ID="tbeditpaixu" runat="server" Text='<%# Eval("序号") %>' Width="40" />
                <asp:RegularExpressionValidator ID="revPaixu" runat="server" ControlToValidate="tbeditpaixu" ValidationGroup="edit" Display="Dynamic" ValidationExpression="^[0-9]{1,4}$" ErrorMessage="序号须为整数" />
                <asp:RequiredFieldValidator ID="rfvPaixu" runat="server" ControlToValidate="tbeditpaixu" ValidationGroup="edit" Display="Dynamic" ErrorMessage="请填写序号" /></EditItemTemplate>
        </asp:TemplateField>
        <asp:TemplateField HeaderText="课题">
            <ItemTemplate><%# Eval("课题") %></ItemTemplate>
            <EditItemTemplate><asp:TextBox ID="tbeditplanname" runat="server" Text='<%# Eval("课题") %>' /></EditItemTemplate>
        </asp:TemplateField>
        <asp:BoundField DataField="状态" HeaderText="状态" ReadOnly="true" />
        <asp:TemplateField HeaderText="内容">
            <ItemTemplate><asp:LinkButton ID="LinkButton5" runat="server" CommandName="Select" Text="填写/查看" CausesValidation="false" /></ItemTemplate>
        </asp:TemplateField>
        <asp:TemplateField HeaderText="操作">
            <ItemTemplate>
                <asp:LinkButton ID="LinkButton3" runat="server" CommandName="Edit" Text="修改" Visible="false" CausesValidation="false" />
                <asp:LinkButton ID="LinkButton4" runat="server" CommandName="Delete" Text="删除" Visible="false" CausesValidation="false" OnClientClick="return confirm('确定删除？');" />
            </ItemTemplate>
            <EditItemTemplate>
                <asp:LinkButton ID="lbtUpdate" runat="server" CommandName="Update" Text="更新" ValidationGroup="edit" />
                <asp:LinkButton ID="lbtCancel" runat="server" CommandName="Cancel" Text="取消" CausesValidation="false" />
            </EditItemTemplate>
        </asp:TemplateField>
    </Columns>
</asp:GridView>
</form>
</body>
</html>
