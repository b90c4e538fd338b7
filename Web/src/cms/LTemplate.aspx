<%@ Page Language="C#" AutoEventWireup="true" CodeBehind="LTemplate.aspx.cs" Inherits="Web.cms.LTemplate" %>
<!DOCTYPE html>
<html>
<head id="Head1" runat="server"><meta charset="utf-8" /><title>模板管理</title><link rel="stylesheet" href="/css/site.css" />
<style>#tplText{width:95%;height:360px;font-family:monospace}</style>
</head>
<body>
<form id="form1" runat="server">
<h4 id="ChannelManager" runat="server">模板管理</h4>
<asp:GridView ID="GridView1" runat="server" AutoGenerateColumns="false" OnRowCreated="GridView1RowCreated" OnRowDeleting="GridView1RowDeleting" OnSelectedIndexChanging="GridView1SelectedIndexChanging">
    <Columns>
        <asp:BoundField DataField="id" HeaderText="id" />
        <asp:BoundField DataField="templatename" HeaderText="模板名称" />
        <asp:BoundField DataField="filename" HeaderText="文件名" />
        <asp:BoundField DataField="templatetypename" HeaderText="类型" />
        <asp:BoundField DataField="isdefault" HeaderText="默认" />
        <asp:CommandField ShowSelectButton="true" SelectText="编辑" HeaderText="编辑" />
        <asp:TemplateField HeaderText="默认模板"><ItemTemplate><asp:LinkButton ID="LbtDefault" runat="server" CommandName="Delete" Text="设为默认" CausesValidation="false" Visible='<%# Convert.ToString(Eval("isdefault")) != "是" %>' /></ItemTemplate></asp:TemplateField>
        <asp:BoundField DataField="templatetype" HeaderText="templatetype" />
    </Columns>
</asp:GridView>
<div id="add" runat="server">
    <h4>添加模板</h4>
    模板名称 <asp:TextBox ID="TbName" runat="server" MaxLength="50" />
    <asp:RequiredFieldValidator ID="RequiredFieldValidator12" runat="server" ControlToValidate="TbName" ErrorMessage="*" Display="Dynamic" ValidationGroup="add" />
    文件名 <asp:TextBox ID="TbFileName" runat="server" MaxLength="50" />
    <asp:RequiredFieldValidator ID="RequiredFieldValidator13" runat="server" ControlToValidate="TbFileName" ErrorMessage="*" Display="Dynamic" ValidationGroup="add" />
    类型 <asp:DropDownList ID="DdlType" runat="server">
        <asp:ListItem Value="index">首页模板</asp:ListItem>
        <asp:ListItem Value="channel">栏目模板</asp:ListItem>
        <asp:ListItem Value="content" Selected="True">内容模板</asp:ListItem>
    </asp:DropDownList>
    <asp:Button ID="BtAdd" runat="server" Text="添加" OnClick="BtAddClick" ValidationGroup="add" />
    <p>模板中可用的标签见“模板标签”。</p>
</div>
<div id="DivEdit" runat="server" visible="false">
    <h4>编辑模板：<asp:Label ID="LbTemplate" runat="server" />（<asp:Label ID="LbType" runat="server" />，文件 <asp:Label ID="LbFileName" runat="server" />）
        <asp:Label ID="LbId" runat="server" style="display:none" /><asp:Label ID="LbTypeId" runat="server" style="display:none" /></h4>
    <textarea id="tplText"></textarea>
    <asp:HiddenField ID="HiddenField1" runat="server" />
    <p><asp:Button ID="BtSave" runat="server" Text="保存模板" OnClick="BtSaveClick" OnClientClick="document.getElementById('HiddenField1').value=document.getElementById('tplText').value;" CausesValidation="false" />
    <asp:Button ID="BtFileDel" runat="server" Text="删除模板" OnClick="BtFileDelClick" CausesValidation="false" OnClientClick="return confirm('删除该模板及其文件？');" /></p>
    <script type="text/javascript">document.getElementById('tplText').value='<%= System.Web.HttpUtility.JavaScriptStringEncode(InitialContent) %>';</script>
</div>
</form>
</body>
</html>
