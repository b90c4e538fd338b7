<%@ Page Language="C#" AutoEventWireup="true" CodeBehind="LContent.aspx.cs" Inherits="Web.cms.LContent" %>
<!DOCTYPE html>
<html>
<head id="Head1" runat="server"><meta charset="utf-8" /><title>内容管理</title><link rel="stylesheet" href="/css/site.css" />
<style>.mask{display:none;position:fixed;left:0;top:0;width:100%;height:100%;background:#000;opacity:.3}.dlg{display:none;position:absolute;left:5%;top:20px;width:85%;background:#fff;border:1px solid #888;padding:10px}
.tree{float:left;width:200px;border-right:1px solid #ddd;min-height:300px}.body{margin-left:215px}#editor{border:1px solid #aaa;min-height:200px;padding:4px}</style>
<script type="text/javascript" src="/js/editor.js"></script>
<script type="text/javascript">
function doSubmit2(){document.getElementById('thisBG').style.display='block';document.getElementById('showMask').style.display='block';}
function btnclose(){document.getElementById('thisBG').style.display='none';document.getElementById('showMask').style.display='none';}
</script>
</head>
<body>
<form id="form1" runat="server">
<div class="tree">
    <asp:TreeView ID="TreeView2" runat="server" ShowLines="true" OnSelectedNodeChanged="TreeView2SelectedNodeChanged" />
    <p>选择没有下级的栏目管理其内容。</p>
</div>
<div class="body">
    <h4>栏目：<asp:Label ID="LbChannelNameManager" runat="server" /><asp:Label ID="LbChannelValue" runat="server" style="display:none" /></h4>
    <asp:Label ID="LbOrder" runat="server" Visible="false" />
    <div id="DivList" runat="server" visible="false">
        <p><asp:LinkButton ID="LbtAdd" runat="server" Text="添加内容" OnClick="LbtAddClick" CausesValidation="false" /></p>
        <asp:GridView ID="GridView1" runat="server" AutoGenerateColumns="false" OnRowCreated="GridView1RowCreated" OnRowDeleting="GridView1RowDeleting" OnRowCommand="GridView1RowCommand" OnSelectedIndexChanging="GridView1SelectedIndexChanging">
            <Columns>
                <asp:BoundField DataField="id" HeaderText="id" />
                <asp:BoundField DataField="xuhao" HeaderText="序号" />
                <asp:BoundField DataField="title" HeaderText="标题" />
                <asp:BoundField DataField="addusername" HeaderText="发布人" />
                <asp:BoundField DataField="adddate" HeaderText="日期" DataFormatString="{0:yyyy-MM-dd}" />
                <asp:BoundField DataField="istop" HeaderText="置顶" />
                <asp:BoundField DataField="isrecommend" HeaderText="推荐" />
                <asp:BoundField DataField="ishot" HeaderText="热门" />
                <asp:TemplateField HeaderText="排序"><ItemTemplate>
                    <asp:LinkButton ID="LinkButton1" runat="server" CommandName="Select" Text="上移" OnClick="LinkButton1Click" CausesValidation="false" />
                    <asp:LinkButton ID="LinkButton2" runat="server" CommandName="Select" Text="下移" OnClick="LinkButton2Click" CausesValidation="false" />
                </ItemTemplate></asp:TemplateField>
                <asp:TemplateField HeaderText="操作"><ItemTemplate>
                    <asp:LinkButton ID="LbtEdit" runat="server" CommandName="xiugai" CommandArgument='<%# Eval("id") %>' Text="修改" CausesValidation="false" />
                    <asp:LinkButton ID="LbtGenerate" runat="server" CommandName="shengcheng" CommandArgument='<%# Eval("id") %>' Text="生成页面" CausesValidation="false" />
                    <asp:LinkButton ID="LbtDel" runat="server" CommandName="Delete" Text="删除" CausesValidation="false" OnClientClick="return confirm('删除该内容？');" />
                </ItemTemplate></asp:TemplateField>
            </Columns>
        </asp:GridView>
    </div>
</div>
<div id="thisBG" runat="server" class="mask"></div>
<div id="showMask" runat="server" class="dlg">
    <asp:Label ID="LbId" runat="server" style="display:none" />
    <table class="form">
        <tr><td>标题</td><td><asp:TextBox ID="TbTitle" runat="server" Width="500" />
            <asp:RequiredFieldValidator ID="RequiredFieldValidator12" runat="server" ControlToValidate="TbTitle" ErrorMessage="*" Display="Dynamic" ValidationGroup="save" />
            <asp:RegularExpressionValidator ID="RegularExpressionValidator4" runat="server" ControlToValidate="TbTitle" ValidationExpression="^[\s\S]{0,255}$" ErrorMessage="不超过255字" Display="Dynamic" ValidationGroup="save" /></td></tr>
        <tr><td>正文</td><td><div id="editor" contenteditable="true"></div><asp:HiddenField ID="HiddenField1" runat="server" /></td></tr>
        <tr><td>页面标题</td><td><asp:TextBox ID="TbPageTitle" runat="server" Width="500" />
            <asp:RegularExpressionValidator ID="RegularExpressionValidator2" runat="server" ControlToValidate="TbPageTitle" ValidationExpression="^[\s\S]{0,250}$" ErrorMessage="不超过250字" Display="Dynamic" ValidationGroup="save" /></td></tr>
        <tr><td>关键字</td><td><asp:TextBox ID="TbPageKey" runat="server" Width="500" />
            <asp:RegularExpressionValidator ID="RegularExpressionValidator1" runat="server" ControlToValidate="TbPageKey" ValidationExpression="^[\s\S]{0,255}$" ErrorMessage="不超过255字" Display="Dynamic" ValidationGroup="save" /></td></tr>
        <tr><td>摘要</td><td><asp:TextBox ID="TbSummary" runat="server" TextMode="MultiLine" Rows="3" Width="500" />
            <asp:RegularExpressionValidator ID="RegularExpressionValidator5" runat="server" ControlToValidate="TbSummary" ValidationExpression="^[\s\S]{0,2000}$" ErrorMessage="不超过2000字" Display="Dynamic" ValidationGroup="save" /></td></tr>
        <tr><td>图片</td><td><asp:FileUpload ID="FileUpload1" runat="server" /> png 或 jpg</td></tr>
        <tr><td>标记</td><td><asp:CheckBox ID="CbIsTop" runat="server" Text="置顶" /> <asp:CheckBox ID="CbIsRecommend" runat="server" Text="推荐" /> <asp:CheckBox ID="CbIsHot" runat="server" Text="热门" /></td></tr>
    </table>
    <p><asp:Button ID="BtSave" runat="server" Text="保存" OnClick="BtSaveClick" ValidationGroup="save" />
    <asp:Button ID="BtC" runat="server" Text="关闭" OnClick="BtCClick" CausesValidation="false" /></p>
</div>
<script type="text/javascript">LsEditor.init('editor', 'HiddenField1', '<%= System.Web.HttpUtility.JavaScriptStringEncode(InitialContent) %>', 'cms');</script>
<asp:Literal ID="Literal1" runat="server" />
</form>
</body>
</html>
