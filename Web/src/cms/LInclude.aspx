<%@ Page Language="C#" AutoEventWireup="true" CodeBehind="LInclude.aspx.cs" Inherits="Web.cms.LInclude" %>
<!DOCTYPE html>
<html>
<head id="Head1" runat="server"><meta charset="utf-8" /><title>包含文件</title><link rel="stylesheet" href="/css/site.css" />
<style>#incText{width:95%;height:300px;font-family:monospace}</style>
</head>
<body>
<form id="form1" runat="server">
<h4>包含文件</h4>
<p>模板中用 {cms:include:文件名} 插入；head、foot 为页头、页尾。</p>
<asp:BulletedList ID="BulletedList1" runat="server" DisplayMode="LinkButton" OnClick="BulletedList1Click" />
<p>新文件名 <asp:TextBox ID="TbAdd" runat="server" MaxLength="50" />
    <asp:RequiredFieldValidator ID="RequiredFieldValidator12" runat="server" ControlToValidate="TbAdd" ErrorMessage="*" Display="Dynamic" ValidationGroup="add" />
    <asp:Button ID="BtAdd" runat="server" Text="新建" OnClick="BtAddClick" ValidationGroup="add" /></p>
<div id="DivEdit" runat="server" visible="false">
    <h4>编辑：<asp:Label ID="LbFileName" runat="server" /><asp:Label ID="LbType" runat="server" style="display:none" /></h4>
    <textarea id="incText"></textarea>
    <asp:HiddenField ID="HiddenField1" runat="server" />
    <p><asp:Button ID="BtSave" runat="server" Text="保存" OnClick="BtSaveClick" OnClientClick="document.getElementById('HiddenField1').value=document.getElementById('incText').value;" CausesValidation="false" />
    <asp:Button ID="BtFileDel" runat="server" Text="删除文件" OnClick="BtFileDelClick" CausesValidation="false" OnClientClick="return confirm('删除该文件？');" /></p>
    <script type="text/javascript">document.getElementById('incText').value='<%= System.Web.HttpUtility.JavaScriptStringEncode(InitialContent) %>';</script>
</div>
</form>
</body>
</html>
