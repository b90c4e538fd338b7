<%@ Page Language="C#" AutoEventWireup="true" CodeBehind="LChannel.aspx.cs" Inherits="Web.cms.LChannel" %>
<!DOCTYPE html>
<html>
<head id="Head1" runat="server"><meta charset="utf-8" /><title>栏目管理</title><link rel="stylesheet" href="/css/site.css" />
<style>.mask{display:none;position:fixed;left:0;top:0;width:100%;height:100%;background:#000;opacity:.3}.dlg{display:none;position:absolute;left:10%;top:30px;width:75%;background:#fff;border:1px solid #888;padding:10px}
.tree{float:left;width:200px;border-right:1px solid #ddd;min-height:300px}.body{margin-left:215px}</style>
<script type="text/javascript">
function doSubmit2(){document.getElementById('thisBG').style.display='block';document.getElementById('showMask').style.display='block';}
function btnclose(){document.getElementById('thisBG').style.display='none';document.getElementById('showMask').style.display='none';}
</script>
</head>
<body>
<form id="form1" runat="server">
<div class="tree">
    <asp:TreeView ID="TreeView2" runat="server" ShowLines="true" OnSelectedNodeChanged="TreeView2SelectedNodeChanged" />
</div>
<div class="body">
    <h4>当前栏目：<asp:Label ID="LbChannelNameManager" runat="server" /></h4>
    <asp:GridView ID="GvChannel" runat="server" AutoGenerateColumns="false" OnRowCreated="GvChannelRowCreated" OnRowDeleting="GvChannelRowDeleting" OnRowCommand="GridView1RowCommand">
        <Columns>
            <asp:BoundField DataField="id" HeaderText="id" />
            <asp:BoundField DataField="channelname" HeaderText="栏目名称" />
            <asp:BoundField DataField="channelcode" HeaderText="栏目编码" />
            <asp:BoundField DataField="grade" HeaderText="级别" />
            <asp:BoundField DataField="flag" HeaderText="可有下级" />
            <asp:TemplateField HeaderText="操作"><ItemTemplate>
                <asp:LinkButton ID="LbtEdit" runat="server" CommandName="xiugai" CommandArgument='<%# Eval("id") %>' Text="修改" CausesValidation="false" />
                <asp:LinkButton ID="LbtGenerate" runat="server" CommandName="shengcheng" CommandArgument='<%# Eval("id") %>' Text="生成页面" CausesValidation="false" />
                <asp:LinkButton ID="LbtDel" runat="server" CommandName="Delete" Text="删除" CausesValidation="false" OnClientClick="return confirm('删除该栏目？');" />
            </ItemTemplate></asp:TemplateField>
        </Columns>
    </asp:GridView>
    <div id="DivList" runat="server" visible="false">
        <h4><span id="SpanChildChannel" runat="server">下级栏目</span></h4>
        <asp:Label ID="LbOrder" runat="server" Visible="false" />
        <asp:GridView ID="GridView1" runat="server" AutoGenerateColumns="false" OnRowCreated="GridView1RowCreated" OnRowDeleting="GridView1RowDeleting" OnRowCommand="GridView1RowCommand" OnSelectedIndexChanging="GridView1SelectedIndexChanging">
            <Columns>
                <asp:BoundField DataField="id" HeaderText="id" />
                <asp:BoundField DataField="xuhao" HeaderText="序号" />
                <asp:BoundField DataField="channelname" HeaderText="栏目名称" />
                <asp:BoundField DataField="channelcode" HeaderText="栏目编码" />
                <asp:BoundField DataField="flag" HeaderText="可有下级" />
                <asp:TemplateField HeaderText="排序"><ItemTemplate>
                    <asp:LinkButton ID="LinkButton1" runat="server" CommandName="Select" Text="上移" OnClick="LinkButton1Click" CausesValidation="false" />
                    <asp:LinkButton ID="LinkButton2" runat="server" CommandName="Select" Text="下移" OnClick="LinkButton2Click" CausesValidation="false" />
                </ItemTemplate></asp:TemplateField>
                <asp:TemplateField HeaderText="操作"><ItemTemplate>
                    <asp:LinkButton ID="LbtEdit" runat="server" CommandName="xiugai" CommandArgument='<%# Eval("id") %>' Text="修改" CausesValidation="false" />
                    <asp:LinkButton ID="LbtGenerate" runat="server" CommandName="shengcheng" CommandArgument='<%# Eval("id") %>' Text="生成页面" CausesValidation="false" />
                    <asp:LinkButton ID="LbtDel" runat="server" CommandName="Delete" Text="删除" CausesValidation="false" OnClientClick="return confirm('删除该栏目？');" />
                </ItemTemplate></asp:TemplateField>
            </Columns>
        </asp:GridView>
    </div>
    <div id="add" runat="server">
        <h4>在“<asp:Label ID="LbChannelName" runat="server" />”下添加栏目</h4>
        栏目名称 <asp:TextBox ID="TbChannelName" runat="server" MaxLength="50" />
        栏目编码 <asp:TextBox ID="TbChannelCode" runat="server" MaxLength="50" />
        <asp:CheckBox ID="CbFlag" runat="server" Text="可有下级栏目" />
        <asp:Button ID="BtAdd" runat="server" Text="添加" OnClick="BtAddClick" CausesValidation="false" />
    </div>
</div>
<div id="thisBG" runat="server" class="mask"></div>
<div id="showMask" runat="server" class="dlg">
    <asp:Label ID="LbId" runat="server" style="display:none" />
    <div id="DivIndex" runat="server" visible="false">
        首页模板 <asp:DropDownList ID="DdlTemplateIndex" runat="server" />
        <asp:Button ID="BtEditIndex" runat="server" Text="保存" OnClick="BtEditIndexClick" CausesValidation="false" />
    </div>
    <table id="TbChannel" runat="server" class="form">
        <tr><td>栏目名称</td><td><asp:TextBox ID="TbChannelNameEdit" runat="server" MaxLength="50" /></td></tr>
        <tr><td>可有下级</td><td><asp:RadioButtonList ID="RbtFlag" runat="server" RepeatDirection="Horizontal" RepeatLayout="Flow">
            <asp:ListItem Value="是">是</asp:ListItem>
            <asp:ListItem Value="否">否</asp:ListItem>
        </asp:RadioButtonList></td></tr>
        <tr><td>栏目模板</td><td><asp:DropDownList ID="DdlChannelTemplate" runat="server" /></td></tr>
        <tr><td>内容模板</td><td><asp:DropDownList ID="DdlContentTemplate" runat="server" /></td></tr>
        <tr><td>页面标题</td><td><asp:TextBox ID="TbPageTitle" runat="server" Width="400" />
            <asp:RegularExpressionValidator ID="RegularExpressionValidator2" runat="server" ControlToValidate="TbPageTitle" ValidationExpression="^[\s\S]{0,250}$" ErrorMessage="不超过250字" Display="Dynamic" ValidationGroup="edit" /></td></tr>
        <tr><td>关键字</td><td><asp:TextBox ID="TbPageKey" runat="server" Width="400" />
            <asp:RegularExpressionValidator ID="RegularExpressionValidator1" runat="server" ControlToValidate="TbPageKey" ValidationExpression="^[\s\S]{0,250}$" ErrorMessage="不超过250字" Display="Dynamic" ValidationGroup="edit" /></td></tr>
        <tr><td>摘要</td><td><asp:TextBox ID="TbSummary" runat="server" TextMode="MultiLine" Rows="3" Width="400" />
            <asp:RegularExpressionValidator ID="RegularExpressionValidator5" runat="server" ControlToValidate="TbSummary" ValidationExpression="^[\s\S]{0,2000}$" ErrorMessage="不超过2000字" Display="Dynamic" ValidationGroup="edit" /></td></tr>
        <tr><td>栏目图片</td><td><asp:FileUpload ID="FileUpload1" runat="server" /> png 或 jpg</td></tr>
    </table>
    <p><asp:Button ID="BtEdit" runat="server" Text="保存" OnClick="BtEditClick" ValidationGroup="edit" />
    <asp:Button ID="BtC" runat="server" Text="关闭" OnClick="BtCClick" CausesValidation="false" /></p>
</div>
<asp:Literal ID="Literal1" runat="server" />
</form>
</body>
</html>
