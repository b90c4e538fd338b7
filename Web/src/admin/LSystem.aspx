<%@ Page Language="C#" AutoEventWireup="true" CodeBehind="LSystem.aspx.cs" Inherits="Web.admin.LSystem" %>
<!DOCTYPE html>
<html>
<head id="Head1" runat="server"><meta charset="utf-8" /><title>系统设置</title></head>
<body>
<form id="form1" runat="server">
<p><asp:Label ID="lbCompany" runat="server" /> <asp:LinkButton ID="lbxieyi" runat="server" Text="软件许可协议" OnClick="LbXieyiClick" CausesValidation="false" /></p>
<table>
    <tr><td>联系部门</td><td><asp:TextBox ID="tbDepartment" runat="server" />
        <asp:RegularExpressionValidator ID="RegularExpressionValidator1" runat="server" ControlToValidate="tbDepartment" ValidationGroup="sys" ValidationExpression="^.{0,50}$" Display="Dynamic" ErrorMessage="50字以内" /></td></tr>
    <tr><td>联系电话</td><td><asp:TextBox ID="tbTel" runat="server" />
        <asp:RegularExpressionValidator ID="RegularExpressionValidator2" runat="server" ControlToValidate="tbTel" ValidationGroup="sys" ValidationExpression="^[0-9+\-\s]{0,30}$" Display="Dynamic" ErrorMessage="电话格式不对" /></td></tr>
    <tr><td>联系邮箱</td><td><asp:TextBox ID="tbEmail" runat="server" />
        <asp:RegularExpressionValidator ID="RegularExpressionValidator3" runat="server" ControlToValidate="tbEmail" ValidationGroup="sys" ValidationExpression="^(\w+([-+.']\w+)*@\w+([-.]\w+)*\.\w+([-.]\w+)*)?$" Display="Dynamic" ErrorMessage="邮箱格式不对" />
        <asp:RegularExpressionValidator ID="RegularExpressionValidator5" runat="server" ControlToValidate="tbEmail" ValidationGroup="sys" ValidationExpression="^.{0,50}$" Display="Dynamic" ErrorMessage="50字以内" /></td></tr>
    <tr><td>备案号</td><td><asp:TextBox ID="tbBeian" runat="server" />
        <asp:RegularExpressionValidator ID="RegularExpressionValidator9" runat="server" ControlToValidate="tbBeian" ValidationGroup="sys" ValidationExpression="^.{0,50}$" Display="Dynamic" ErrorMessage="50字以内" /></td></tr>
    <tr><td>上传文件夹</td><td><asp:TextBox ID="tbDir" runat="server" /> <asp:CheckBox ID="cbDir" runat="server" Text="修改文件夹（移动已上传的文件）" />
        <asp:RegularExpressionValidator ID="RegularExpressionValidator10" runat="server" ControlToValidate="tbDir" ValidationGroup="sys" ValidationExpression="^[0-9A-Za-z_]{0,30}$" Display="Dynamic" ErrorMessage="字母、数字或下划线" /></td></tr>
    <tr><td>密码错误次数限制</td><td><asp:TextBox ID="tbPasswordTest" runat="server" Width="60" />
        <asp:RequiredFieldValidator ID="RequiredFieldValidator1" runat="server" ControlToValidate="tbPasswordTest" ValidationGroup="sys" Display="Dynamic" ErrorMessage="必填" />
        <asp:RegularExpressionValidator ID="RegularExpressionValidator6" runat="server" ControlToValidate="tbPasswordTest" ValidationGroup="sys" ValidationExpression="^[0-9]{1,3}$" Display="Dynamic" ErrorMessage="请填数字" /></td></tr>
    <tr><td>密码强度</td><td><asp:RadioButtonList ID="rblPsdGrade" runat="server" RepeatDirection="Horizontal">
        <asp:ListItem Value="1">1种字符</asp:ListItem><asp:ListItem Value="2">2种字符</asp:ListItem><asp:ListItem Value="3">3种字符</asp:ListItem><asp:ListItem Value="4">4种字符</asp:ListItem></asp:RadioButtonList></td></tr>
    <tr><td>人员登录日志保留条数</td><td><asp:TextBox ID="tbStaffLoginNum" runat="server" Width="60" />
        <asp:RequiredFieldValidator ID="RequiredFieldValidator2" runat="server" ControlToValidate="tbStaffLoginNum" ValidationGroup="sys" Display="Dynamic" ErrorMessage="必填" />
        <asp:RegularExpressionValidator ID="RegularExpressionValidator7" runat="server" ControlToValidate="tbStaffLoginNum" ValidationGroup="sys" ValidationExpression="^[0-9]{1,6}$" Display="Dynamic" ErrorMessage="请填数字" /></td></tr>
    <tr><td>管理员登录日志保留条数</td><td><asp:TextBox ID="tbManagerLoginNum" runat="server" Width="60" />
        <asp:RequiredFieldValidator ID="RequiredFieldValidator3" runat="server" ControlToValidate="tbManagerLoginNum" ValidationGroup="sys" Display="Dynamic" ErrorMessage="必填" />
        <asp:RegularExpressionValidator ID="RegularExpressionValidator8" runat="server" ControlToValidate="tbManagerLoginNum" ValidationGroup="sys" ValidationExpression="^[0-9]{1,6}$" Display="Dynamic" ErrorMessage="请填数字" /></td></tr>
    <tr><td>登录页样式</td><td><asp:RadioButtonList ID="rblDefaultStyle_w" runat="server" RepeatDirection="Horizontal">
        <asp:ListItem Value="0">样式0</asp:ListItem><asp:ListItem Value="1">样式1（含公告）</asp:ListItem><asp:ListItem Value="2">样式2</asp:ListItem><asp:ListItem Value="3">样式3（自定LOGO与背景）</asp:ListItem></asp:RadioButtonList></td></tr>
    <tr><td></td><td><asp:Button ID="btxiugai" runat="server" Text="保存" OnClick="BtXiugaiClick" ValidationGroup="sys" /></td></tr>
