<%@ Page Language="C#" AutoEventWireup="true" CodeBehind="MPlanBbs.aspx.cs" Inherits="Web.sy.show.MPlanBbs" %>
<!DOCTYPE html>
<html>
<head id="Head1" runat="server"><meta charset="utf-8" /><title>集体备课</title></head>
<body>
<form id="fom" runat="server">
<h4>集体备课（<asp:Label ID="lbSemester" runat="server" />）
    <asp:Button ID="btExcel" runat="server" Text="导出" OnClick="BtExcelClick" Visible="false" CausesValidation="false" />
    <asp:Button ID="btPrintView" runat="server" Text="打印" OnClick="BtPrintViewClick" Visible="false" CausesValidation="false" /></h4>
<div>学科 <asp:RadioButtonList ID="rblCourse" runat="server" AutoPostBack="true" RepeatDirection="Horizontal" RepeatLayout="Flow" OnSelectedIndexChanged="RblCourseSelectedIndexChanged" /></div>
<div>年级 <asp:RadioButtonList ID="rblGrade" runat="server" AutoPostBack="true" RepeatDirection="Horizontal" RepeatLayout="Flow" OnSelectedIndexChanged="RblGradeSelectedIndexChanged" /></div>
<div id="divadd" runat="server">
    课题 <asp:TextBox ID="tbPlanname" runat="server" MaxLength="100" />
    <asp:RequiredFieldValidator ID="RequiredFieldValidator9" runat="server" ControlToValidate="tbPlanname" ValidationGroup="add" Display="Dynamic" ErrorMessage="请填写课题" />
    主备教师 <asp:RadioButtonList ID="rblTeacher" runat="server" RepeatDirection="Horizontal" RepeatLayout="Flow" />
    <asp:Button ID="btAddPlan" runat="server" Text="添加课题" OnClick="BtAddPlanClick" ValidationGroup="add" />
</div>
<asp:GridView ID="GridView2" runat="server" AutoGenerateColumns="false" OnRowCreated="GridView2RowCreated" OnRowDeleting="GridView2RowDeleting"
    OnRowEditing="GridView2_RowEditing" OnRowUpdating="GridView2_RowUpdating" OnRowCancelingEdit="GridView2_RowCancelingEdit" OnRowDataBound="GridView2RowDataBound">
    <Columns>
        <asp:BoundField DataField="id" HeaderText="id" ReadOnly="true" />
        <asp:TemplateField HeaderText="序号">
            <ItemTemplate><%# Eval("paixu") %></ItemTemplate>
            <EditItemTemplate><asp:TextBox ID="tbeditpaixu" runat="server" Text='<%# Eval("paixu") %>' Width="40" />
                <asp:RegularExpressionValidator ID="revPaixu" runat="server" ControlToValidate="tbeditpaixu" ValidationGroup="edit" Display="Dynamic" ValidationExpression="^[0-9]{1,4}$" ErrorMessage="序号须为整数" />
                <asp:RequiredFieldValidator ID="rfvPaixu" runat="server" ControlToValidate="tbeditpaixu" ValidationGroup="edit" Display="Dynamic" ErrorMessage="请填写序号" /></EditItemTemplate>
        </asp:TemplateField>
        <asp:TemplateField HeaderText="课题">
            <ItemTemplate><%# Eval("planname") %></ItemTemplate>
            <EditItemTemplate><asp:TextBox ID="tbeditplanname" runat="server" Text='<%# Eval("planname") %>' /></EditItemTemplate>
        </asp:TemplateField>
        <asp:BoundField DataField="mainteachername" HeaderText="主备教师" ReadOnly="true" />
        <asp:BoundField DataField="state" HeaderText="状态" ReadOnly="true" />
        <asp:BoundField DataField="planend" HeaderText="完成时间" ReadOnly="true" />
        <asp:TemplateField HeaderText="操作">
            <ItemTemplate>
                <asp:HyperLink ID="HyperLink1" runat="server" Text="查看" />
                <asp:LinkButton ID="LinkButton4" runat="server" CommandName="Edit" Text="修改" Visible="false" CausesValidation="false" />
                <asp:LinkButton ID="LinkButton3" runat="server" CommandName="Delete" Text="删除" Visible="false" CausesValidation="false" OnClientClick="return confirm('确定删除？');" />
            </ItemTemplate>
            <EditItemTemplate>
                <asp:HyperLink ID="HyperLink1" runat="server" Text="查看" Visible="false" />
                <asp:LinkButton ID="lbtUpdate" runat="server" CommandName="Update" Text="更新" ValidationGroup="edit" />
                <asp:LinkButton ID="lbtCancel" runat="server" CommandName="Cancel" Text="取消" CausesValidation="false" />
            </EditItemTemplate>
        </asp:TemplateField>
    </Columns>
</asp:GridView>
</form>
</body>
</html>
