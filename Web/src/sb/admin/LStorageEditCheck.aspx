<%@ Page Language="C#" AutoEventWireup="true" CodeBehind="LStorageEditCheck.aspx.cs" Inherits="Web.sb.admin.LStorageEditCheck" %>
<!DOCTYPE html>
<html>
<head id="Head1" runat="server"><meta charset="utf-8" /><title>库存变更审核</title><link rel="stylesheet" href="/css/site.css" /></head>
<body>
<form id="form1" runat="server">
<h4>库存变更审核</h4>
<asp:Label ID="lbMessage" runat="server" />
<asp:GridView ID="GridView1" runat="server" AutoGenerateColumns="false" OnRowCreated="GridView1RowCreated" OnRowDataBound="GridView1RowDataBound">
    <Columns>
        <asp:TemplateField>
            <HeaderTemplate><asp:CheckBox ID="CheckBox2" runat="server" AutoPostBack="true" OnCheckedChanged="CheckBox2CheckedChanged" Text="全选" /></HeaderTemplate>
            <ItemTemplate><asp:CheckBox ID="CheckBox1" runat="server" /></ItemTemplate>
        </asp:TemplateField>
        <asp:BoundField DataField="id" HeaderText="id" />
        <asp:BoundField DataField="devicenumber" HeaderText="设备编号" />
        <asp:BoundField DataField="edittime" HeaderText="提交时间" />
        <asp:BoundField DataField="project" HeaderText="项目" />
        <asp:TemplateField HeaderText="修改前"><ItemTemplate><asp:HyperLink ID="HyperLink1" runat="server" Target="_blank" Text='<%# Eval("projectcontentold") %>' /></ItemTemplate></asp:TemplateField>
        <asp:TemplateField HeaderText="修改后"><ItemTemplate><asp:HyperLink ID="HyperLink2" runat="server" Target="_blank" Text='<%# Eval("projectcontentnew") %>' /></ItemTemplate></asp:TemplateField>
        <asp:BoundField DataField="manager" HeaderText="提交人" />
        <asp:BoundField DataField="checked" HeaderText="审核状态" />
    </Columns>
</asp:GridView>
<table id="tb_checdedmore" runat="server">
    <tr><td>
        <asp:RadioButtonList ID="rblAudited_more" runat="server" RepeatDirection="Horizontal" RepeatLayout="Flow" AutoPostBack="true" OnSelectedIndexChanged="RblAuditedMoreSelectedIndexChanged">
            <asp:ListItem Value="通过" Selected="True">审核通过</asp:ListItem>
            <asp:ListItem Value="审核未通过">审核未通过</asp:ListItem>
        </asp:RadioButtonList>
        <asp:Label ID="lbNochecktext" runat="server" Text="原因：" Visible="false" /><asp:TextBox ID="tbNoChecktext" runat="server" Visible="false" />
        <asp:Button ID="btCheck" runat="server" Text="审核选中记录" OnClick="BtCheckedClick" />
    </td></tr>
</table>
</form>
</body>
</html>
