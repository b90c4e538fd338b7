<%@ Page Language="C#" AutoEventWireup="true" CodeBehind="LProject.aspx.cs" Inherits="Web.dc.admin.LProject" %>
<!DOCTYPE html>
<html>
<head id="Head1" runat="server"><meta charset="utf-8" /><title>调查问卷</title><link rel="stylesheet" href="/css/site.css" /></head>
<body>
<form id="form1" runat="server">
<h4>设计问卷：<asp:Label ID="lbTitle" runat="server" /> <asp:Label ID="lbTitleid" runat="server" Visible="false" /></h4>
<table class="form">
    <tr><td>问题</td><td><asp:TextBox ID="tbAddField" runat="server" Width="400" /></td></tr>
    <tr><td>类型</td><td><asp:RadioButtonList ID="rblColumntype" runat="server" RepeatDirection="Horizontal" RepeatLayout="Flow" AutoPostBack="true" OnSelectedIndexChanged="RblColumntypeSelectedIndexChanged">
        <asp:ListItem>文本</asp:ListItem>
        <asp:ListItem Selected="True">单选</asp:ListItem>
        <asp:ListItem>复选</asp:ListItem>
        <asp:ListItem>下拉菜单</asp:ListItem>
        <asp:ListItem>图片单选</asp:ListItem>
        <asp:ListItem>图片复选</asp:ListItem>
        <asp:ListItem>矩阵单选</asp:ListItem>
        <asp:ListItem>矩阵复选</asp:ListItem>
        <asp:ListItem>日期</asp:ListItem>
    </asp:RadioButtonList></td></tr>
    <tr><td>必答</td><td><asp:RadioButtonList ID="rblNecessary" runat="server" RepeatDirection="Horizontal" RepeatLayout="Flow">
        <asp:ListItem Value="是">是</asp:ListItem>
        <asp:ListItem Value="否" Selected="True">否</asp:ListItem>
    </asp:RadioButtonList> 允许与他人答案重复 <asp:RadioButtonList ID="rblRepeat" runat="server" RepeatDirection="Horizontal" RepeatLayout="Flow">
        <asp:ListItem Value="是" Selected="True">是</asp:ListItem>
        <asp:ListItem Value="否">否</asp:ListItem>
    </asp:RadioButtonList></td></tr>
    <tr><td>说明</td><td><asp:TextBox ID="tbRemarks" runat="server" Width="400" /></td></tr>
</table>
<asp:Panel ID="PlItems" runat="server">
    <p>选项：</p>
    <asp:DataList ID="DataList1" runat="server"><ItemTemplate><%# Eval("id") %>. <asp:TextBox ID="tbItem" runat="server" Text='<%# Eval("itemContent") %>' /></ItemTemplate></asp:DataList>
    <asp:Button ID="btAddItem" runat="server" Text="增加选项" OnClick="BtAddItemClick" CausesValidation="false" />
</asp:Panel>
<asp:Panel ID="plMatrix" runat="server" Visible="false">
    <p>矩阵行：</p>
    <asp:DataList ID="DataListRows" runat="server"><ItemTemplate><%# Eval("id") %>. <asp:TextBox ID="tbItem" runat="server" Text='<%# Eval("itemContent") %>' /></ItemTemplate></asp:DataList>
    <asp:Button ID="btMatrixRows" runat="server" Text="增加行" OnClick="BtMatrixRowsClick" CausesValidation="false" />
    <p>矩阵列：</p>
    <asp:DataList ID="DataListColumns" runat="server"><ItemTemplate><%# Eval("id") %>. <asp:TextBox ID="tbItem" runat="server" Text='<%# Eval("itemContent") %>' /></ItemTemplate></asp:DataList>
    <asp:Button ID="btMatrixColumns" runat="server" Text="增加列" OnClick="BtMatrixColumnsClick" CausesValidation="false" />
</asp:Panel>
<asp:Panel ID="plPic" runat="server" Visible="false">
    <p>图片选项：</p>
    <asp:DataList ID="DataList2" runat="server" RepeatDirection="Horizontal" OnItemCommand="DataList2ItemCommand" OnItemDataBound="DataList2_ItemDataBound">
        <ItemTemplate><div style="padding:4px"><%# Eval("id") %>.
            <asp:ImageButton ID="imgbtn" runat="server" AlternateText='<%# Eval("itemContent") %>' CommandName="img" Width="80" CausesValidation="false" /><br />
            <asp:FileUpload ID="FileUpload1" runat="server" /> <asp:Button ID="btUp" runat="server" Text="上传" CommandName="up" CausesValidation="false" />
            <asp:Button ID="btDel" runat="server" Text="删除图片" CommandName="del" CausesValidation="false" /></div></ItemTemplate>
    </asp:DataList>
    <asp:Button ID="btAddItemPic" runat="server" Text="增加图片选项" OnClick="BtAddItemPicClick" CausesValidation="false" />
</asp:Panel>
<p><asp:Button ID="btAddProject" runat="server" Text="添加问题" OnClick="BtAddProjectClick" /></p>
<h4>已有问题</h4>
<asp:GridView ID="GridView1" runat="server" AutoGenerateColumns="false" OnRowDataBound="GridView1RowDataBound" OnRowCreated="GridView1RowCreated" OnSelectedIndexChanging="GridView1SelectedIndexChanging">
    <Columns>
        <asp:TemplateField>
            <HeaderTemplate><asp:CheckBox ID="CheckBox2" runat="server" AutoPostBack="true" OnCheckedChanged="CheckBox2CheckedChanged" /></HeaderTemplate>
            <ItemTemplate><asp:CheckBox ID="CheckBox1" runat="server" /></ItemTemplate>
        </asp:TemplateField>
        <asp:BoundField DataField="projectid" HeaderText="projectid" />
        <asp:TemplateField HeaderText="序号"><ItemTemplate><asp:TextBox ID="TextBox1" runat="server" Text='<%# Eval("columnorder") %>' Width="40" /></ItemTemplate></asp:TemplateField>
        <asp:BoundField DataField="projectname" HeaderText="问题" HtmlEncode="false" />
        <asp:BoundField DataField="necessary" HeaderText="必答" />
        <asp:BoundField DataField="columntype" HeaderText="类型" />
        <asp:BoundField DataField="repeat" HeaderText="不重复" />
        <asp:BoundField DataField="remarks" HeaderText="说明" />
        <asp:CommandField ShowSelectButton="true" SelectText="修改" />
    </Columns>
</asp:GridView>
<div id="divOrdernote" runat="server">修改序号后点“排序”。</div>
<p>
    <asp:Button ID="btPaixu" runat="server" Text="排序" OnClick="BtPaixuClick" CausesValidation="false" />
    <asp:Button ID="Button1" runat="server" Text="删除所选" OnClick="BtDelAllClick" CausesValidation="false" OnClientClick="return confirm('删除所选问题？');" />
    <asp:Button ID="btNext" runat="server" Text="完成设计，预览" OnClick="BtNextClick" CausesValidation="false" />
</p>
</form>
</body>
</html>
