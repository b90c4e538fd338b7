<%@ Page Language="C#" AutoEventWireup="true" CodeBehind="LContactSet.aspx.cs" Inherits="Web.admin.LContactSet" %>
<!DOCTYPE html>
<html>
<head id="Head1" runat="server"><meta charset="utf-8" /><title>通知设置</title></head>
<body>
<form id="form1" runat="server">
<h4>通知方式</h4>
<asp:GridView ID="GridView2" runat="server" AutoGenerateColumns="false" OnRowDeleting="GridView2RowDeleting" OnRowCreated="GridView2RowCreated">
    <Columns>
        <asp:BoundField DataField="messagetype" HeaderText="通知方式" />
        <asp:BoundField DataField="messageorder" HeaderText="顺序" />
        <asp:TemplateField HeaderText="删除"><ItemTemplate><asp:LinkButton ID="lbDel" runat="server" CommandName="Delete" Text="删除" OnClientClick="return confirm('删除该通知方式？');" /></ItemTemplate></asp:TemplateField>
    </Columns>
</asp:GridView>
<div>通知方式 <asp:DropDownList ID="ddlMessagetype" runat="server"><asp:ListItem>邮件</asp:ListItem><asp:ListItem>短信</asp:ListItem><asp:ListItem>微信</asp:ListItem></asp:DropDownList>
    顺序 <asp:DropDownList ID="ddlOrder" runat="server"><asp:ListItem>1</asp:ListItem><asp:ListItem>2</asp:ListItem><asp:ListItem>3</asp:ListItem></asp:DropDownList>
    <asp:Button ID="btMessagetype" runat="server" Text="启用/更新" OnClick="BtMessagetypeClick" /></div>

<div id="Div3" runat="server"><h4>短信设置</h4></div>
<table id="tableSMS" runat="server">
    <tr><td id="Td3" runat="server">服务商</td><td><asp:DropDownList ID="ddlCom" runat="server" AutoPostBack="true" OnSelectedIndexChanged="DdlComSelectedIndexChanged"><asp:ListItem>腾讯</asp:ListItem><asp:ListItem>百度</asp:ListItem></asp:DropDownList>
        <asp:CheckBox ID="cbStatus" runat="server" Text="启用" /></td></tr>
    <tr><td>账号（appid）</td><td><asp:TextBox ID="tbUserid" runat="server" /></td></tr>
    <tr><td>密码（key）</td><td><asp:TextBox ID="tbPassword" runat="server" TextMode="Password" /></td></tr>
    <tr><td>通道</td><td><asp:TextBox ID="tbChannel" runat="server" /></td></tr>
    <tr><td>签名</td><td><asp:TextBox ID="tbSign" runat="server" /></td></tr>
    <tr><td></td><td><asp:Button ID="btSub" runat="server" Text="保存短信设置" OnClick="BtSubClick" />
        <span id="shuoming" runat="server">只启用一个服务商；保存时须重新填写密码。</span></td></tr>
    <tr><td colspan="2">
        <table id="tableSMSNotice" runat="server">
            <tr><td>当前服务商：<asp:Label ID="lbSMSname" runat="server" /></td></tr>
            <tr><td><asp:GridView ID="GridView1" runat="server" AutoGenerateColumns="false" OnRowDeleting="GridView1RowDeleting" OnRowCreated="GridView1RowCreated" OnRowDataBound="GridView1RowDataBound">
                <Columns>
                    <asp:BoundField DataField="id" HeaderText="id" />
                    <asp:BoundField DataField="modular" HeaderText="模块" />
                    <asp:BoundField DataField="category" HeaderText="通知类别" />
                    <asp:BoundField DataField="smsname" HeaderText="服务商" />
                    <asp:BoundField DataField="template" HeaderText="模板编号" />
                    <asp:BoundField DataField="smssign" HeaderText="签名" />
                    <asp:TemplateField HeaderText="删除"><ItemTemplate><asp:LinkButton ID="lbDel" runat="server" CommandName="Delete" Text="删除" OnClientClick="return confirm('删除该模板？');" /></ItemTemplate></asp:TemplateField>
                </Columns>
            </asp:GridView></td></tr>
            <tr><td>模块 <asp:DropDownList ID="ddlSMSmodular" runat="server" AutoPostBack="true" OnSelectedIndexChanged="DdlSMSmodularSelectedIndexChanged" />
                类别 <asp:DropDownList ID="ddlSMStemplatecategories" runat="server" />
                <asp:Button ID="btTemplate" runat="server" Text="模板参考" OnClick="BtTemplateClick" /> <asp:Label ID="lbTemplate" runat="server" /></td></tr>
            <tr><td>模板编号 <asp:TextBox ID="tbSMStemplate" runat="server" /> 签名 <asp:TextBox ID="tbSMSNoticeSign" runat="server" />
                <asp:Button ID="btSMSNotice" runat="server" Text="添加模板" OnClick="BtSMSNoticeClick" /></td></tr>
        </table></td></tr>
