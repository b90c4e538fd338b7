<%@ Page Language="C#" AutoEventWireup="true" CodeBehind="LClass.aspx.cs" Inherits="Web.dev.LClass" %>
<!DOCTYPE html>
<html>
<head id="Head1" runat="server"><meta charset="utf-8" /><title>类管理</title>
<style> .tree { float: left; width: 220px; } .body { margin-left: 230px; } #edit { display: none; border: 1px solid #999; padding: 6px; } </style>
<script>
    function doSubmit2() { document.getElementById('edit').style.display = 'block'; }
    function btnclose() { document.getElementById('edit').style.display = 'none'; }
</script>
</head>
<body>
<form id="form1" runat="server">
<div class="tree">
    <asp:TreeView ID="TreeView2" runat="server" OnSelectedNodeChanged="TreeView2SelectedNodeChanged" />
</div>
<div class="body">
    <h4>项目：<asp:Label ID="LbProjectName" runat="server" /></h4>
    <asp:Label ID="LbProjectId" runat="server" Visible="false" />
    <asp:Label ID="LbOrder" runat="server" Visible="false" />
    <asp:LinkButton ID="LbtAdd" runat="server" Text="新增" Visible="false" OnClick="LbtAddClick" CausesValidation="false" />
    <div id="divSearch" runat="server" visible="false">
        <asp:TextBox ID="tbSearch" runat="server" /> <asp:Button ID="BtSearch" runat="server" Text="搜索" OnClick="BtSearchClick" CausesValidation="false" />
    </div>
    <div id="DivList" runat="server" visible="false">
        <asp:GridView ID="GridView1" runat="server" AutoGenerateColumns="false"
            OnRowCreated="GridView1RowCreated" OnRowDeleting="GridView1RowDeleting" OnSelectedIndexChanging="GridView1SelectedIndexChanging"
            OnRowCommand="GridView1RowCommand">
            <Columns>
                <asp:BoundField DataField="id" HeaderText="id" />
                <asp:BoundField DataField="xuhao" HeaderText="序号" />
                <asp:BoundField DataField="classname" HeaderText="类名" />
                <asp:BoundField DataField="classfunction" HeaderText="功能" />
                <asp:BoundField DataField="classinput" HeaderText="输入" />
                <asp:BoundField DataField="classoutputtype" HeaderText="输出类型" />
                <asp:BoundField DataField="classoutput" HeaderText="输出" />
                <asp:BoundField DataField="err" HeaderText="错误" />
                <asp:TemplateField HeaderText="操作">
                    <ItemTemplate>
                        <asp:LinkButton ID="LinkButton1" runat="server" CommandName="Select" Text="上移" OnClick="LinkButton1Click" CausesValidation="false" />
                        <asp:LinkButton ID="LinkButton2" runat="server" CommandName="Select" Text="下移" OnClick="LinkButton2Click" CausesValidation="false" />
                        <asp:LinkButton ID="LbtEdit" runat="server" CommandName="xiugai" CommandArgument='<%# Eval("id") %>' Text="修改" CausesValidation="false" />
                        <asp:LinkButton ID="LbtDel" runat="server" CommandName="Delete" Text="删除" CausesValidation="false" OnClientClick="return confirm('确定删除？');" />
                    </ItemTemplate>
                </asp:TemplateField>
            </Columns>
        </asp:GridView>
    </div>
    <div id="edit">
        <asp:Label ID="LbId" runat="server" Visible="false" />
        <table>
            <tr><td>类名</td><td><asp:TextBox ID="TbClassName" runat="server" MaxLength="100" />
                <asp:RequiredFieldValidator ID="RequiredFieldValidator1" runat="server" ControlToValidate="TbClassName" ValidationGroup="save" Display="Dynamic" ErrorMessage="请输入类名" /></td></tr>
            <tr><td>功能</td><td><asp:TextBox ID="TbClassFunction" runat="server" TextMode="MultiLine" Rows="3" Columns="50" /></td></tr>
            <tr><td>输入</td><td><asp:TextBox ID="TbClassInput" runat="server" TextMode="MultiLine" Rows="3" Columns="50" /></td></tr>
            <tr><td>输出类型</td><td><asp:DropDownList ID="DdlClassOutputType" runat="server">
                <asp:ListItem>void</asp:ListItem>
                <asp:ListItem>string</asp:ListItem>
                <asp:ListItem>int</asp:ListItem>
                <asp:ListItem>bool</asp:ListItem>
                <asp:ListItem>DataTable</asp:ListItem>
                <asp:ListItem>DataSetInfo</asp:ListItem>
                <asp:ListItem>TransitInfo</asp:ListItem>
                <asp:ListItem>其他</asp:ListItem>
            </asp:DropDownList></td></tr>
            <tr><td>输出</td><td><asp:TextBox ID="TbClassOutput" runat="server" TextMode="MultiLine" Rows="3" Columns="50" /></td></tr>
            <tr><td>错误</td><td><asp:TextBox ID="TbErr" runat="server" TextMode="MultiLine" Rows="3" Columns="50" /></td></tr>
        </table>
        <asp:Button ID="BtSave" runat="server" Text="保存" OnClick="BtSaveClick" ValidationGroup="save" />
        <asp:Button ID="BtC" runat="server" Text="关闭" OnClick="BtCClick" CausesValidation="false" />
    </div>
    <asp:Literal ID="Literal1" runat="server" EnableViewState="false" />
</div>
</form>
</body>
</html>
