<%@ Page Language="C#" AutoEventWireup="true" CodeBehind="LProject.aspx.cs" Inherits="Web.dev.LProject" %>
<!DOCTYPE html>
<html>
<head id="Head1" runat="server"><meta charset="utf-8" /><title>项目管理</title>
<style> .tree { float: left; width: 220px; } .body { margin-left: 230px; } </style>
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
    <div id="DivAdd" runat="server">
        在 <asp:Label ID="LbProjectNameManager" runat="server" /> 下新增：
        <asp:TextBox ID="TbName" runat="server" MaxLength="50" />
        <asp:Button ID="BtAdd" runat="server" Text="添加" OnClick="BtAddClick" />
    </div>
    <div id="divSearch" runat="server">
        <asp:TextBox ID="tbSearch" runat="server" /> <asp:Button ID="BtSearch" runat="server" Text="搜索" OnClick="BtSearchClick" />
    </div>
    <div id="DivList" runat="server">
        <asp:GridView ID="GridView1" runat="server" AutoGenerateColumns="false"
            OnRowCreated="GridView1RowCreated" OnRowDeleting="GridView1RowDeleting" OnSelectedIndexChanging="GridView1SelectedIndexChanging"
            OnRowEditing="GridView1RowEditing" OnRowCancelingEdit="GridView1RowCancelingEdit" OnRowUpdating="GridView1RowUpdating">
            <Columns>
                <asp:BoundField DataField="id" HeaderText="id" ReadOnly="true" />
                <asp:BoundField DataField="xuhao" HeaderText="序号" ReadOnly="true" />
                <asp:TemplateField HeaderText="名称">
                    <ItemTemplate><%# Eval("projectname") %></ItemTemplate>
                    <EditItemTemplate><asp:TextBox ID="TbProjectNameE" runat="server" Text='<%# Eval("projectname") %>' MaxLength="50" /></EditItemTemplate>
                </asp:TemplateField>
                <asp:TemplateField HeaderText="排序">
                    <ItemTemplate>
                        <asp:LinkButton ID="LinkButton1" runat="server" CommandName="Select" Text="上移" OnClick="LinkButton1Click" />
                        <asp:LinkButton ID="LinkButton2" runat="server" CommandName="Select" Text="下移" OnClick="LinkButton2Click" />
                    </ItemTemplate>
                </asp:TemplateField>
                <asp:CommandField ShowEditButton="true" EditText="修改" UpdateText="更新" CancelText="取消" />
                <asp:TemplateField HeaderText="删除">
                    <ItemTemplate><asp:LinkButton ID="LbtDel" runat="server" CommandName="Delete" Text="删除" OnClientClick="return confirm('确定删除？');" /></ItemTemplate>
                </asp:TemplateField>
            </Columns>
        </asp:GridView>
    </div>
</div>
</form>
</body>
</html>
