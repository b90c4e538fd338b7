<%@ Page Language="C#" AutoEventWireup="true" CodeBehind="StaffInfo.aspx.cs" Inherits="Web.m.StaffInfo" %>
<!DOCTYPE html>
<html>
<head id="Head1" runat="server"><meta charset="utf-8" /><meta name="viewport" content="width=device-width, initial-scale=1" /><title>个人信息</title>
<link rel="stylesheet" href="/css/site.css" />
<script src="/js/login.js"></script>
<script type="text/javascript">
function psdSubmit(){var o=document.getElementById('tbOldPassword');if(o.value.length===0){alert('请输入原密码');return false;}
if(!/^[0-9A-F]{32}$/.test(o.value)){o.value=LsLogin.md5(o.value);}
return LsLogin.change('tbPassword','tbPasswordRepeat','psdGrade','tbEditLoginName');}
</script></head>
<body>
<form id="fom" runat="server">
<h3><asp:Label ID="lbbiaoti" runat="server" Text="个人信息管理" /></h3>
<asp:ImageButton ID="imgBHome" runat="server" ImageUrl="/images/blank.gif" AlternateText="首页" OnClick="ImgBHomeClick" CausesValidation="false" />
<asp:ImageButton ID="imgBExit" runat="server" ImageUrl="/images/blank.gif" AlternateText="退出" OnClick="ImgBExitClick" CausesValidation="false" />
<table>
    <tr><td>人员编号</td><td><asp:Label ID="lbEditLoginId" runat="server" /><asp:Label ID="lbEditId" runat="server" style="display:none" /></td></tr>
    <tr><td>姓名</td><td><asp:Label ID="lbEditName" runat="server" /></td></tr>
    <tr><td>所属机构</td><td><asp:Label ID="lbDepartment" runat="server" /></td></tr>
    <tr><td>帐号状态</td><td><asp:Label ID="lbEditZhuangtai" runat="server" /></td></tr>
    <tr><td>登录名</td><td><asp:TextBox ID="tbEditLoginName" runat="server" />
        <asp:RequiredFieldValidator ID="RequiredFieldValidator8" runat="server" ControlToValidate="tbEditLoginName" ValidationGroup="info" Display="Dynamic" ErrorMessage="必填" />
        <asp:RegularExpressionValidator ID="RegularExpressionValidator5" runat="server" ControlToValidate="tbEditLoginName" ValidationGroup="info" ValidationExpression="^\S{1,30}$" Display="Dynamic" ErrorMessage="30字以内，无空格" /></td></tr>
    <tr><td>电话</td><td><asp:TextBox ID="tbTel" runat="server" />
        <asp:RequiredFieldValidator ID="RequiredFieldValidator17" runat="server" ControlToValidate="tbTel" ValidationGroup="info" Display="Dynamic" ErrorMessage="必填" />
        <asp:RegularExpressionValidator ID="RegularExpressionValidator15" runat="server" ControlToValidate="tbTel" ValidationGroup="info" ValidationExpression="^[0-9+\-]{5,20}$" Display="Dynamic" ErrorMessage="电话格式不对" /></td></tr>
    <tr><td>邮箱</td><td><asp:TextBox ID="tbEditEmail" runat="server" />
        <asp:RequiredFieldValidator ID="RequiredFieldValidator18" runat="server" ControlToValidate="tbEditEmail" ValidationGroup="info" Display="Dynamic" ErrorMessage="必填" />
        <asp:RegularExpressionValidator ID="RegularExpressionValidator14" runat="server" ControlToValidate="tbEditEmail" ValidationGroup="info" ValidationExpression="^\w+([-+.']\w+)*@\w+([-.]\w+)*\.\w+([-.]\w+)*$" Display="Dynamic" ErrorMessage="邮箱格式不对" /></td></tr>
    <tr><td></td><td><asp:Button ID="btEdit" runat="server" Text="保存" OnClick="BtEditClick" ValidationGroup="info" />
        <asp:Button ID="btEditPassword" runat="server" Text="修改密码" OnClick="BtEditPasswordClick" CausesValidation="false" /></td></tr>
</table>
<asp:Panel ID="pnPassword" runat="server" Visible="false">
    <input type="hidden" id="psdGrade" value="<%= lbPsdL.Text %>" />
    <p>原密码 <asp:TextBox ID="tbOldPassword" runat="server" TextMode="Password" /></p>
    <p>新密码 <asp:TextBox ID="tbPassword" runat="server" TextMode="Password" /> （至少8位，含 <asp:Label ID="lbPsdL" runat="server" /> 种字符）</p>
    <p>重复密码 <asp:TextBox ID="tbPasswordRepeat" runat="server" TextMode="Password" /></p>
    <p><asp:Button ID="btSubmit" runat="server" Text="确定" OnClick="BtSubmitClick" CausesValidation="false" OnClientClick="return psdSubmit();" />
        <asp:Label ID="lbPsdErr" runat="server" ForeColor="Red" /></p>
</asp:Panel>
</form>
</body>
</html>
