<%@ Page Language="C#" AutoEventWireup="true" CodeBehind="NoticeEditManage.aspx.cs" Inherits="Web.yw.NoticeEditManage" ValidateRequest="false" %>
<!DOCTYPE html>
<html>
<head id="Head1" runat="server"><meta charset="utf-8" /><title>修改公告</title>
<link rel="stylesheet" href="/css/site.css" />
<script type="text/javascript" src="/js/editor.js"></script>
<style>#editor{border:1px solid #999;min-height:240px;padding:4px}</style></head>
<body>
<form id="fom" runat="server">
<asp:ScriptManager ID="ScriptManager1" runat="server" />
<asp:HyperLink ID="HyperLink2" runat="server" NavigateUrl="NoticeManage.aspx" Text="返回公告列表" />
<table id="NoticeAdd" runat="server" style="width:100%">
    <tr><td style="width:90px">标题</td><td><asp:TextBox ID="tbNoticetitle" runat="server" Width="60%" />
        <asp:RequiredFieldValidator ID="RequiredFieldValidator9" runat="server" ControlToValidate="tbNoticetitle" Display="Dynamic" ErrorMessage="请填写标题" />
        <asp:Label ID="LbId" runat="server" style="display:none" /></td></tr>
    <tr><td>查阅机构</td><td>
        <asp:UpdatePanel ID="UpDep" runat="server"><ContentTemplate>
            <asp:CheckBox ID="cbChoose_Department" runat="server" Text="全部机构" AutoPostBack="true" OnCheckedChanged="CbChooseDepartmentCheckedChanged" />
            <asp:CheckBoxList ID="cblAddDepartment" runat="server" RepeatDirection="Horizontal" RepeatColumns="6" />
        </ContentTemplate></asp:UpdatePanel></td></tr>
    <tr><td>未登录可见</td><td><asp:RadioButtonList ID="rblView" runat="server" RepeatDirection="Horizontal"><asp:ListItem Selected="True">是</asp:ListItem><asp:ListItem>否</asp:ListItem></asp:RadioButtonList></td></tr>
    <tr><td>内容</td><td><div id="editor" contenteditable="true"></div><asp:HiddenField ID="HiddenField1" runat="server" /></td></tr>
    <tr><td></td><td><asp:Button ID="BtGoAtt" runat="server" Text="添加附件" OnClick="BtGoAttClick" />
        <asp:Button ID="btAddNotice" runat="server" Text="保存" OnClick="BtAddNoticeClick" /></td></tr>
</table>
<script type="text/javascript">LsEditor.init('editor', 'HiddenField1', '<%= System.Web.HttpUtility.JavaScriptStringEncode(InitialContent) %>', 'notice');</script>
</form>
</body>
</html>
