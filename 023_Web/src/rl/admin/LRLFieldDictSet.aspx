<%@ Page Language="C#" AutoEventWireup="true" CodeBehind="LRLFieldDictSet.aspx.cs" Inherits="Web.rl.admin.LRLFieldDictSet" %>
<!DOCTYPE html>
<html>
<head id="Head1" runat="server"><meta charset="utf-8" /><title>下拉字典</title></head>
<body>
<form id="form1" runat="server">
<h4>下拉字典</h4>
<table><tr><td>
    项目<br /><asp:ListBox ID="lbList" runat="server" Rows="20" AutoPostBack="true" OnSelectedIndexChanged="LbListSelectedIndexChanged" />
</td><td>
    字典项<br /><asp:ListBox ID="lbField" runat="server" Rows="20" /><br />
    <asp:Button ID="btDel" runat="server" Text="删除" OnClick="BtDelClick" CausesValidation="false" OnClientClick="return confirm('删除选中的字典项？');" />
    <asp:Button ID="btEdit" runat="server" Text="修改" OnClick="BtEditClick" CausesValidation="false" />
    <asp:Button ID="btAdd" runat="server" Text="添加" OnClick="BtAddClick" CausesValidation="false" />
    <div id="divEdit" runat="server" visible="false"><asp:TextBox ID="tbEdit" runat="server" /><asp:RequiredFieldValidator ID="RequiredFieldValidator1" runat="server" ControlToValidate="tbEdit" Display="Dynamic" ErrorMessage="必填" ValidationGroup="edit" /> <asp:Button ID="btEditSub" runat="server" Text="保存修改" OnClick="BtEditSubClick" ValidationGroup="edit" /></div>
    <div id="divAdd" runat="server" visible="false"><asp:TextBox ID="tbAdd" runat="server" /><asp:RequiredFieldValidator ID="RequiredFieldValidator2" runat="server" ControlToValidate="tbAdd" Display="Dynamic" ErrorMessage="必填" ValidationGroup="add" /> <asp:Button ID="btAddSub" runat="server" Text="保存添加" OnClick="BtAddSubClick" ValidationGroup="add" /></div>
</td></tr><tr><td id="allowpage" runat="server" colspan="2"></td></tr></table>
</form>
</body>
</html>
