<%@ Page Language="C#" AutoEventWireup="true" CodeBehind="Default.aspx.cs" Inherits="Web.install.Default" %>
<!DOCTYPE html>
<html>
<head id="Head1" runat="server">
    <meta charset="utf-8" />
    <title>安装向导</title>
    <link rel="stylesheet" href="/css/site.css" />
</head>
<body>
    <form id="form1" runat="server">
        <div class="head"><span class="title">安装向导</span></div>
        <div class="steps" style="margin:12px 16px">
            <asp:LinkButton ID="lbt_Setup0" runat="server" OnClick="LbtSetup0Click" CausesValidation="false">1. 许可协议</asp:LinkButton>
            <asp:LinkButton ID="lbt_Setup1" runat="server" OnClick="LbtSetup1Click" CausesValidation="false" Enabled="false">2. 数据库</asp:LinkButton>
            <asp:LinkButton ID="lbt_Setup2" runat="server" OnClick="LbtSetup2Click" CausesValidation="false" Enabled="false">3. 选择模块</asp:LinkButton>
            <asp:LinkButton ID="lbt_Setup3" runat="server" OnClick="LbSetup3Click" CausesValidation="false" Enabled="false">4. 完成</asp:LinkButton>
            <asp:LinkButton ID="lbt_Setup4" runat="server" OnClick="LbSetup3Click" CausesValidation="false" Enabled="false">5. 删除安装文件</asp:LinkButton>
        </div>

        <div id="div_setup0" runat="server" style="margin:16px">
            <table class="form"><tr><td id="xieyi" runat="server"></td></tr></table>
            <asp:Button ID="btStarSetSQL" runat="server" Text="同意协议，开始安装" OnClick="BtStarSetSQLClick" CausesValidation="false" />
        </div>

        <div id="div_setup1" runat="server" visible="false" style="margin:16px">
            <p><asp:Label ID="lb_SetSQL" runat="server" /></p>
            <table id="tb_setSQL" runat="server" visible="false" class="form">
                <tr><td>数据库地址</td><td><asp:TextBox ID="tbdizhi" runat="server" Text="127.0.0.1,1433" /></td></tr>
                <tr><td>数据库名</td><td><asp:TextBox ID="tbshujuming" runat="server" Text="lsoa" /></td></tr>
                <tr><td>用户名</td><td><asp:TextBox ID="tbuserid" runat="server" Text="sa" /></td></tr>
                <tr><td>密码</td><td><asp:TextBox ID="tbpd" runat="server" TextMode="Password" /></td></tr>
            </table>
            <div id="divpassstring" runat="server">
                数据加密密码（8 位字母或数字，安装后不能更改）：
                <asp:TextBox ID="tbPassString" runat="server" MaxLength="8" />
                <asp:RequiredFieldValidator ID="RequiredFieldValidator1" runat="server" ControlToValidate="tbPassString"
                    ValidationGroup="config" ErrorMessage="请输入数据加密密码" Display="Dynamic" CssClass="err" />
                <asp:RegularExpressionValidator ID="RegularExpressionValidator2" runat="server" ControlToValidate="tbPassString"
                    ValidationGroup="config" ValidationExpression="^[A-Za-z0-9]{8}$" ErrorMessage="须为 8 位字母或数字" Display="Dynamic" CssClass="err" />
            </div>
            <p><asp:Label ID="lbpassdstring" runat="server" /></p>
            <asp:Button ID="btSetconfig" runat="server" Text="写入配置" OnClick="BtSetConfigClick" ValidationGroup="config" Visible="false" />
            <asp:Button ID="btconnSQL" runat="server" Text="连接数据库" OnClick="BtConnSQLClick" CausesValidation="false" Visible="false" />
            <div id="divNext1" runat="server" visible="false">
                <asp:Button ID="Button1" runat="server" Text="上一步" OnClick="LbtSetup0Click" CausesValidation="false" />
                <asp:Button ID="btNext1" runat="server" Text="下一步" OnClick="LbtSetup2Click" CausesValidation="false" />
            </div>
        </div>

        <div id="div_setup2" runat="server" visible="false" style="margin:16px">
            <div id="anzhuang" runat="server">
                <p><asp:Label ID="lbProject" runat="server" /></p>
                <asp:CheckBoxList ID="cbProject" runat="server" RepeatDirection="Vertical" />
                <p><asp:CheckBox ID="cbExample" runat="server" Text="安装示例数据" /></p>
                <p>后台管理员 admin 的初始密码：<asp:Label ID="lbStaffPsd" runat="server" /></p>
                <asp:Button ID="btSetproject" runat="server" Text="开始安装" OnClick="BtStarClick" CausesValidation="false" />
            </div>
            <table class="form"><tr><td id="tbcreattable" runat="server"></td></tr></table>
            <asp:Button ID="btNext2" runat="server" Text="下一步" OnClick="LbSetup3Click" CausesValidation="false" Visible="false" />
        </div>

        <div id="div_setup3" runat="server" visible="false" style="margin:16px">
            <p>安装完成。删除安装文件（install、installup、managerset）后进入管理后台。</p>
            <asp:Button ID="btDel" runat="server" Text="删除安装文件并进入管理后台" OnClick="BtDelClick" CausesValidation="false" />
        </div>
    </form>
</body>
</html>
