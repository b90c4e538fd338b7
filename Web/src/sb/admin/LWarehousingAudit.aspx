<%@ Page Language="C#" AutoEventWireup="true" CodeBehind="LWarehousingAudit.aspx.cs" Inherits="Web.sb.admin.LWarehousingAudit" %>
<!DOCTYPE html>
<html>
<head id="Head1" runat="server"><meta charset="utf-8" /><title>入库审核</title><link rel="stylesheet" href="/css/site.css" />
<script type="text/javascript">
    function doSubmit2() { var m = document.getElementById('showMask'); if (m) m.style.display = 'block'; var b = document.getElementById('thisBG'); if (b) b.style.display = 'block'; }
    function btnclose() { var m = document.getElementById('showMask'); if (m) m.style.display = 'none'; var b = document.getElementById('thisBG'); if (b) b.style.display = 'none'; }
</script>
<style>#thisBG { display: none; } #showMask { display: none; border: 1px solid #888; padding: 6px; margin: 6px 0; }</style>
</head>
<body>
<form id="form1" runat="server">
<h4>入库审核</h4>
<asp:RadioButtonList ID="rbl" runat="server" RepeatDirection="Horizontal" RepeatLayout="Flow" AutoPostBack="true" OnSelectedIndexChanged="RblSelectedIndexChanged">
    <asp:ListItem Value="未审核" Selected="True">未审核</asp:ListItem>
    <asp:ListItem Value="审核未通过">审核未通过（重新审核）</asp:ListItem>
</asp:RadioButtonList>
<asp:Label ID="lbMessage" runat="server" />
<asp:GridView ID="GridView1" runat="server" AutoGenerateColumns="false" OnSelectedIndexChanging="GridView1SelectedIndexChanging" OnRowCreated="GridView1RowCreated">
    <Columns>
        <asp:TemplateField>
            <HeaderTemplate><asp:CheckBox ID="CheckBox2" runat="server" AutoPostBack="true" OnCheckedChanged="CheckBox2CheckedChanged" Text="全选" /></HeaderTemplate>
            <ItemTemplate><asp:CheckBox ID="CheckBox1" runat="server" /></ItemTemplate>
        </asp:TemplateField>
        <asp:BoundField DataField="id" HeaderText="id" />
        <asp:BoundField DataField="devicenumber" HeaderText="设备编号" />
        <asp:BoundField DataField="devicename" HeaderText="设备名称" />
        <asp:BoundField DataField="categories" HeaderText="类别" />
        <asp:BoundField DataField="type" HeaderText="型号" />
        <asp:BoundField DataField="initialinventory" HeaderText="数量" />
        <asp:BoundField DataField="unit" HeaderText="单位" />
        <asp:BoundField DataField="sn" HeaderText="序列号" />
        <asp:BoundField DataField="manager" HeaderText="录入人" />
        <asp:BoundField DataField="intostoragetime" HeaderText="入库时间" />
        <asp:BoundField DataField="audited" HeaderText="审核状态" />
        <asp:CommandField ShowSelectButton="true" SelectText="审核" />
    </Columns>
</asp:GridView>
<table id="tb_checdedmore" runat="server">
    <tr><td>批量审核：<asp:RadioButtonList ID="rblAudited_more" runat="server" RepeatDirection="Horizontal" RepeatLayout="Flow">
            <asp:ListItem Value="通过" Selected="True">审核通过</asp:ListItem>
            <asp:ListItem Value="审核未通过">审核不通过</asp:ListItem>
        </asp:RadioButtonList>
        <asp:Button ID="btCheck" runat="server" Text="审核选中记录" OnClick="BtCheckedClick" /></td></tr>
</table>
<div id="thisBG" runat="server"></div>
<div id="showMask" runat="server">
    <table>
        <tr><td>设备名称</td><td><asp:Label ID="lbDevicename" runat="server" /></td><td>设备编号</td><td><asp:Label ID="lbDevicenumber" runat="server" /></td></tr>
        <tr><td>类别</td><td><asp:Label ID="lbCategories" runat="server" /></td><td>图片</td><td><asp:ImageButton ID="imgBt" runat="server" Visible="false" ImageUrl="/images/blank.gif" Width="80" OnClick="ImgBtClick" /></td></tr>
        <tr><td>详细配置</td><td colspan="3"><asp:Label ID="lbConfiguration" runat="server" /></td></tr>
        <tr><td>入库数量</td><td><asp:Label ID="lbInitialinventory" runat="server" /> <asp:Label ID="lbUnit" runat="server" /></td><td>序列号</td><td><asp:Label ID="lbSn" runat="server" /></td></tr>
        <tr><td>型号</td><td><asp:Label ID="lbType" runat="server" /></td><td>检测周期/首次检测</td><td><asp:Label ID="lbTestingdays" runat="server" /> / <asp:Label ID="lbTestingtime" runat="server" /></td></tr>
        <tr><td>单价</td><td><asp:Label ID="lbUnitprice" runat="server" /></td><td>录入人</td><td><asp:Label ID="lbManager" runat="server" /></td></tr>
        <tr><td>入库时间</td><td><asp:Label ID="lbIntostoragetime" runat="server" /></td><td>经办人</td><td><asp:Label ID="lbTransactor" runat="server" /></td></tr>
        <tr><td>供应商</td><td><asp:Label ID="lbSupplier" runat="server" /></td><td>发票号</td><td><asp:Label ID="lbInvoice" runat="server" /></td></tr>
        <tr><td>会计凭证号</td><td><asp:Label ID="lbAcountingdocumentsid" runat="server" /></td><td>生产厂家</td><td><asp:Label ID="lbProducers" runat="server" /></td></tr>
        <tr><td>保修期</td><td><asp:Label ID="lbWarrantydate" runat="server" /></td><td>审核人</td><td><asp:Label ID="lbAuditernumber" runat="server" /> <asp:Label ID="lbAuditer" runat="server" /></td></tr>
        <tr><td>审核状态</td><td><asp:Label ID="lbAudited" runat="server" /></td><td>状态</td><td><asp:Label ID="lbState" runat="server" /></td></tr>
        <tr><td>存放地点</td><td colspan="3"><asp:Label ID="lbLocation" runat="server" /></td></tr>
        <tr><td>审核</td><td colspan="3"><asp:RadioButtonList ID="rblAudited" runat="server" RepeatDirection="Horizontal" RepeatLayout="Flow">
                <asp:ListItem Value="通过" Selected="True">审核通过</asp:ListItem>
                <asp:ListItem Value="审核未通过">审核不通过</asp:ListItem>
            </asp:RadioButtonList>
            <asp:Button ID="btTijiao" runat="server" Text="提交" OnClick="BtTijiaoClick" />
            <input type="button" value="关闭" onclick="btnclose();" />
            <asp:Label ID="lbId" runat="server" Style="display:none" /></td></tr>
    </table>
</div>
<asp:Literal ID="Literal1" runat="server" />
</form>
</body>
</html>
