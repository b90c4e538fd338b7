<%@ Page Language="C#" AutoEventWireup="true" CodeBehind="MaintenanceList.aspx.cs" Inherits="Web.cg.show.maintenance.MaintenanceList" %>
<!DOCTYPE html>
<html>
<head id="Head1" runat="server"><meta charset="utf-8" /><title>维保管理</title><link rel="stylesheet" href="/css/site.css" />
<style>
    .mask { display: none; position: absolute; top: 40px; left: 40px; background: #fff; border: 1px solid #999; padding: 10px; z-index: 10; }
    .bg { display: none; position: fixed; top: 0; left: 0; width: 100%; height: 100%; background: #000; opacity: .3; z-index: 9; }
</style>
<script type="text/javascript">
    function doSubmit2() { document.getElementById('thisBG').style.display = 'block'; document.getElementById('showMask').style.display = 'block'; }
    function btnclose() { document.getElementById('thisBG').style.display = 'none'; document.getElementById('showMask').style.display = 'none'; }
</script></head>
<body>
<form id="fom" runat="server">
    <div><asp:HyperLink ID="HyperLink2" runat="server" NavigateUrl="MaintenanceList.aspx" Text="维保管理" /> <a href="MaintenanceAdd.aspx">维保登记</a></div>
    <h3>维保中的项目</h3>
    <asp:GridView ID="GridView1" runat="server" AutoGenerateColumns="false" OnSelectedIndexChanging="GridView1SelectedIndexChanging" OnRowCreated="GridView1RowCreated" EmptyDataText="没有维保中的项目">
        <Columns>
            <asp:BoundField DataField="appiouid" HeaderText="编号" />
            <asp:BoundField DataField="title" HeaderText="项目名称" />
            <asp:BoundField DataField="maintenancecom" HeaderText="维保单位" />
            <asp:BoundField DataField="maintenanceenddate" HeaderText="截止日期" />
            <asp:BoundField DataField="maintenancecontacts" HeaderText="联系人" />
            <asp:BoundField DataField="maintenancetel" HeaderText="电话" />
            <asp:HyperLinkField DataNavigateUrlFields="appiouid" DataNavigateUrlFormatString="MaintenanceDetails.aspx?iouid={0}" Text="维保记录" />
            <asp:ButtonField CommandName="Select" Text="修改" />
        </Columns>
    </asp:GridView>
<div id="thisBG" runat="server" class="bg"></div>
<div id="showMask" runat="server" class="mask">
    <table>
        <tr><td>项目</td><td><asp:Label ID="lbTitle" runat="server" />（<asp:Label ID="lbappiouid" runat="server" />）</td></tr>
        <tr><td>截止日期</td><td><asp:TextBox ID="tbupmaintenanceenddate" runat="server" /><asp:RequiredFieldValidator ID="RequiredFieldValidator1" runat="server" ControlToValidate="tbupmaintenanceenddate" Display="Dynamic" ErrorMessage="请填写截止日期" />
            <asp:RegularExpressionValidator ID="RegularExpressionValidator1" runat="server" ControlToValidate="tbupmaintenanceenddate" ValidationExpression="^\d{4}-\d{1,2}-\d{1,2}( [\d:]+)?$" Display="Dynamic" ErrorMessage="日期格式为 2024-01-31" /></td></tr>
        <tr><td>维保单位</td><td><asp:TextBox ID="tbupmaintenancecom" runat="server" /></td></tr>
        <tr><td>联系人</td><td><asp:TextBox ID="tbupmaintenancecontacts" runat="server" /></td></tr>
        <tr><td>电话</td><td><asp:TextBox ID="tbupmaintenancetel" runat="server" /></td></tr>
        <tr><td>状态</td><td><asp:DropDownList ID="ddlState" runat="server"><asp:ListItem Value="维保中" /><asp:ListItem Value="完成" Text="维保结束" /></asp:DropDownList></td></tr>
        <tr><td></td><td><asp:Button ID="btUp" runat="server" Text="保存" OnClick="BtUpClick" /> <input type="button" value="关闭" onclick="btnclose();" /></td></tr>
    </table>
</div>
<asp:Literal ID="Literal1" runat="server" />
</form>
</body>
</html>
