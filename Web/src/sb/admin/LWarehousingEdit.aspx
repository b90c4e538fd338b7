<%@ Page Language="C#" AutoEventWireup="true" EnableEventValidation="false" CodeBehind="LWarehousingEdit.aspx.cs" Inherits="Web.sb.admin.LWarehousingEdit" %>
<!DOCTYPE html>
<html>
<head id="Head1" runat="server"><meta charset="utf-8" /><title>入库修改</title><link rel="stylesheet" href="/css/site.css" />
<script type="text/javascript">
    function doSubmit2() { var m = document.getElementById('showMask'); if (m) m.style.display = 'block'; var b = document.getElementById('thisBG'); if (b) b.style.display = 'block'; }
    function btnclose() { var m = document.getElementById('showMask'); if (m) m.style.display = 'none'; var b = document.getElementById('thisBG'); if (b) b.style.display = 'none'; }
</script>
<style>#thisBG { display: none; } #showMask { display: none; border: 1px solid #888; padding: 6px; margin: 6px 0; }</style>
</head>
<body>
<form id="form1" runat="server">
<h4>入库修改</h4>
<asp:RadioButtonList ID="rbl" runat="server" RepeatDirection="Horizontal" RepeatLayout="Flow" AutoPostBack="true" OnSelectedIndexChanged="RblSelectedIndexChanged">
    <asp:ListItem Value="通过">入库查询</asp:ListItem>
    <asp:ListItem Value="未审核" Selected="True">未审核</asp:ListItem>
    <asp:ListItem Value="审核未通过">审核未通过</asp:ListItem>
</asp:RadioButtonList>
<div id="divSearch" runat="server">在列表中搜索 <asp:TextBox ID="tbSearch" runat="server" /> <asp:Button ID="btSearch" runat="server" Text="搜索" OnClick="BtSearchClick" CausesValidation="false" /></div>
<asp:GridView ID="GridView1" runat="server" AutoGenerateColumns="false" OnSelectedIndexChanging="GridView1SelectedIndexChanging" OnRowCreated="GridView1RowCreated" OnRowDataBound="GridView1RowDataBound">
    <Columns>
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
        <asp:CommandField ShowSelectButton="true" SelectText="修改" />
    </Columns>
</asp:GridView>
<div id="thisBG" runat="server"></div>
<div id="showMask" runat="server">
<table>
<tr><td>设备编号</td><td><asp:Label ID="lbDevicenumber" runat="server" /> <asp:Label ID="lbId" runat="server" Style="display:none" />
    类别 <asp:Label ID="lbCategories" runat="server" /> 审核状态 <asp:Label ID="lbAudited" runat="server" />
    <asp:Button ID="btDel" runat="server" Text="删除该入库记录" OnClick="BtDelClick" CausesValidation="false" OnClientClick="return confirm('确定删除？');" /></td></tr>
<tr><td>设备名称*</td><td><asp:TextBox ID="tbDevicename" runat="server" MaxLength="50" />
    <asp:RequiredFieldValidator ID="RequiredFieldValidator2" runat="server" ControlToValidate="tbDevicename" ValidationGroup="add" Display="Dynamic" ErrorMessage="请输入设备名称" />
    <asp:RegularExpressionValidator ID="RegularExpressionValidator20" runat="server" ControlToValidate="tbDevicename" ValidationGroup="add" Display="Dynamic" ValidationExpression="^[^'&quot;&lt;&gt;]{1,50}$" ErrorMessage="不超过50字，不含引号和尖括号" /></td></tr>
<tr><td>图片</td><td><asp:ImageButton ID="imgBt" runat="server" Visible="false" ImageUrl="/images/blank.gif" Width="80" OnClick="ImgBtClick" CausesValidation="false" />
    <asp:FileUpload ID="FileUpload1" runat="server" /></td></tr>
<tr><td>入库数量*</td><td><asp:TextBox ID="tbInitialinventory" runat="server" MaxLength="8" />
    <asp:RequiredFieldValidator ID="RequiredFieldValidator3" runat="server" ControlToValidate="tbInitialinventory" ValidationGroup="add" Display="Dynamic" ErrorMessage="请输入入库数量" />
    <asp:RegularExpressionValidator ID="RegularExpressionValidator13" runat="server" ControlToValidate="tbInitialinventory" ValidationGroup="add" Display="Dynamic" ValidationExpression="^[1-9]\d*$" ErrorMessage="请输入正整数" />
    单位 <asp:DropDownList ID="ddlUnit" runat="server" /></td></tr>
