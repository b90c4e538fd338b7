<%@ Page Language="C#" AutoEventWireup="true" CodeBehind="PmAdd.aspx.cs" Inherits="Web.cg.show.pm.PmAdd" %>
<!DOCTYPE html>
<html>
<head id="Head1" runat="server"><meta charset="utf-8" /><title>添加实施记录</title><link rel="stylesheet" href="/css/site.css" /><script type="text/javascript">function cgSave(){var t=document.getElementById('editor');document.getElementById('HiddenField1').value=t.value;return true;}</script></head>
<body>
<form id="fom" runat="server">
    <div><asp:LinkButton ID="LinkButton2" runat="server" Text="返回实施记录" OnClick="LinkButton2_Click" CausesValidation="false" /></div>
    <h3><asp:Label ID="lbConname" runat="server" />（<asp:Label ID="lbConid" runat="server" />）</h3>
    <table>
        <tr><td>标题</td><td><asp:TextBox ID="tbTitle" runat="server" Width="300" /><asp:RequiredFieldValidator ID="RequiredFieldValidator9" runat="server" ControlToValidate="tbTitle" Display="Dynamic" ErrorMessage="请填写标题" /></td></tr>
        <tr><td>内容</td><td><textarea id="editor" rows="10" cols="60"><%= InitialContent %></textarea><asp:HiddenField ID="HiddenField1" runat="server" /></td></tr>
        <tr><td></td><td><asp:Button ID="btAddNotice" runat="server" Text="保存" OnClick="BtAddNoticeClick" OnClientClick="return cgSave();" />
            <asp:Button ID="BtGoAtt" runat="server" Text="保存并添加附件" OnClick="BtGoAttClick" OnClientClick="return cgSave();" /></td></tr>
    </table>
</form>
</body>
</html>
