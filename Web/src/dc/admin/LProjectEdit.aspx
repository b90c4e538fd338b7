<%@ Page Language="C#" AutoEventWireup="true" CodeBehind="LProjectEdit.aspx.cs" Inherits="Web.dc.admin.LProjectEdit" %>
<!DOCTYPE html>
<html>
<head id="Head1" runat="server"><meta charset="utf-8" /><title>调查问卷</title><link rel="stylesheet" href="/css/site.css" /></head>
<body>
<form id="form1" runat="server">
<h4>修改问题：<asp:Label ID="lbTitle" runat="server" /> <asp:Label ID="lbTitleid" runat="server" Visible="false" /> <asp:Label ID="lbProjectid" runat="server" Visible="false" /></h4>
<table class="form">
    <tr><td>问题</td><td><asp:TextBox ID="tbAddField" runat="server" Width="400" />
        <asp:RequiredFieldValidator ID="RequiredFieldValidator1" runat="server" ControlToValidate="tbAddField" ValidationGroup="p" Display="Dynamic" ErrorMessage="*" /></td></tr>
    <tr><td>类型</td><td><asp:Label ID="lbType" runat="server" /></td></tr>
    <tr><td>必答</td><td><asp:RadioButtonList ID="rblNecessary" runat="server" RepeatDirection="Horizontal" RepeatLayout="Flow">
        <asp:ListItem Value="是">是</asp:ListItem>
        <asp:ListItem Value="否" Selected="True">否</asp:ListItem>
    </asp:RadioButtonList> 允许与他人答案重复 <asp:RadioButtonList ID="rblRepeat" runat="server" RepeatDirection="Horizontal" RepeatLayout="Flow">
        <asp:ListItem Value="是" Selected="True">是</asp:ListItem>
        <asp:ListItem Value="否">否</asp:ListItem>
    </asp:RadioButtonList></td></tr>
    <tr><td>说明</td><td><asp:TextBox ID="tbRemarks" runat="server" Width="400" /></td></tr>
    <tr><td></td><td><asp:Button ID="btAddProject" runat="server" Text="保存问题" OnClick="BtAddProjectClick" ValidationGroup="p" /> <asp:Label ID="lbAddMessage" runat="server" /></td></tr>
</table>
<asp:Panel ID="PlItems" runat="server" Visible="false">
    <p>选项：</p>
    <asp:DataList ID="DataList1" runat="server" OnItemCommand="DataList1ItemCommand"><ItemTemplate><asp:Label ID="lbItemId" runat="server" Text='<%# Eval("lbItemId") %>' Visible="false" /><asp:Label ID="lbItem" runat="server" Text='<%# Eval("lbItem") %>' Visible="false" />
            <%# Eval("id") %>. <asp:TextBox ID="tbItem" runat="server" Text='<%# Eval("tbItem") %>' /> <asp:LinkButton ID="lbtSave" runat="server" CommandName="save" Text="保存（清空则删除）" CausesValidation="false" /></ItemTemplate></asp:DataList>
    <asp:Button ID="btAddItem" runat="server" Text="增加选项" OnClick="BtAddItemClick" CausesValidation="false" />
</asp:Panel>
<asp:Panel ID="plMatrix" runat="server" Visible="false">
    <p>矩阵行：</p>
    <asp:DataList ID="DataListRows" runat="server" OnItemCommand="DataListRows_ItemCommand"><ItemTemplate><asp:Label ID="lbItemId" runat="server" Text='<%# Eval("lbItemId") %>' Visible="false" /><asp:Label ID="lbItem" runat="server" Text='<%# Eval("lbItem") %>' Visible="false" />
            <%# Eval("id") %>. <asp:TextBox ID="tbItem" runat="server" Text='<%# Eval("tbItem") %>' /> <asp:LinkButton ID="lbtSave" runat="server" CommandName="save" Text="保存（清空则删除）" CausesValidation="false" /></ItemTemplate></asp:DataList>
    <asp:Button ID="btMatrixRows" runat="server" Text="增加行" OnClick="BtMatrixRowsClick" CausesValidation="false" />
    <p>矩阵列：</p>
    <asp:DataList ID="DataListColumns" runat="server" OnItemCommand="DataListColumns_ItemCommand"><ItemTemplate><asp:Label ID="lbItemId" runat="server" Text='<%# Eval("lbItemId") %>' Visible="false" /><asp:Label ID="lbItem" runat="server" Text='<%# Eval("lbItem") %>' Visible="false" />
            <%# Eval("id") %>. <asp:TextBox ID="tbItem" runat="server" Text='<%# Eval("tbItem") %>' /> <asp:LinkButton ID="lbtSave" runat="server" CommandName="save" Text="保存（清空则删除）" CausesValidation="false" /></ItemTemplate></asp:DataList>
    <asp:Button ID="btMatrixColumns" runat="server" Text="增加列" OnClick="BtMatrixColumnsClick" CausesValidation="false" />
</asp:Panel>
<asp:Panel ID="plPic" runat="server" Visible="false">
    <p>图片选项：</p>
    <asp:DataList ID="DataList2" runat="server" RepeatDirection="Horizontal" OnItemCommand="DataList2ItemCommand" OnItemDataBound="DataList2_ItemDataBound">
        <ItemTemplate><div style="padding:4px"><asp:Label ID="lbPid" runat="server" Text='<%# ((System.Data.DataRowView)Container.DataItem).Row.Table.Columns.Contains("pId") ? Eval("pId") : "" %>' Visible="false" /><asp:Label ID="lbItemId" runat="server" Text='<%# ((System.Data.DataRowView)Container.DataItem).Row.Table.Columns.Contains("lbItemId") ? Eval("lbItemId") : "" %>' Visible="false" /><%# Eval("id") %>.
            <asp:ImageButton ID="imgbtn" runat="server" AlternateText='<%# ((System.Data.DataRowView)Container.DataItem).Row.Table.Columns.Contains("lbItem") ? Eval("lbItem") : Eval("itemContent") %>' CommandName="img" Width="80" CausesValidation="false" /><br />
            <asp:FileUpload ID="FileUpload1" runat="server" /> <asp:Button ID="btUp" runat="server" Text="上传" CommandName="up" CausesValidation="false" />
            <asp:Button ID="btDel" runat="server" Text="删除图片" CommandName="del" CausesValidation="false" /></div></ItemTemplate>
    </asp:DataList>
    <asp:Button ID="btAddItemPic" runat="server" Text="增加图片选项" OnClick="BtAddItemPicClick" CausesValidation="false" />
</asp:Panel>
<p><asp:Button ID="back" runat="server" Text="返回" OnClick="BackClick" CausesValidation="false" /></p>
</form>
</body>
</html>
