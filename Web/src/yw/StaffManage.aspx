<%@ Page Language="C#" AutoEventWireup="true" CodeBehind="StaffManage.aspx.cs" Inherits="Web.yw.StaffManage" %>
<!DOCTYPE html>
<html>
<head id="Head1" runat="server"><meta charset="utf-8" /><title>人员维护</title>
<link rel="stylesheet" href="/css/site.css" />
<style>.mask{display:none;position:fixed;left:0;top:0;width:100%;height:100%;background:#000;opacity:.3}.dlg{display:none;position:absolute;left:10%;top:30px;background:#fff;border:1px solid #888;padding:10px}</style>
<script type="text/javascript">
function doSubmit2(){document.getElementById('thisBG').style.display='block';document.getElementById('showMask').style.display='block';}
function btnclose(){document.getElementById('thisBG').style.display='none';document.getElementById('showMask').style.display='none';}
</script>
</head>
<body>
<form id="fom" runat="server">
<div>
    <asp:LinkButton ID="LbAdd" runat="server" Text="添加人员" OnClick="LbAddClick" CausesValidation="false" />
    所属机构 <asp:DropDownList ID="ddlDepartment" runat="server" />
    编号/姓名/登录名 <asp:TextBox ID="tbStaff" runat="server" />
    <asp:Button ID="tijiao" runat="server" Text="查询" OnClick="TijiaoClick" CausesValidation="false" />
    每页 <asp:DropDownList ID="DdlNum" runat="server"><asp:ListItem Selected="True">20</asp:ListItem><asp:ListItem>50</asp:ListItem><asp:ListItem>100</asp:ListItem></asp:DropDownList>
</div>
<asp:GridView ID="GridView1" runat="server" AutoGenerateColumns="false" Width="100%" OnRowDataBound="GridView1RowDataBound" OnRowCreated="GridView1RowCreated" OnRowDeleting="GridView1RowDeleting" OnSelectedIndexChanging="GridView1SelectedIndexChanging">
    <Columns>
        <asp:BoundField DataField="id" HeaderText="id" />
        <asp:BoundField DataField="人员编号" HeaderText="人员编号" />
        <asp:BoundField DataField="登录名" HeaderText="登录名" />
        <asp:BoundField DataField="姓名" HeaderText="姓名" />
        <asp:BoundField DataField="所属机构" HeaderText="所属机构" />
        <asp:BoundField DataField="电话" HeaderText="电话" />
        <asp:BoundField DataField="权限" HeaderText="权限" />
        <asp:BoundField DataField="帐号状态" HeaderText="帐号状态" />
        <asp:BoundField DataField="在职状态" HeaderText="在职状态" />
        <asp:CommandField ShowSelectButton="true" SelectText="编辑" HeaderText="编辑" CausesValidation="false" />
    </Columns>
</asp:GridView>
<table><tr><td id="allowpage" runat="server"></td></tr></table>
<asp:Panel ID="plOutput" runat="server">
    <asp:Button ID="btPrintView" runat="server" Text="打印" OnClick="BtPrintViewClick" CausesValidation="false" />
    <asp:Button ID="btExcel" runat="server" Text="导出Excel" OnClick="BtExcelClick" CausesValidation="false" />
</asp:Panel>
<div id="thisBG" runat="server" class="mask"></div>
<div id="showMask" runat="server" class="dlg">
    <table id="TbAdd" runat="server">
        <tr><td>人员编号</td><td><asp:TextBox ID="tbAddStaffId" runat="server" />
            <asp:RequiredFieldValidator ID="RequiredFieldValidator11" runat="server" ControlToValidate="tbAddStaffId" ValidationGroup="add" Display="Dynamic" ErrorMessage="必填" />
            <asp:RegularExpressionValidator ID="RegularExpressionValidator4" runat="server" ControlToValidate="tbAddStaffId" ValidationGroup="add" ValidationExpression="^[0-9A-Za-z]{1,20}$" Display="Dynamic" ErrorMessage="字母或数字，20位以内" /></td></tr>
        <tr><td>初始密码</td><td><asp:Label ID="lbAddPsd" runat="server" /></td></tr>
        <tr><td>姓名</td><td><asp:TextBox ID="tbAddStaffName" runat="server" />
            <asp:RequiredFieldValidator ID="RequiredFieldValidator14" runat="server" ControlToValidate="tbAddStaffName" ValidationGroup="add" Display="Dynamic" ErrorMessage="必填" />
            <asp:RegularExpressionValidator ID="RegularExpressionValidator7" runat="server" ControlToValidate="tbAddStaffName" ValidationGroup="add" ValidationExpression="^.{1,20}$" Display="Dynamic" ErrorMessage="20字以内" /></td></tr>
        <tr><td>所属机构</td><td><asp:DropDownList ID="ddlAddDepartment" runat="server" /></td></tr>
        <tr><td>智能卡</td><td><asp:TextBox ID="tbAddCardid" runat="server" />
            <asp:RegularExpressionValidator ID="RegularExpressionValidator16" runat="server" ControlToValidate="tbAddCardid" ValidationGroup="add" ValidationExpression="^[0-9A-Za-z]{0,30}$" Display="Dynamic" ErrorMessage="字母或数字" /></td></tr>
        <tr><td>电话</td><td><asp:TextBox ID="tbAddTel" runat="server" />
            <asp:RegularExpressionValidator ID="RegularExpressionValidator15" runat="server" ControlToValidate="tbAddTel" ValidationGroup="add" ValidationExpression="^[0-9+\-]{0,20}$" Display="Dynamic" ErrorMessage="电话格式不对" /></td></tr>
        <tr><td>邮箱</td><td><asp:TextBox ID="tbAddEmail" runat="server" />
            <asp:RegularExpressionValidator ID="RegularExpressionValidator14" runat="server" ControlToValidate="tbAddEmail" ValidationGroup="add" ValidationExpression="^(\w+([-+.']\w+)*@\w+([-.]\w+)*\.\w+([-.]\w+)*)?$" Display="Dynamic" ErrorMessage="邮箱格式不对" /></td></tr>
        <tr><td></td><td><asp:Button ID="btAdd" runat="server" Text="添加" OnClick="BtAddClick" ValidationGroup="add" /></td></tr>
    </table>
    <table id="TbEdit" runat="server">
        <tr><td>人员编号</td><td><asp:Label ID="lbEditStaffId" runat="server" /></td></tr>
        <tr><td>密码</td><td>重置为 <asp:Label ID="lbPsd" runat="server" /> <asp:Button ID="Button1" runat="server" Text="重置密码" OnClick="Button1Click" CausesValidation="false" /></td></tr>
        <tr><td>姓名</td><td><asp:TextBox ID="tbEditStaffName" runat="server" />
            <asp:RequiredFieldValidator ID="RequiredFieldValidator10" runat="server" ControlToValidate="tbEditStaffName" ValidationGroup="edit" Display="Dynamic" ErrorMessage="必填" />
            <asp:RegularExpressionValidator ID="RegularExpressionValidator11" runat="server" ControlToValidate="tbEditStaffName" ValidationGroup="edit" ValidationExpression="^.{1,20}$" Display="Dynamic" ErrorMessage="20字以内" /></td></tr>
        <tr><td>所属机构</td><td><asp:DropDownList ID="ddlEditDepartment" runat="server" /> <asp:Label ID="lbEditDepartment" runat="server" /></td></tr>
        <tr><td>登录名</td><td><asp:TextBox ID="tbEditLoginName" runat="server" />
            <asp:RegularExpressionValidator ID="RegularExpressionValidator9" runat="server" ControlToValidate="tbEditLoginName" ValidationGroup="edit" ValidationExpression="^\S{0,30}$" Display="Dynamic" ErrorMessage="30字以内，无空格" /></td></tr>
        <tr><td>智能卡</td><td><asp:TextBox ID="tbEditCardid" runat="server" />
            <asp:RegularExpressionValidator ID="RegularExpressionValidator17" runat="server" ControlToValidate="tbEditCardid" ValidationGroup="edit" ValidationExpression="^[0-9A-Za-z]{0,30}$" Display="Dynamic" ErrorMessage="字母或数字" /></td></tr>
        <tr><td>unionid</td><td><asp:TextBox ID="TbEditUnionid" runat="server" />
            <asp:RegularExpressionValidator ID="RegularExpressionValidator1" runat="server" ControlToValidate="TbEditUnionid" ValidationGroup="edit" ValidationExpression="^[0-9A-Za-z_\-]{0,64}$" Display="Dynamic" ErrorMessage="格式不对" /></td></tr>
        <tr><td>openid</td><td><asp:TextBox ID="TbEditOpenid" runat="server" />
            <asp:RegularExpressionValidator ID="RegularExpressionValidator2" runat="server" ControlToValidate="TbEditOpenid" ValidationGroup="edit" ValidationExpression="^[0-9A-Za-z_\-]{0,64}$" Display="Dynamic" ErrorMessage="格式不对" /></td></tr>
        <tr><td>wxopenid</td><td><asp:TextBox ID="TbEditWxOpenid" runat="server" />
            <asp:RegularExpressionValidator ID="RegularExpressionValidator3" runat="server" ControlToValidate="TbEditWxOpenid" ValidationGroup="edit" ValidationExpression="^[0-9A-Za-z_\-]{0,64}$" Display="Dynamic" ErrorMessage="格式不对" /></td></tr>
        <tr><td>电话</td><td><asp:TextBox ID="tbEditTel" runat="server" />
            <asp:RegularExpressionValidator ID="RegularExpressionValidator12" runat="server" ControlToValidate="tbEditTel" ValidationGroup="edit" ValidationExpression="^[0-9+\-]{0,20}$" Display="Dynamic" ErrorMessage="电话格式不对" /></td></tr>
        <tr><td>邮箱</td><td><asp:TextBox ID="tbEditEmail" runat="server" />
            <asp:RegularExpressionValidator ID="RegularExpressionValidator13" runat="server" ControlToValidate="tbEditEmail" ValidationGroup="edit" ValidationExpression="^(\w+([-+.']\w+)*@\w+([-.]\w+)*\.\w+([-.]\w+)*)?$" Display="Dynamic" ErrorMessage="邮箱格式不对" /></td></tr>
        <tr><td>帐号状态</td><td><asp:DropDownList ID="ddlEditZhuangtai" runat="server"><asp:ListItem>正常</asp:ListItem><asp:ListItem>禁用</asp:ListItem><asp:ListItem>锁定</asp:ListItem></asp:DropDownList> <asp:Label ID="lbEditZhuangtai" runat="server" /></td></tr>
        <tr><td>在职状态</td><td><asp:DropDownList ID="ddlEditLoginSelect" runat="server"><asp:ListItem>在职</asp:ListItem><asp:ListItem>退休</asp:ListItem><asp:ListItem>调出</asp:ListItem><asp:ListItem>辞职</asp:ListItem><asp:ListItem>辞退</asp:ListItem><asp:ListItem>交流出</asp:ListItem><asp:ListItem>其他</asp:ListItem></asp:DropDownList> <asp:Label ID="lbEditLoginSelect" runat="server" /></td></tr>
        <tr><td><asp:Label ID="lbEditId" runat="server" Style="display:none" /></td>
            <td><asp:Button ID="Button2" runat="server" Text="保存" OnClick="Button2Click" ValidationGroup="edit" /></td></tr>
    </table>
    <asp:Button ID="BtC" runat="server" Text="关闭" OnClick="BtCClick" CausesValidation="false" />
</div>
<asp:Literal ID="Literal1" runat="server" />
</form>
</body>
</html>