<tr><td>存放地点*</td><td><asp:DropDownList ID="ddlLocation" runat="server" /></td></tr>
<tr><td>检测周期（天）*</td><td><asp:TextBox ID="tbTestingDays" runat="server" Text="0" MaxLength="5" />
    <asp:RequiredFieldValidator ID="RequiredFieldValidator5" runat="server" ControlToValidate="tbTestingDays" ValidationGroup="add" Display="Dynamic" ErrorMessage="请输入检测周期，不检测填0" />
    <asp:RegularExpressionValidator ID="RegularExpressionValidator18" runat="server" ControlToValidate="tbTestingDays" ValidationGroup="add" Display="Dynamic" ValidationExpression="^\d+$" ErrorMessage="请输入整数" />
    首次检测时间 <asp:TextBox ID="tbFistTestingTime" runat="server" placeholder="yyyy-MM-dd" /></td></tr>
<tr><td>型号</td><td><asp:TextBox ID="tbType" runat="server" MaxLength="50" />
    <asp:RegularExpressionValidator ID="RegularExpressionValidator22" runat="server" ControlToValidate="tbType" ValidationGroup="add" Display="Dynamic" ValidationExpression="^[^'&quot;&lt;&gt;]{0,50}$" ErrorMessage="不超过50字" /></td></tr>
<tr><td>详细配置</td><td><asp:TextBox ID="tbConfiguration" runat="server" TextMode="MultiLine" Rows="3" />
    <asp:RegularExpressionValidator ID="RegularExpressionValidator28" runat="server" ControlToValidate="tbConfiguration" ValidationGroup="add" Display="Dynamic" ValidationExpression="^[^'&quot;&lt;&gt;]{0,500}$" ErrorMessage="不超过500字" /></td></tr>
<tr><td>生产厂家</td><td><asp:TextBox ID="tbProducers" runat="server" MaxLength="50" />
    <asp:RegularExpressionValidator ID="RegularExpressionValidator23" runat="server" ControlToValidate="tbProducers" ValidationGroup="add" Display="Dynamic" ValidationExpression="^[^'&quot;&lt;&gt;]{0,50}$" ErrorMessage="不超过50字" /></td></tr>
<tr><td>单价</td><td><asp:TextBox ID="tbUnitprice" runat="server" MaxLength="12" />
    <asp:RegularExpressionValidator ID="RegularExpressionValidator17" runat="server" ControlToValidate="tbUnitprice" ValidationGroup="add" Display="Dynamic" ValidationExpression="^\d+(\.\d{1,2})?$" ErrorMessage="请输入数字" /></td></tr>
<tr><td>发票号</td><td><asp:TextBox ID="tbInvoice" runat="server" MaxLength="50" />
    <asp:RegularExpressionValidator ID="RegularExpressionValidator27" runat="server" ControlToValidate="tbInvoice" ValidationGroup="add" Display="Dynamic" ValidationExpression="^[^'&quot;&lt;&gt;]{0,50}$" ErrorMessage="不超过50字" /></td></tr>
<tr><td>供应商</td><td><asp:TextBox ID="tbSupplier" runat="server" MaxLength="50" />
    <asp:RegularExpressionValidator ID="RegularExpressionValidator24" runat="server" ControlToValidate="tbSupplier" ValidationGroup="add" Display="Dynamic" ValidationExpression="^[^'&quot;&lt;&gt;]{0,50}$" ErrorMessage="不超过50字" /></td></tr>
<tr><td>经办人</td><td><asp:TextBox ID="tbTransactor" runat="server" MaxLength="50" />
    <asp:RegularExpressionValidator ID="RegularExpressionValidator25" runat="server" ControlToValidate="tbTransactor" ValidationGroup="add" Display="Dynamic" ValidationExpression="^[^'&quot;&lt;&gt;]{0,50}$" ErrorMessage="不超过50字" /></td></tr>
<tr><td>保修期至</td><td><asp:TextBox ID="tbWarrantydate" runat="server" /></td></tr>
<tr><td>会计凭证号</td><td><asp:TextBox ID="tbAcountingdocumentsid" runat="server" MaxLength="50" />
    <asp:RegularExpressionValidator ID="RegularExpressionValidator26" runat="server" ControlToValidate="tbAcountingdocumentsid" ValidationGroup="add" Display="Dynamic" ValidationExpression="^[^'&quot;&lt;&gt;]{0,50}$" ErrorMessage="不超过50字" /></td></tr>
<tr><td>状态</td><td><asp:RadioButtonList ID="rdlState" runat="server" RepeatDirection="Horizontal" RepeatLayout="Flow">
        <asp:ListItem Value="正常" Selected="True">正常</asp:ListItem>
        <asp:ListItem Value="仓库">仓库</asp:ListItem>
    </asp:RadioButtonList></td></tr>
<tr><td></td><td><asp:Button ID="btAddDevice" runat="server" Text="保存（重新提交审核）" OnClick="BtAddDeviceClick" ValidationGroup="add" />
    <input type="button" value="关闭" onclick="btnclose();" /></td></tr>
</table>
</div>
<asp:Literal ID="Literal1" runat="server" />
</form>
</body>
</html>
