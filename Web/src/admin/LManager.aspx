<%@ Page Language="C#" AutoEventWireup="true" CodeBehind="LManager.aspx.cs" Inherits="Web.admin.LManager" %>
<!DOCTYPE html>
<html>
<head id="Head1" runat="server"><meta charset="utf-8" /><title>管理员</title>
<script type="text/javascript" src="/js/login.js"></script>
<style>.mask{display:none;position:fixed;left:0;top:0;width:100%;height:100%;background:#000;opacity:.3}.dlg{display:none;position:absolute;left:15%;top:30px;background:#fff;border:1px solid #888;padding:10px}</style>
<script type="text/javascript">
function doSubmit2(){document.getElementById('thisBG').style.display='block';document.getElementById('showMask').style.display='block';}
function btnclose(){document.getElementById('thisBG').style.display='none';document.getElementById('showMask').style.display='none';}
function md5box(id){var p=document.getElementById(id);if(p.value.length===0){alert('请输入密码');return false;}if(!/^[0-9A-F]{32}$/.test(p.value)){p.value=LsLogin.md5(p.value);}return true;}
</script>
</head>
<body>
<form id="form1" runat="server">
<asp:GridView ID="GridView1" runat="server" AutoGenerateColumns="false" OnRowDataBound="GridView1RowDataBound" OnRowCreated="GridView1RowCreated" OnSelectedIndexChanging="GridView1SelectedIndexChanging" OnRowDeleting="GridView1RowDeleting">
    <Columns>
        <asp:BoundField DataField="id" HeaderText="id" />
        <asp:BoundField DataField="managersloginname" HeaderText="登录名" />
        <asp:BoundField DataField="managersname" HeaderText="姓名" />
        <asp:BoundField DataField="shenfenzheng" HeaderText="证件号" />
        <asp:BoundField DataField="rank" HeaderText="等级" />
        <asp:BoundField DataField="zhuangtai" HeaderText="状态" />
        <asp:CommandField ShowSelectButton="true" SelectText="编辑" HeaderText="编辑" />
        <asp:TemplateField HeaderText="删除"><ItemTemplate><asp:LinkButton ID="lbDel" runat="server" CommandName="Delete" Text="删除" CausesValidation="false" OnClientClick="return confirm('删除该管理员？');" /></ItemTemplate></asp:TemplateField>
    </Columns>
</asp:GridView>
<table><tr><td id="allowpage" runat="server"></td></tr></table>
<h4>添加管理员</h4>
<table>
    <tr><td>登录名</td><td><asp:TextBox ID="tbAddLoginName" runat="server" />
        <asp:RequiredFieldValidator ID="RequiredFieldValidator12" runat="server" ControlToValidate="tbAddLoginName" ValidationGroup="add" Display="Dynamic" ErrorMessage="必填" />
        <asp:RegularExpressionValidator ID="RegularExpressionValidator4" runat="server" ControlToValidate="tbAddLoginName" ValidationGroup="add" ValidationExpression="^[0-9A-Za-z_]{2,20}$" Display="Dynamic" ErrorMessage="字母、数字或下划线，2-20位" /></td></tr>
    <tr><td>密码</td><td><asp:TextBox ID="tbAddPassword" runat="server" TextMode="Password" /></td></tr>
    <tr><td>姓名</td><td><asp:TextBox ID="tbAddManagerName" runat="server" />
        <asp:RequiredFieldValidator ID="RequiredFieldValidator14" runat="server" ControlToValidate="tbAddManagerName" ValidationGroup="add" Display="Dynamic" ErrorMessage="必填" />
        <asp:RegularExpressionValidator ID="RegularExpressionValidator6" runat="server" ControlToValidate="tbAddManagerName" ValidationGroup="add" ValidationExpression="^.{1,20}$" Display="Dynamic" ErrorMessage="20字以内" /></td></tr>
    <tr><td>证件号</td><td><asp:TextBox ID="tbAddManagerId" runat="server" />
        <asp:RequiredFieldValidator ID="RequiredFieldValidator11" runat="server" ControlToValidate="tbAddManagerId" ValidationGroup="add" Display="Dynamic" ErrorMessage="必填" />
        <asp:RegularExpressionValidator ID="RegularExpressionValidator7" runat="server" ControlToValidate="tbAddManagerId" ValidationGroup="add" ValidationExpression="^[0-9A-Za-z]{1,30}$" Display="Dynamic" ErrorMessage="字母或数字" /></td></tr>
    <tr><td>等级</td><td><asp:CheckBoxList ID="cblAddRank" runat="server" RepeatDirection="Horizontal" RepeatColumns="5" /></td></tr>
    <tr><td>状态</td><td><asp:DropDownList ID="ddlAddZhuangtai" runat="server"><asp:ListItem>正常</asp:ListItem><asp:ListItem>禁用</asp:ListItem></asp:DropDownList></td></tr>
    <tr><td></td><td><asp:Button ID="btAdd" runat="server" Text="添加" OnClick="BtAddClick" ValidationGroup="add" OnClientClick="if(!Page_ClientValidate('add'))return false;return md5box('tbAddPassword');" /></td></tr>
</table>
<div id="thisBG" runat="server" class="mask"></div>
<div id="showMask" runat="server" class="dlg">
    <table>
        <tr><td>登录名</td><td><asp:Label ID="LbEditLoginName" runat="server" /><asp:Label ID="lbEditId" runat="server" style="display:none" /></td></tr>
        <tr><td>新密码</td><td><asp:TextBox ID="tbEditPassword1" runat="server" TextMode="Password" /></td></tr>
        <tr><td>重复密码</td><td><asp:TextBox ID="tbEditPassword2" runat="server" TextMode="Password" />
            <asp:Button ID="btEditPasswordOK" runat="server" Text="修改密码" OnClick="BtEditPasswordOKClick" CausesValidation="false" OnClientClick="return LsLogin.change('tbEditPassword1','tbEditPassword2',null,null);" /></td></tr>
        <tr><td>姓名</td><td><asp:TextBox ID="tbEditManagerName" runat="server" />
            <asp:RequiredFieldValidator ID="RequiredFieldValidator10" runat="server" ControlToValidate="tbEditManagerName" ValidationGroup="edit" Display="Dynamic" ErrorMessage="必填" />
            <asp:RegularExpressionValidator ID="RegularExpressionValidator10" runat="server" ControlToValidate="tbEditManagerName" ValidationGroup="edit" ValidationExpression="^.{1,20}$" Display="Dynamic" ErrorMessage="20字以内" /></td></tr>
        <tr><td>证件号</td><td><asp:TextBox ID="tbEditManagerId" runat="server" />
            <asp:RequiredFieldValidator ID="RequiredFieldValidator4" runat="server" ControlToValidate="tbEditManagerId" ValidationGroup="edit" Display="Dynamic" ErrorMessage="必填" />
            <asp:RegularExpressionValidator ID="RegularExpressionValidator11" runat="server" ControlToValidate="tbEditManagerId" ValidationGroup="edit" ValidationExpression="^[0-9A-Za-z]{1,30}$" Display="Dynamic" ErrorMessage="字母或数字" /></td></tr>
        <tr><td>等级</td><td><asp:CheckBoxList ID="cblEditRank" runat="server" RepeatDirection="Horizontal" RepeatColumns="5" /><asp:Label ID="lbEditRank" runat="server" /></td></tr>
        <tr><td>状态</td><td><asp:DropDownList ID="ddlEditZhuangtai" runat="server"><asp:ListItem>正常</asp:ListItem><asp:ListItem>禁用</asp:ListItem></asp:DropDownList> <asp:Label ID="lbEditZhuangtai" runat="server" /></td></tr>
        <tr><td></td><td><asp:Button ID="Button2" runat="server" Text="保存" OnClick="Button2Click" ValidationGroup="edit" />
            <input type="button" value="关闭" onclick="btnclose()" /></td></tr>
    </table>
</div>
<asp:Literal ID="Literal1" runat="server" />
</form>
</body>
</html>
