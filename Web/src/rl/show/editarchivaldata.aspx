<%@ Page Language="C#" AutoEventWireup="true" CodeBehind="editarchivaldata.aspx.cs" Inherits="Web.rl.show.EditArchivalData" %>
<!DOCTYPE html>
<html>
<head id="Head1" runat="server"><meta charset="utf-8" /><title>我的档案修改申请</title></head>
<body>
<form id="fom" runat="server">
<h4>我的档案修改申请</h4>
<div>待审核：</div>
<asp:GridView ID="GridView1" runat="server" AutoGenerateColumns="false" OnRowDeleting="GridView1RowDeleting" OnRowCreated="GridView1RowCreated" OnRowDataBound="GridView1RowDataBound">
    <Columns>
        <asp:BoundField DataField="project" HeaderText="项目" />
        <asp:TemplateField HeaderText="修改为"><ItemTemplate><asp:Label ID="Label1" runat="server" Text='<%# Eval("projectcontent") %>' /><asp:HyperLink ID="HyperLink1" runat="server" Target="_blank" Text='<%# Eval("picname") %>' /></ItemTemplate></asp:TemplateField>
        <asp:BoundField DataField="edittime" HeaderText="提交时间" />
        <asp:BoundField DataField="checked" HeaderText="状态" />
        <asp:TemplateField HeaderText="撤回"><ItemTemplate><asp:LinkButton ID="lbtDel" runat="server" CommandName="Delete" Text="撤回" CausesValidation="false" OnClientClick="return confirm('撤回该申请？');" /></ItemTemplate></asp:TemplateField>
        <asp:BoundField DataField="id" HeaderText="id" />
        <asp:BoundField DataField="projetid" HeaderText="项目编号" />
    </Columns>
</asp:GridView>
<div>已审核的申请：<asp:RadioButtonList ID="rbl1" runat="server" RepeatDirection="Horizontal" RepeatLayout="Flow" AutoPostBack="true" OnSelectedIndexChanged="Rbl1SelectedIndexChanged" CausesValidation="false"><asp:ListItem>审核通过</asp:ListItem><asp:ListItem>审核未通过</asp:ListItem></asp:RadioButtonList></div>
<asp:GridView ID="GridView2" runat="server" AutoGenerateColumns="false" OnRowCreated="GridView2RowCreated" OnRowDataBound="GridView2RowDataBound">
    <Columns>
        <asp:BoundField DataField="project" HeaderText="项目" />
        <asp:TemplateField HeaderText="修改为"><ItemTemplate><asp:Label ID="Label1" runat="server" Text='<%# Eval("projectcontent") %>' /><asp:HyperLink ID="HyperLink1" runat="server" Target="_blank" Text='<%# Eval("picname") %>' /></ItemTemplate></asp:TemplateField>
        <asp:BoundField DataField="edittime" HeaderText="提交时间" />
        <asp:BoundField DataField="checked" HeaderText="审核结果" />
        <asp:BoundField DataField="manager" HeaderText="审核人" />
        <asp:BoundField DataField="managetime" HeaderText="审核时间" />
        <asp:BoundField DataField="projetid" HeaderText="项目编号" />
    </Columns>
</asp:GridView>
</form>
</body>
</html>
