<%@ Page Language="C#" AutoEventWireup="true" CodeBehind="editworkexperience.aspx.cs" Inherits="Web.rl.show.EditWorkExperience" %>
<!DOCTYPE html>
<html>
<head id="Head1" runat="server"><meta charset="utf-8" /><title>提交工作经历</title></head>
<body>
<form id="fom" runat="server">
<h4>提交工作经历</h4>
<div>开始年月 <asp:TextBox ID="tbDateStar" runat="server" Width="70" />
    <asp:RequiredFieldValidator ID="RequiredFieldValidator1" runat="server" ControlToValidate="tbDateStar" Display="Dynamic" ErrorMessage="请输入开始年月" ValidationGroup="jianli" />
    <asp:RegularExpressionValidator ID="RegularExpressionValidator1" runat="server" ControlToValidate="tbDateStar" ValidationExpression="^\d{6}$" Display="Dynamic" ErrorMessage="格式：200109" ValidationGroup="jianli" />
    结束年月 <asp:TextBox ID="tbDateEnd" runat="server" Width="70" />
    <asp:RegularExpressionValidator ID="RegularExpressionValidator2" runat="server" ControlToValidate="tbDateEnd" ValidationExpression="^\d{6}$" Display="Dynamic" ErrorMessage="格式：200507" ValidationGroup="jianli" /></div>
<div>工作单位 <asp:TextBox ID="tbWorkplace" runat="server" /> 职务 <asp:TextBox ID="tbPost" runat="server" /> 备注 <asp:TextBox ID="tbRemark" runat="server" />
    <asp:Button ID="btjianli" runat="server" Text="提交" OnClick="BtJianliClick" ValidationGroup="jianli" /></div>
<div>待审核：</div>
<asp:GridView ID="GridView1" runat="server" AutoGenerateColumns="false" OnRowDeleting="GridView1RowDeleting" OnRowCreated="GridView1RowCreated">
    <Columns>
        <asp:BoundField DataField="datestar" HeaderText="开始年月" />
        <asp:BoundField DataField="dateend" HeaderText="结束年月" />
        <asp:BoundField DataField="workplace" HeaderText="工作单位" />
        <asp:BoundField DataField="post" HeaderText="职务" />
        <asp:BoundField DataField="remark" HeaderText="备注" />
        <asp:BoundField DataField="edittime" HeaderText="提交时间" />
        <asp:BoundField DataField="checked" HeaderText="状态" />
        <asp:BoundField DataField="id" HeaderText="id" />
        <asp:TemplateField HeaderText="撤回"><ItemTemplate><asp:LinkButton ID="lbtDel" runat="server" CommandName="Delete" Text="撤回" CausesValidation="false" OnClientClick="return confirm('撤回该申请？');" /></ItemTemplate></asp:TemplateField>
    </Columns>
</asp:GridView>
<div>已审核的申请：<asp:RadioButtonList ID="rbl1" runat="server" RepeatDirection="Horizontal" RepeatLayout="Flow" AutoPostBack="true" OnSelectedIndexChanged="Rbl1SelectedIndexChanged" CausesValidation="false"><asp:ListItem>审核通过</asp:ListItem><asp:ListItem>审核未通过</asp:ListItem></asp:RadioButtonList></div>
<asp:GridView ID="GridView2" runat="server" AutoGenerateColumns="false" OnRowCreated="GridView2RowCreated">
    <Columns>
        <asp:BoundField DataField="datestar" HeaderText="开始年月" />
        <asp:BoundField DataField="dateend" HeaderText="结束年月" />
        <asp:BoundField DataField="workplace" HeaderText="工作单位" />
        <asp:BoundField DataField="post" HeaderText="职务" />
        <asp:BoundField DataField="checked" HeaderText="审核结果" />
        <asp:BoundField DataField="manager" HeaderText="审核人" />
    </Columns>
</asp:GridView>
</form>
</body>
</html>
