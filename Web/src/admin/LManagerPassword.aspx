<%@ Page Language="C#" AutoEventWireup="true" CodeBehind="LManagerPassword.aspx.cs" Inherits="Web.admin.LManagerPassword" %>
<%@ Register Src="~/share/Foot.ascx" TagPrefix="uc" TagName="Foot" %>
<!DOCTYPE html>
<html>
<head runat="server">
    <meta charset="utf-8" />
    <title>修改管理员密码</title>
    <link rel="stylesheet" href="/css/site.css" />
    <script src="/js/login.js"></script>
</head>
<body>
    <form id="form1" runat="server">
        <div class="head">
            <span class="title"><asp:Label ID="biaoti" runat="server" /></span>
            <span class="who"><asp:Label ID="lbStaffinfo" runat="server" /></span>
        </div>
        <h3 style="margin:16px">修改管理员密码</h3>
        <table class="form">
            <tr><td>登录名</td><td><asp:Label ID="lbEditLoginId" runat="server" /></td></tr>
            <tr><td>姓名</td><td><asp:Label ID="lbEditName" runat="server" /></td></tr>
            <tr><td>新密码</td><td><asp:TextBox ID="tbPassword" runat="server" TextMode="Password" MaxLength="100" />
                至少 8 位，含大写字母、小写字母、数字、其他字符中的 <asp:Label ID="lbPsdL" runat="server" /> 种
                <asp:Label ID="lbPsdErr" runat="server" CssClass="err" /></td></tr>
            <tr><td>重复新密码</td><td><asp:TextBox ID="tbPasswordRepeat" runat="server" TextMode="Password" MaxLength="100" /></td></tr>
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
