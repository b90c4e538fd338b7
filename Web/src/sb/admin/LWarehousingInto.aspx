<%@ Page Language="C#" AutoEventWireup="true" CodeBehind="LWarehousingInto.aspx.cs" Inherits="Web.sb.admin.LWarehousingInto" %>
<!DOCTYPE html>
<html>
<head id="Head1" runat="server"><meta charset="utf-8" /><title>设备入库</title><link rel="stylesheet" href="/css/site.css" />
<style>td { padding: 2px 4px; }</style>
</head>
<body>
<form id="form1" runat="server">
<h4>设备入库</h4>
<asp:Panel ID="Panel1" runat="server" Visible="false">
    最近入库：
    <asp:GridView ID="GridView1" runat="server" AutoGenerateColumns="false" OnRowCreated="GridView1RowCreated">
        <Columns>
            <asp:BoundField DataField="id" HeaderText="id" />
            <asp:BoundField DataField="devicenumber" HeaderText="设备编号" />
            <asp:BoundField DataField="devicename" HeaderText="设备名称" />
            <asp:BoundField DataField="categories" HeaderText="类别" />
            <asp:BoundField DataField="type" HeaderText="型号" />
            <asp:BoundField DataField="initialinventory" HeaderText="数量" />
            <asp:BoundField DataField="unit" HeaderText="单位" />
            <asp:BoundField DataField="sn" HeaderText="序列号" />
            <asp:BoundField DataField="audited" HeaderText="审核" />
            <asp:BoundField DataField="intostoragetime" HeaderText="入库时间" />
        </Columns>
    </asp:GridView>
    <asp:Button ID="btMore" runat="server" Text="更多入库记录" OnClick="BtMoreClick" CausesValidation="false" />
</asp:Panel>
<asp:Label ID="lbMessage" runat="server" ForeColor="Red" />
<table>
<tr><td>序列号</td><td><asp:TextBox ID="tbSn" runat="server" MaxLength="50" />
    <asp:Button ID="btSelectStorage" runat="server" Text="查询入库记录" OnClick="BtSelectStorageClick" CausesValidation="false" />
    <asp:RegularExpressionValidator ID="RegularExpressionValidator2" runat="server" ControlToValidate="tbSn" ValidationGroup="add" Display="Dynamic" ValidationExpression="^[^'&quot;&lt;&gt;]{0,50}$" ErrorMessage="序列号不超过50字" />
    <asp:Button ID="btAddnumber" runat="server" Text="追加入库数量" OnClick="BtAddnumberClick" Visible="false" CausesValidation="false" /></td></tr>
<tr><td>设备类别*</td><td><asp:DropDownList ID="ddlCategories" runat="server" />
    <asp:Button ID="btCopyDevice" runat="server" Text="复制同类设备信息" OnClick="BtCopyDeviceClick" CausesValidation="false" /></td></tr>
<tr><td>设备编号*</td><td><asp:TextBox ID="tbDevicenumber" runat="server" MaxLength="50" AutoPostBack="true" OnTextChanged="TbDevicenumberTextChanged" />
    <asp:Button ID="btGetDevicenumber" runat="server" Text="生成编号" OnClick="BtGetDeviceNumberClick" CausesValidation="false" />
    <asp:Button ID="btCode" runat="server" Text="打印标签" OnClick="BtCodeClick" CausesValidation="false" />
    <asp:DropDownList ID="ddlCodeMod" runat="server" />
    <asp:RequiredFieldValidator ID="RequiredFieldValidator1" runat="server" ControlToValidate="tbDevicenumber" ValidationGroup="add" Display="Dynamic" ErrorMessage="请输入设备编号" />
    <asp:RegularExpressionValidator ID="RegularExpressionValidator19" runat="server" ControlToValidate="tbDevicenumber" ValidationGroup="add" Display="Dynamic" ValidationExpression="^[A-Za-z0-9_\-]{1,50}$" ErrorMessage="设备编号只能是字母、数字" />
    <asp:Label ID="lbDevicenumber" runat="server" /></td></tr>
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
<tr><td></td><td><asp:Button ID="btAddDevice" runat="server" Text="入库" OnClick="BtAddDeviceClick" ValidationGroup="add" /></td></tr>
</table>
</form>
</body>
</html>