</table>

<div id="Div2" runat="server"><h4>微信设置</h4></div>
<table id="tableWechat" runat="server">
    <tr><td>开放平台 AppID</td><td><asp:TextBox ID="tbOpenAppID" runat="server" /></td></tr>
    <tr><td>开放平台 AppSecret</td><td><asp:TextBox ID="tbOpenAppSecret" runat="server" /></td></tr>
    <tr><td>公众号 AppID</td><td><asp:TextBox ID="tbAppID" runat="server" /></td></tr>
    <tr><td>公众号 AppSecret</td><td><asp:TextBox ID="tbAppSecret" runat="server" /></td></tr>
    <tr><td>域名</td><td><asp:TextBox ID="tbDomain" runat="server" /></td></tr>
    <tr><td></td><td><asp:Button ID="btWechat" runat="server" Text="保存微信设置" OnClick="BtWechatClick" /></td></tr>
    <tr><td colspan="2">
        <table id="tbWechatNotice" runat="server">
            <tr><td><asp:GridView ID="gvWechat" runat="server" AutoGenerateColumns="false" OnRowDeleting="GvWechatRowDeleting" OnRowDataBound="GvWechatRowDataBound">
                <Columns>
                    <asp:BoundField DataField="id" HeaderText="id" />
                    <asp:BoundField DataField="modular" HeaderText="模块" />
                    <asp:BoundField DataField="category" HeaderText="通知类别" />
                    <asp:BoundField DataField="template" HeaderText="模板ID" />
                    <asp:TemplateField HeaderText="删除"><ItemTemplate><asp:LinkButton ID="lbDel" runat="server" CommandName="Delete" Text="删除" OnClientClick="return confirm('删除该模板？');" /></ItemTemplate></asp:TemplateField>
                </Columns>
            </asp:GridView></td></tr>
            <tr><td>模块 <asp:DropDownList ID="ddlWechatmodular" runat="server" AutoPostBack="true" OnSelectedIndexChanged="DdlWechatmodularSelectedIndexChanged" />
                类别 <asp:DropDownList ID="ddlWechattemplatecategories" runat="server" />
                <asp:Button ID="btWechatTemplate" runat="server" Text="关键字参考" OnClick="BtWechatTemplateClick" /> <asp:Label ID="lbWechatTemplate" runat="server" /></td></tr>
            <tr><td>模板ID <asp:TextBox ID="tbWechattemplate" runat="server" />
                <asp:Button ID="btWechatNotice" runat="server" Text="添加模板" OnClick="BtWechatNoticeClick" /></td></tr>
        </table></td></tr>
</table>

<div id="Div4" runat="server"><h4>邮件设置</h4></div>
<table id="tableEmail" runat="server">
    <tr><td>发件邮箱</td><td><asp:TextBox ID="tbEmailname" runat="server" /></td></tr>
    <tr><td>用户名</td><td><asp:TextBox ID="tbUsername" runat="server" /></td></tr>
    <tr><td>密码</td><td><asp:TextBox ID="tbPasswd" runat="server" TextMode="Password" /></td></tr>
    <tr><td>SMTP服务器</td><td><asp:TextBox ID="tbSmtpname" runat="server" /></td></tr>
    <tr><td>SMTP端口</td><td><asp:TextBox ID="tbSmtpport" runat="server" /></td></tr>
    <tr><td>邮件签名</td><td><asp:TextBox ID="tbEmailsign" runat="server" /></td></tr>
    <tr><td>测试邮件收件人</td><td><asp:TextBox ID="TbTestEmail" runat="server" /></td></tr>
    <tr><td>测试邮件内容</td><td><asp:TextBox ID="TbTestNote" runat="server" /></td></tr>
    <tr><td>测试邮件时间（HH:mm）</td><td><asp:TextBox ID="TbTestTime" runat="server" /></td></tr>
    <tr><td></td><td><asp:Button ID="btSubEmail" runat="server" Text="保存邮件设置" OnClick="BtSubEmailClick" /></td></tr>
</table>
</form>
</body>
</html>
