<%@ Page Language="C#" AutoEventWireup="true" CodeBehind="ls_GuestBook.aspx.cs" Inherits="Web.admin.LGuestBook" %>
<!DOCTYPE html>
<html>
<head id="Head1" runat="server"><meta charset="utf-8" /><title>留言管理</title>
<style>.mask{display:none;position:fixed;left:0;top:0;width:100%;height:100%;background:#000;opacity:.3}.dlg{display:none;position:absolute;left:15%;top:30px;width:65%;background:#fff;border:1px solid #888;padding:10px}</style>
<script type="text/javascript">
function doSubmit2(){document.getElementById('thisBG').style.display='block';document.getElementById('showMask').style.display='block';}
function btnclose(){document.getElementById('thisBG').style.display='none';document.getElementById('showMask').style.display='none';}
</script>
</head>
<body>
<form id="form1" runat="server">
<div>每页 <asp:DropDownList ID="DdlNum" runat="server" AutoPostBack="true" OnSelectedIndexChanged="BtnQueryClick">
    <asp:ListItem Selected="True">20</asp:ListItem><asp:ListItem>50</asp:ListItem><asp:ListItem>100</asp:ListItem></asp:DropDownList> 行</div>
<asp:GridView ID="GridView1" runat="server" AutoGenerateColumns="false" OnRowDataBound="GridView1RowDataBound" OnRowCreated="GridView1RowCreated" OnSelectedIndexChanging="GridView1SelectedIndexChanging">
    <Columns>
        <asp:TemplateField>
            <HeaderTemplate><asp:CheckBox ID="CheckBox2" runat="server" AutoPostBack="true" OnCheckedChanged="CheckBox2CheckedChanged" /></HeaderTemplate>
            <ItemTemplate><asp:CheckBox ID="CheckBox1" runat="server" /></ItemTemplate>
        </asp:TemplateField>
        <asp:BoundField DataField="id" HeaderText="id" />
        <asp:BoundField DataField="人员编号" HeaderText="人员编号" />
        <asp:BoundField DataField="留言人" HeaderText="留言人" />
        <asp:BoundField DataField="department" HeaderText="所属机构" />
        <asp:BoundField DataField="留言时间" HeaderText="留言时间" />
        <asp:BoundField DataField="留言内容" HeaderText="留言内容" HtmlEncode="false" />
        <asp:BoundField DataField="回复内容" HeaderText="回复内容" HtmlEncode="false" />
        <asp:BoundField DataField="回复人" HeaderText="回复人" />
        <asp:CommandField ShowSelectButton="true" SelectText="回复" HeaderText="回复" />
    </Columns>
</asp:GridView>
<asp:Button ID="btDelAll" runat="server" Text="删除选中留言" OnClick="BtDelAllClick" CausesValidation="false" OnClientClick="return confirm('删除选中的留言？');" />
<asp:Label ID="lbSms" runat="server" ForeColor="Red" />
<table><tr><td id="allowpage" runat="server"></td></tr></table>
<div id="thisBG" runat="server" class="mask"></div>
<div id="showMask" runat="server" class="dlg">
    <table style="width:100%">
        <tr><td style="width:80px">人员编号</td><td><asp:Label ID="lbZhengjian" runat="server" /><asp:Label ID="lbEditId" runat="server" style="display:none" /></td></tr>
        <tr><td>留言人</td><td><asp:Label ID="lbName" runat="server" /> （<asp:Label ID="lbDepartment" runat="server" />）</td></tr>
        <tr><td>留言时间</td><td><asp:Label ID="lbLiuyanTime" runat="server" /></td></tr>
        <tr><td>留言内容</td><td><asp:Label ID="lbLiuyanNeirong" runat="server" /></td></tr>
        <tr><td><asp:Label ID="Label3" runat="server" Text="回复内容" /></td><td><asp:TextBox ID="tbEditNeirong" runat="server" TextMode="MultiLine" Rows="5" Width="95%" />
            <asp:RequiredFieldValidator ID="RequiredFieldValidator5" runat="server" ControlToValidate="tbEditNeirong" ValidationGroup="reply" Display="Dynamic" ErrorMessage="请填写回复内容" />
            <asp:RegularExpressionValidator ID="RegularExpressionValidator4" runat="server" ControlToValidate="tbEditNeirong" ValidationGroup="reply" ValidationExpression="^[\s\S]{1,500}$" Display="Dynamic" ErrorMessage="500字以内" /></td></tr>
        <tr><td></td><td><asp:Button ID="Button2" runat="server" Text="回复" OnClick="Button2Click" ValidationGroup="reply" />
            <asp:CheckBox ID="cbSms" runat="server" Text="短信通知留言人" Visible="false" />
            <input type="button" value="关闭" onclick="btnclose()" /></td></tr>
    </table>
</div>
<asp:Literal ID="Literal1" runat="server" />
</form>
</body>
</html>
