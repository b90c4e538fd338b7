<%@ Page Language="C#" AutoEventWireup="true" CodeBehind="editassess.aspx.cs" Inherits="Web.rl.show.EditAssess" %>
<!DOCTYPE html>
<html>
<head id="Head1" runat="server"><meta charset="utf-8" /><title>提交年度考核</title></head>
<body>
<form id="fom" runat="server">
<h4>提交年度考核</h4>
<div>年度 <asp:DropDownList ID="ddlAssessyears" runat="server" /> 考核等级 <asp:DropDownList ID="ddlasse" runat="server" />
    <asp:Button ID="btAssess" runat="server" Text="提交" OnClick="BtAssessClick" CausesValidation="false" /></div>
<div>待审核：</div>
<asp:GridView ID="GridView1" runat="server" AutoGenerateColumns="false" OnRowDeleting="GridView1RowDeleting" OnRowCreated="GridView1RowCreated">
    <Columns>
        <asp:BoundField DataField="years" HeaderText="年度" />
        <asp:BoundField DataField="assess" HeaderText="考核等级" />
        <asp:BoundField DataField="edittime" HeaderText="提交时间" />
        <asp:BoundField DataField="checked" HeaderText="状态" />
        <asp:BoundField DataField="id" HeaderText="id" />
        <asp:TemplateField HeaderText="撤回"><ItemTemplate><asp:LinkButton ID="lbtDel" runat="server" CommandName="Delete" Text="撤回" CausesValidation="false" OnClientClick="return confirm('撤回该申请？');" /></ItemTemplate></asp:TemplateField>
    </Columns>
</asp:GridView>
<div>已审核的申请：<asp:RadioButtonList ID="rbl1" runat="server" RepeatDirection="Horizontal" RepeatLayout="Flow" AutoPostBack="true" OnSelectedIndexChanged="Rbl1SelectedIndexChanged" CausesValidation="false"><asp:ListItem>审核通过</asp:ListItem><asp:ListItem>审核未通过</asp:ListItem></asp:RadioButtonList></div>
<asp:GridView ID="GridView2" runat="server" AutoGenerateColumns="false" OnRowCreated="GridView2RowCreated">
    <Columns>
        <asp:BoundField DataField="years" HeaderText="年度" />
        <asp:BoundField DataField="assess" HeaderText="考核等级" />
        <asp:BoundField DataField="edittime" HeaderText="提交时间" />
        <asp:BoundField DataField="checked" HeaderText="审核结果" />
        <asp:BoundField DataField="manager" HeaderText="审核人" />
    </Columns>
</asp:GridView>
</form>
</body>
</html>
