<%@ Page Language="C#" AutoEventWireup="true" CodeBehind="FirstLogin.aspx.cs" Inherits="Web.share.FirstLogin" %>
<%@ Register Src="~/share/Foot.ascx" TagPrefix="uc" TagName="Foot" %>
<!DOCTYPE html>
<html>
<head id="Head1" runat="server">
    <meta charset="utf-8" />
    <title>首次登录</title>
    <link rel="stylesheet" href="/css/site.css" />
    <script src="/js/login.js"></script>
</head>
<body>
    <form id="form1" runat="server">
        <div class="head">
            <span class="title"><asp:Label ID="biaoti" runat="server" /></span>
            <span class="who"><asp:Label ID="lbStaffinfo" runat="server" /></span>
        </div>
        <h3 style="margin:16px">首次登录：请修改密码并确认个人信息</h3>
        <table class="form">
            <tr><td>人员编号</td><td><asp:Label ID="lbEditLoginId" runat="server" /></td></tr>
            <tr><td>姓名</td><td><asp:Label ID="lbEditName" runat="server" /></td></tr>
            <tr><td>所属机构</td><td><asp:Label ID="lbDepartment" runat="server" /></td></tr>
            <tr><td>登录名</td><td><asp:TextBox ID="tbEditLoginName" runat="server" MaxLength="50" />
                <asp:RequiredFieldValidator ID="RequiredFieldValidator8" runat="server" ControlToValidate="tbEditLoginName" ErrorMessage="请输入登录名" Display="Dynamic" CssClass="err" />
                <asp:RegularExpressionValidator ID="RegularExpressionValidator5" runat="server" ControlToValidate="tbEditLoginName" ValidationExpression="^[^'&quot;&lt;&gt;;|\\]{2,50}$" ErrorMessage="登录名为 2-50 位，不含引号、尖括号、分号、竖线、反斜杠" Display="Dynamic" CssClass="err" /></td></tr>
            <tr><td>新密码</td><td><asp:TextBox ID="tbPassword" runat="server" TextMode="Password" MaxLength="100" />
                至少 8 位，含大写字母、小写字母、数字、其他字符中的 <asp:Label ID="lbPsdL" runat="server" /> 种</td></tr>
            <tr><td>重复新密码</td><td><asp:TextBox ID="tbPasswordRepeat" runat="server" TextMode="Password" MaxLength="100" /></td></tr>
            <tr><td>电话</td><td><asp:TextBox ID="tbTel" runat="server" MaxLength="20" />
                <asp:RequiredFieldValidator ID="RequiredFieldValidator1" runat="server" ControlToValidate="tbTel" ErrorMessage="请输入电话" Display="Dynamic" CssClass="err" />
                <asp:RegularExpressionValidator ID="RegularExpressionValidator15" runat="server" ControlToValidate="tbTel" ValidationExpression="^[0-9+\- ]{5,20}$" ErrorMessage="电话格式不对" Display="Dynamic" CssClass="err" /></td></tr>
            <tr><td>邮箱</td><td><asp:TextBox ID="tbEditEmail" runat="server" MaxLength="100" />
                <asp:RequiredFieldValidator ID="RequiredFieldValidator2" runat="server" ControlToValidate="tbEditEmail" ErrorMessage="请输入邮箱" Display="Dynamic" CssClass="err" />
                <asp:RegularExpressionValidator ID="RegularExpressionValidator14" runat="server" ControlToValidate="tbEditEmail" ValidationExpression="^[^@\s]+@[^@\s]+\.[^@\s]+$" ErrorMessage="邮箱格式不对" Display="Dynamic" CssClass="err" /></td></tr>
            <tr><td><asp:Label ID="lbEditId" runat="server" Visible="false" /></td>
                <td><asp:Button ID="btSubmit" runat="server" Text="提交" OnClick="BtSubmitClick"
                    OnClientClick="if (!LsLogin.change('tbPassword', 'tbPasswordRepeat', 'HfPsdL', 'HfStaffId')) return false;" /></td></tr>
        </table>
        <asp:HiddenField ID="HfStaffId" runat="server" />
        <asp:HiddenField ID="HfPsdL" runat="server" />
        <uc:Foot ID="foot1" runat="server" />
    </form>
</body>
</html>
