<%@ Page Language="C#" AutoEventWireup="true" EnableEventValidation="false" CodeBehind="LWarehousingSerch.aspx.cs" Inherits="Web.sb.admin.LWarehousingSerch" %>
<!DOCTYPE html>
<html>
<head id="Head1" runat="server"><meta charset="utf-8" /><title>入库查询</title><link rel="stylesheet" href="/css/site.css" />
<script type="text/javascript">
    function doSubmit2() { var m = document.getElementById('showMask'); if (m) m.style.display = 'block'; var b = document.getElementById('thisBG'); if (b) b.style.display = 'block'; }
    function btnclose() { var m = document.getElementById('showMask'); if (m) m.style.display = 'none'; var b = document.getElementById('thisBG'); if (b) b.style.display = 'none'; }
</script>
<style>#thisBG { display: none; } #showMask { display: none; border: 1px solid #888; padding: 6px; margin: 6px 0; }</style>
</head>
<body>
<form id="form1" runat="server">
<h4>入库查询</h4>
<asp:RadioButtonList ID="rbl" runat="server" RepeatDirection="Horizontal" RepeatLayout="Flow" AutoPostBack="true" OnSelectedIndexChanged="RblSelectedIndexChanged">
    <asp:ListItem Value="查询" Selected="True">入库查询</asp:ListItem>
    <asp:ListItem Value="未审核">未审核（修改）</asp:ListItem>
    <asp:ListItem Value="审核未通过">审核未通过（修改）</asp:ListItem>
</asp:RadioButtonList>
<div>
    查询方式 <asp:DropDownList ID="ddl" runat="server" AutoPostBack="true" OnSelectedIndexChanged="DdlSelectedIndexChanged">
        <asp:ListItem Value="设备类别">设备类别</asp:ListItem>
        <asp:ListItem Value="设备">设备</asp:ListItem>
        <asp:ListItem Value="入库人">入库人</asp:ListItem>
        <asp:ListItem Value="经手人">经手人</asp:ListItem>
        <asp:ListItem Value="审核人">审核人</asp:ListItem>
        <asp:ListItem Value="供货商">供货商</asp:ListItem>
        <asp:ListItem Value="生产商">生产商</asp:ListItem>
    </asp:DropDownList>
    <asp:DropDownList ID="ddlCategories" runat="server" />
    <asp:TextBox ID="tb" runat="server" Visible="false" />
    <span id="spanDate" runat="server">入库时间 <asp:TextBox ID="tbGettime_Star" runat="server" Width="90" /> 至 <asp:TextBox ID="tbGettime_End" runat="server" Width="90" /></span>
    <asp:Button ID="btCha" runat="server" Text="查询" OnClick="BtChaClick" />
    <asp:Label ID="lbMessage" runat="server" />
</div>
<div id="divSearch" runat="server" visible="false">在结果中搜索 <asp:TextBox ID="tbSearch" runat="server" /> <asp:Button ID="btSearch" runat="server" Text="搜索" OnClick="BtSearchClick" /></div>
<asp:GridView ID="GridView1" runat="server" AutoGenerateColumns="true" OnSelectedIndexChanging="GridView1SelectedIndexChanging" OnRowCreated="GridView1RowCreated" OnRowDataBound="GridView1RowDataBound" />
<div id="divOut" runat="server" visible="false">
    <asp:Button ID="btPrintView" runat="server" Text="打印预览" OnClick="BtPrintViewClick" />
    <asp:Button ID="btExcel" runat="server" Text="导出Excel" OnClick="BtExcelClick" />
</div>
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
    </table>
    <input type="button" value="关闭" onclick="btnclose();" />
</div>
<asp:Literal ID="Literal1" runat="server" />
</form>
</body>
</html>
