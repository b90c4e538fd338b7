<%@ Page Language="C#" AutoEventWireup="true" CodeBehind="LStaff.aspx.cs" Inherits="Web.admin.LStaff" %>
<!DOCTYPE html>
<html>
<head id="Head1" runat="server"><meta charset="utf-8" /><title>人员管理</title>
<style>.mask{display:none;position:fixed;left:0;top:0;width:100%;height:100%;background:#000;opacity:.3}.dlg{display:none;position:absolute;left:10%;top:30px;background:#fff;border:1px solid #888;padding:10px}</style>
<script type="text/javascript">
function doSubmit2(){document.getElementById('thisBG').style.display='block';document.getElementById('showMask').style.display='block';}
function btnclose(){document.getElementById('thisBG').style.display='none';document.getElementById('showMask').style.display='none';}
</script>
</head>
<body>
<form id="form1" runat="server">
<div>
    <asp:LinkButton ID="LbAdd" runat="server" Text="添加人员" OnClick="LbAddClick" CausesValidation="false" />
    所属机构 <asp:DropDownList ID="ddlDepartment" runat="server" />
    权限 <asp:DropDownList ID="ddlPost" runat="server">
        <asp:ListItem Value="所有" Text="所有权限" />
        <asp:ListItem>无</asp:ListItem>
        <asp:ListItem>其他</asp:ListItem>
    </asp:DropDownList>
    帐号状态 <asp:DropDownList ID="ddlState" runat="server">
        <asp:ListItem Value="所有" Text="所有状态" />
        <asp:ListItem>正常</asp:ListItem>
        <asp:ListItem>禁用</asp:ListItem>
        <asp:ListItem>锁定</asp:ListItem>
    </asp:DropDownList>
    在职状态 <asp:DropDownList ID="ddlLoginselect" runat="server">
        <asp:ListItem Value="所有" Text="所有人员" />
        <asp:ListItem>在职</asp:ListItem>
        <asp:ListItem>退休</asp:ListItem>
        <asp:ListItem>调出</asp:ListItem>
        <asp:ListItem>辞职</asp:ListItem>
        <asp:ListItem>辞退</asp:ListItem>
        <asp:ListItem>交流出</asp:ListItem>
        <asp:ListItem>其他</asp:ListItem>
    </asp:DropDownList>
    每页 <asp:DropDownList ID="DdlNum" runat="server">
        <asp:ListItem Selected="True">20</asp:ListItem>
        <asp:ListItem>50</asp:ListItem>
        <asp:ListItem>100</asp:ListItem>
        <asp:ListItem>500</asp:ListItem>
    </asp:DropDownList>
    <asp:Button ID="tijiao" runat="server" Text="筛选" OnClick="TijiaoClick" CausesValidation="false" />
    &nbsp; 编号/姓名/登录名 <asp:TextBox ID="tbStaff" runat="server" />
    <asp:Button ID="Button3" runat="server" Text="搜索" OnClick="TijiaoAClick" CausesValidation="false" />
</div>
<asp:GridView ID="GridView1" runat="server" AutoGenerateColumns="false" OnRowDataBound="GridView1RowDataBound" OnRowCreated="GridView1RowCreated" OnSelectedIndexChanging="GridView1SelectedIndexChanging">
    <Columns>
        <asp:TemplateField>
            <HeaderTemplate><asp:CheckBox ID="CheckBox2" runat="server" AutoPostBack="true" OnCheckedChanged="CheckBox2CheckedChanged" /></HeaderTemplate>
            <ItemTemplate><asp:CheckBox ID="CheckBox1" runat="server" /></ItemTemplate>
        </asp:TemplateField>
        <asp:BoundField DataField="id" HeaderText="id" />
        <asp:BoundField DataField="人员编号" HeaderText="人员编号" />
        <asp:BoundField DataField="登录名" HeaderText="登录名" />
        <asp:BoundField DataField="姓名" HeaderText="姓名" />
        <asp:BoundField DataField="所属机构" HeaderText="所属机构" />
        <asp:BoundField DataField="权限" HeaderText="权限" />
        <asp:BoundField DataField="电话" HeaderText="电话" />
        <asp:BoundField DataField="邮箱" HeaderText="邮箱" />
        <asp:BoundField DataField="帐号状态" HeaderText="帐号状态" />
        <asp:BoundField DataField="在职状态" HeaderText="在职状态" />
        <asp:CommandField ShowSelectButton="true" SelectText="编辑" HeaderText="操作" />
    </Columns>
</asp:GridView>
<asp:Button ID="btDelAll" runat="server" Text="删除选中人员" OnClick="BtDelAllClick" CausesValidation="false" OnClientClick="return confirm('确定删除选中的人员？');" />
<table><tr><td id="allowpage" runat="server"></td></tr></table>
<table id="tbOutput" runat="server">
    <tr><td>批量修改 <asp:DropDownList ID="ddlXiangmu" runat="server" OnSelectedIndexChanged="DdlXiangmuSelectedIndexChanged" AutoPostBack="true">
            <asp:ListItem>所属机构</asp:ListItem>
            <asp:ListItem>账号状态</asp:ListItem>
            <asp:ListItem>在职状态</asp:ListItem>
        </asp:DropDownList>
        为 <asp:DropDownList ID="ddlXiangmuneirong" runat="server" />
        <asp:Button ID="btEditAll" runat="server" Text="修改选中人员" OnClick="BtEditAllClick" CausesValidation="false" /></td></tr>
    <tr><td>选中人员的密码重置为 <asp:Label ID="lbEditPsdAll" runat="server" />
        <asp:Button ID="btReSetPsd" runat="server" Text="重置密码" OnClick="BtReSetPsdClick" CausesValidation="false" /></td></tr>
    <tr><td><asp:Button ID="btPrintView" runat="server" Text="打印" OnClick="BtPrintViewClick" CausesValidation="false" />
        <asp:Button ID="btExcel" runat="server" Text="导出Excel" OnClick="BtExcelClick" CausesValidation="false" /></td></tr>
</table>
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
        <tr><td>权限</td><td><asp:DropDownList ID="ddlAddPost" runat="server"><asp:ListItem>无</asp:ListItem><asp:ListItem>其他</asp:ListItem></asp:DropDownList></td></tr>
        <tr><td>智能卡</td><td><asp:TextBox ID="tbAddCardid" runat="server" />
            <asp:RegularExpressionValidator ID="RegularExpressionValidator16" runat="server" ControlToValidate="tbAddCardid" ValidationGroup="add" ValidationExpression="^[0-9A-Za-z]{0,30}$" Display="Dynamic" ErrorMessage="字母或数字" /></td></tr>
        <tr><td>电话</td><td><asp:TextBox ID="tbAddTel" runat="server" />
            <asp:RegularExpressionValidator ID="RegularExpressionValidator15" runat="server" ControlToValidate="tbAddTel" ValidationGroup="add" ValidationExpression="^[0-9+\-]{0,20}$" Display="Dynamic" ErrorMessage="电话格式不对" /></td></tr>
        <tr><td>邮箱</td><td><asp:TextBox ID="tbAddEmail" runat="server" />
            <asp:RegularExpressionValidator ID="RegularExpressionValidator14" runat="server" ControlToValidate="tbAddEmail" ValidationGroup="add" ValidationExpression="^(\w+([-+.']\w+)*@\w+([-.]\w+)*\.\w+([-.]\w+)*)?$" Display="Dynamic" ErrorMessage="邮箱格式不对" /></td></tr>
        <tr><td></td><td><asp:Button ID="btAdd" runat="server" Text="添加" OnClick="BtAddClick" ValidationGroup="add" /></td></tr>
    </table>
    <table id="TbEdit" runat="server">
        <tr><td>密码</td><td>重置为 <asp:Label ID="lbPsd" runat="server" /> <asp:Button ID="Button1" runat="server" Text="重置密码" OnClick="Button1Click" CausesValidation="false" /></td></tr>
        <tr><td>人员编号</td><td><asp:TextBox ID="tbEditStaffId" runat="server" />
            <asp:RequiredFieldValidator ID="RequiredFieldValidator4" runat="server" ControlToValidate="tbEditStaffId" ValidationGroup="edit" Display="Dynamic" ErrorMessage="必填" />
            <asp:RegularExpressionValidator ID="RegularExpressionValidator8" runat="server" ControlToValidate="tbEditStaffId" ValidationGroup="edit" ValidationExpression="^[0-9A-Za-z]{1,20}$" Display="Dynamic" ErrorMessage="字母或数字，20位以内" /></td></tr>
        <tr><td>姓名</td><td><asp:TextBox ID="tbEditStaffName" runat="server" />
            <asp:RequiredFieldValidator ID="RequiredFieldValidator10" runat="server" ControlToValidate="tbEditStaffName" ValidationGroup="edit" Display="Dynamic" ErrorMessage="必填" />
            <asp:RegularExpressionValidator ID="RegularExpressionValidator11" runat="server" ControlToValidate="tbEditStaffName" ValidationGroup="edit" ValidationExpression="^.{1,20}$" Display="Dynamic" ErrorMessage="20字以内" /></td></tr>
        <tr><td>所属机构</td><td><asp:DropDownList ID="ddlEditDepartment" runat="server" /> <asp:Label ID="lbEditDepartment" runat="server" /></td></tr>
        <tr><td>权限</td><td><asp:DropDownList ID="ddlEditPost" runat="server"><asp:ListItem>无</asp:ListItem><asp:ListItem>其他</asp:ListItem></asp:DropDownList> <asp:Label ID="lbEditPost" runat="server" /></td></tr>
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
        <tr><td><asp:Label ID="lbEditId" runat="server" Style="display:none" /><asp:Label ID="lbEditStaffId" runat="server" Style="display:none" /></td>
            <td><asp:Button ID="Button2" runat="server" Text="保存" OnClick="Button2Click" ValidationGroup="edit" /></td></tr>
    </table>
    <asp:Button ID="BtC" runat="server" Text="关闭" OnClick="BtCClick" CausesValidation="false" />
</div>
<asp:Literal ID="Literal1" runat="server" />
</form>
</body>
</html>
