<%@ Page Language="C#" AutoEventWireup="true" CodeBehind="Default.aspx.cs" Inherits="Web.Default" %>
<%@ Register Src="~/share/Foot.ascx" TagPrefix="uc" TagName="Foot" %>
<!DOCTYPE html>
<html>
<head id="Head1" runat="server">
    <meta charset="utf-8" />
    <title>登录</title>
    <link rel="stylesheet" href="/css/site.css" />
    <script src="/js/login.js"></script>
</head>
<body id="userlogin_body" runat="server">
    <form id="form1" runat="server">
        <div class="login">
            <h1><asp:Label ID="biaoti" runat="server" Visible="false" /></h1>
            <p>
                <label for="tbUserName">用户名</label>
                <asp:TextBox ID="tbUserName" runat="server" MaxLength="50" />
                <asp:RequiredFieldValidator ID="RequiredFieldValidator1" runat="server" ControlToValidate="tbUserName"
                    ErrorMessage="请输入用户名" Display="Dynamic" CssClass="err" />
                <asp:RegularExpressionValidator ID="RegularExpressionValidator2" runat="server" ControlToValidate="tbUserName"
                    ValidationExpression="^[^'&quot;&lt;&gt;;|\\]{1,50}$" ErrorMessage="用户名含非法字符" Display="Dynamic" CssClass="err" />
            </p>
            <p>
                <label for="tbPassword">密码</label>
                <asp:TextBox ID="tbPassword" runat="server" TextMode="Password" MaxLength="200" />
            </p>
            <p>
                <asp:ImageButton ID="btSubmit" runat="server" ImageUrl="/images/blank.gif" AlternateText="登录" CssClass="btn-image"
                    OnClick="BtSubmitClick" OnClientClick="if (!LsLogin.submit('tbUserName', 'tbPassword')) return false;" />
                <asp:LinkButton ID="lbWechat" runat="server" OnClick="LbWechatClick" CausesValidation="false">微信登录</asp:LinkButton>
            </p>
            <p><a href="/m/forget/Default.aspx">忘记密码</a></p>
        </div>
        <uc:Foot ID="foot1" runat="server" />
    </form>
</body>
</html>