</table>
<table id="tbIC" runat="server">
    <tr><td>起始IP</td><td><asp:TextBox ID="tbIcstar1" runat="server" Width="40" /><asp:RequiredFieldValidator ID="RequiredFieldValidator15" runat="server" ControlToValidate="tbIcstar1" ValidationGroup="ic" Display="Dynamic" ErrorMessage="*" /><asp:RangeValidator ID="RangeValidator9" runat="server" ControlToValidate="tbIcstar1" ValidationGroup="ic" MinimumValue="0" MaximumValue="255" Type="Integer" Display="Dynamic" ErrorMessage="0-255" /> . <asp:TextBox ID="tbIcstar2" runat="server" Width="40" /><asp:RequiredFieldValidator ID="RequiredFieldValidator16" runat="server" ControlToValidate="tbIcstar2" ValidationGroup="ic" Display="Dynamic" ErrorMessage="*" /><asp:RangeValidator ID="RangeValidator10" runat="server" ControlToValidate="tbIcstar2" ValidationGroup="ic" MinimumValue="0" MaximumValue="255" Type="Integer" Display="Dynamic" ErrorMessage="0-255" /> . <asp:TextBox ID="tbIcstar3" runat="server" Width="40" /><asp:RequiredFieldValidator ID="RequiredFieldValidator17" runat="server" ControlToValidate="tbIcstar3" ValidationGroup="ic" Display="Dynamic" ErrorMessage="*" /><asp:RangeValidator ID="RangeValidator11" runat="server" ControlToValidate="tbIcstar3" ValidationGroup="ic" MinimumValue="0" MaximumValue="255" Type="Integer" Display="Dynamic" ErrorMessage="0-255" /> . <asp:TextBox ID="tbIcstar4" runat="server" Width="40" /><asp:RequiredFieldValidator ID="RequiredFieldValidator18" runat="server" ControlToValidate="tbIcstar4" ValidationGroup="ic" Display="Dynamic" ErrorMessage="*" /><asp:RangeValidator ID="RangeValidator12" runat="server" ControlToValidate="tbIcstar4" ValidationGroup="ic" MinimumValue="0" MaximumValue="255" Type="Integer" Display="Dynamic" ErrorMessage="0-255" /></td></tr>
    <tr><td>结束IP</td><td><asp:TextBox ID="tbIcend1" runat="server" Width="40" /><asp:RequiredFieldValidator ID="RequiredFieldValidator19" runat="server" ControlToValidate="tbIcend1" ValidationGroup="ic" Display="Dynamic" ErrorMessage="*" /><asp:RangeValidator ID="RangeValidator13" runat="server" ControlToValidate="tbIcend1" ValidationGroup="ic" MinimumValue="0" MaximumValue="255" Type="Integer" Display="Dynamic" ErrorMessage="0-255" /> . <asp:TextBox ID="tbIcend2" runat="server" Width="40" /><asp:RequiredFieldValidator ID="RequiredFieldValidator20" runat="server" ControlToValidate="tbIcend2" ValidationGroup="ic" Display="Dynamic" ErrorMessage="*" /><asp:RangeValidator ID="RangeValidator14" runat="server" ControlToValidate="tbIcend2" ValidationGroup="ic" MinimumValue="0" MaximumValue="255" Type="Integer" Display="Dynamic" ErrorMessage="0-255" /> . <asp:TextBox ID="tbIcend3" runat="server" Width="40" /><asp:RequiredFieldValidator ID="RequiredFieldValidator21" runat="server" ControlToValidate="tbIcend3" ValidationGroup="ic" Display="Dynamic" ErrorMessage="*" /><asp:RangeValidator ID="RangeValidator15" runat="server" ControlToValidate="tbIcend3" ValidationGroup="ic" MinimumValue="0" MaximumValue="255" Type="Integer" Display="Dynamic" ErrorMessage="0-255" /> . <asp:TextBox ID="tbIcend4" runat="server" Width="40" /><asp:RequiredFieldValidator ID="RequiredFieldValidator22" runat="server" ControlToValidate="tbIcend4" ValidationGroup="ic" Display="Dynamic" ErrorMessage="*" /><asp:RangeValidator ID="RangeValidator16" runat="server" ControlToValidate="tbIcend4" ValidationGroup="ic" MinimumValue="0" MaximumValue="255" Type="Integer" Display="Dynamic" ErrorMessage="0-255" /></td></tr>
    <tr><td></td><td><asp:Button ID="btIc" runat="server" Text="保存IC客户端IP段" OnClick="BtIcClick" ValidationGroup="ic" /></td></tr>
</table>
<table>
    <tr><td>样式3 LOGO（png）</td><td><asp:FileUpload ID="FileUpload1" runat="server" /> <asp:Button ID="updateLogo" runat="server" Text="上传" OnClick="UpdateLogoClick" CausesValidation="false" /></td></tr>
    <tr><td>样式3 背景（jpg）</td><td><asp:FileUpload ID="FileUpload2" runat="server" /> <asp:Button ID="updatebg" runat="server" Text="上传" OnClick="UpdateBgClick" CausesValidation="false" /></td></tr>
</table>
</form>
</body>
</html>
