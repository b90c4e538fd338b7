<%@ Page Language="C#" AutoEventWireup="true" CodeBehind="Default.aspx.cs" Inherits="Web.share.login1.Default" %>
<%@ Register Src="~/share/Foot.ascx" TagPrefix="uc" TagName="Foot" %>
<!DOCTYPE html>
<html>
<head runat="server"><meta charset="utf-8" /><title>登录</title>
<link rel="stylesheet" href="/css/site.css" />
<script src="/js/login.js"></script></head>
<body>
<form id="form1" runat="server">
<h1><asp:Label ID="biaoti" runat="server" Visible="false" /></h1>
<table style="width:100%"><tr>
<td style="vertical-align:top">
    <div id="table_NoticeList" runat="server">
        <h3>通知公告</h3>
        <asp:Label ID="lbMessage" runat="server" />
        <asp:GridView ID="GridView1" runat="server" AutoGenerateColumns="false" Width="100%" OnRowDataBound="GridView1RowDataBound" OnRowCreated="GridView1RowCreated" OnSelectedIndexChanging="GridView1SelectedIndexChanging">
            <Columns>
                <asp:BoundField DataField="id" HeaderText="id" />
                <asp:BoundField DataField="noticetitle" HeaderText="标题" />
                <asp:BoundField DataField="department" HeaderText="发布范围" />
                <asp:BoundField DataField="noticedate" HeaderText="日期" />
                <asp:BoundField DataField="noticemanages" HeaderText="发布人" />
                <asp:CommandField ShowSelectButton="true" SelectText="查看" CausesValidation="false" />
            </Columns>
        </asp:GridView>
        <table><tr><td id="allowpage" runat="server"></td></tr></table>
    </div>
    <div id="table_NoticeView" runat="server" visible="false">
        <h3 id="viewbiaoti" runat="server"></h3>
        <div id="viewneirong" runat="server"></div>
        <asp:Label ID="lbFujian" runat="server" Text="附件：" />
        <asp:BulletedList ID="BulletedList1" runat="server" DisplayMode="LinkButton" OnClick="BulletedList1Click" CausesValidation="false" />
        <p>发布人：<asp:Label ID="lbNoticemanages" runat="server" /> 日期：<asp:Label ID="lbNoticedate" runat="server" /> 发布范围：<asp:Label ID="lbDepartment" runat="server" /></p>
        <asp:Button ID="btBack" runat="server" Text="返回" OnClick="BtBackClick" CausesValidation="false" />
    </div>
</td>
<td style="vertical-align:top;width:300px">
    <div class="login">
        <p>用户名 <asp:TextBox ID="tbUserName" runat="server" MaxLength="50" />
            <asp:RequiredFieldValidator ID="RequiredFieldValidator1" runat="server" ControlToValidate="tbUserName" ErrorMessage="请输入用户名" Display="Dynamic" />
            <asp:RegularExpressionValidator ID="RegularExpressionValidator2" runat="server" ControlToValidate="tbUserName" ValidationExpression="^[^'&quot;&lt;&gt;;|\\]{1,50}$" ErrorMessage="用户名含非法字符" Display="Dynamic" /></p>
        <p>密码 <asp:TextBox ID="tbPassword" runat="server" TextMode="Password" MaxLength="200" /></p>
        <p><asp:LinkButton ID="btSubmit" runat="server" Text="登录" OnClick="BtSubmitClick" OnClientClick="if (!LsLogin.submit('tbUserName', 'tbPassword')) return false;" />
            <asp:LinkButton ID="lbWechat" runat="server" Text="微信登录" OnClick="LbWechatClick" CausesValidation="false" /></p>
        <p><a href="/m/forget/Default.aspx">忘记密码</a></p>
    </div>
</td></tr></table>
<uc:Foot ID="foot1" runat="server" />
</form>
</body>
</html>
