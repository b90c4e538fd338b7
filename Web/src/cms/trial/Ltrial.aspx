<%@ Page Language="C#" AutoEventWireup="true" CodeBehind="Ltrial.aspx.cs" Inherits="Web.cms.trial.Ltrial" %>
<!DOCTYPE html>
<html>
<head runat="server"><meta charset="utf-8" /><title>试用申请处理</title><link rel="stylesheet" href="/css/site.css" />
<style>.mask{display:none;position:fixed;left:0;top:0;width:100%;height:100%;background:#000;opacity:.3}.dlg{display:none;position:absolute;left:10%;top:30px;width:75%;background:#fff;border:1px solid #888;padding:10px}</style>
<script type="text/javascript">
function doSubmit2(){document.getElementById('thisBG').style.display='block';document.getElementById('showMask').style.display='block';}
function btnclose(){document.getElementById('thisBG').style.display='none';document.getElementById('showMask').style.display='none';}
</script>
</head>
<body>
<form id="form1" runat="server">
<h4>软件试用申请</h4>
<asp:GridView ID="GridView1" runat="server" AutoGenerateColumns="false" OnRowDataBound="GridView1RowDataBound" OnRowCreated="GridView1RowCreated" OnSelectedIndexChanging="GridView1SelectedIndexChanging">
    <Columns>
        <asp:TemplateField>
            <HeaderTemplate><asp:CheckBox ID="CheckBox2" runat="server" AutoPostBack="true" OnCheckedChanged="CheckBox2CheckedChanged" /></HeaderTemplate>
            <ItemTemplate><asp:CheckBox ID="CheckBox1" runat="server" /></ItemTemplate>
        </asp:TemplateField>
        <asp:BoundField DataField="id" HeaderText="id" />
        <asp:BoundField DataField="type" HeaderText="方式" />
        <asp:BoundField DataField="contact" HeaderText="邮箱/手机" />
        <asp:BoundField DataField="company" HeaderText="使用单位" />
        <asp:BoundField DataField="contacts" HeaderText="联系人" />
        <asp:BoundField DataField="softname" HeaderText="试用软件" />
        <asp:BoundField DataField="days" HeaderText="天数" />
        <asp:BoundField DataField="applydate" HeaderText="申请时间" DataFormatString="{0:yyyy-MM-dd HH:mm}" />
        <asp:BoundField DataField="state" HeaderText="状态" />
        <asp:BoundField DataField="manager" HeaderText="处理人" />
        <asp:CommandField ShowSelectButton="true" SelectText="处理" HeaderText="处理" />
    </Columns>
</asp:GridView>
<p>每页 <asp:DropDownList ID="DdlNum" runat="server" AutoPostBack="true" OnSelectedIndexChanged="BtnQueryClick">
    <asp:ListItem Selected="True">20</asp:ListItem><asp:ListItem>50</asp:ListItem><asp:ListItem>100</asp:ListItem></asp:DropDownList> 行</p>
<div id="allowpage" runat="server"></div>
<p><asp:Button ID="btDelAll" runat="server" Text="删除所选" OnClick="BtDelAllClick" OnClientClick="return confirm('删除所选申请？');" /></p>
<div id="thisBG" class="mask"></div>
<div id="showMask" class="dlg">
    <asp:Label ID="LbId" runat="server" style="display:none" /><asp:Label ID="LbType" runat="server" style="display:none" />
    <table class="form">
        <tr><td>联系方式</td><td><asp:Label ID="LbContact" runat="server" /></td></tr>
        <tr><td>使用单位</td><td><asp:Label ID="LbCompany" runat="server" /></td></tr>
        <tr><td>联系人</td><td><asp:Label ID="LbContacts" runat="server" /></td></tr>
        <tr><td>试用软件</td><td><asp:Label ID="LbSoftName" runat="server" /></td></tr>
        <tr><td>状态</td><td><asp:DropDownList ID="DdlState" runat="server" AutoPostBack="true" OnSelectedIndexChanged="DdlStateSelectedIndexChanged">
            <asp:ListItem>申请中</asp:ListItem>
            <asp:ListItem>处理中</asp:ListItem>
            <asp:ListItem>已开通</asp:ListItem>
            <asp:ListItem>未通过</asp:ListItem>
        </asp:DropDownList></td></tr>
        <tr><td>试用天数</td><td><asp:TextBox ID="TbDays" runat="server" Width="60" /></td></tr>
        <tr><td>试用地址</td><td><asp:TextBox ID="TbTrialAdd" runat="server" Width="300" /></td></tr>
        <tr><td>管理密码</td><td><asp:TextBox ID="TbTrialPsd" runat="server" /></td></tr>
    </table>
    <p><asp:Button ID="Button2" runat="server" Text="保存并通知" OnClick="Button2Click" />
    <input type="button" value="关闭" onclick="btnclose()" /> <asp:Label ID="lbSms" runat="server" CssClass="err" /></p>
</div>
<asp:Literal ID="Literal1" runat="server" />
</form>
</body>
</html>
