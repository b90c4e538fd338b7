<%@ Page Language="C#" AutoEventWireup="true" CodeBehind="LStorageSearch.aspx.cs" Inherits="Web.sb.admin.LStorageSearch" %>
<!DOCTYPE html>
<html>
<head id="Head1" runat="server"><meta charset="utf-8" /><title>库存查询</title><link rel="stylesheet" href="/css/site.css" />
<script type="text/javascript">
    function doSubmit2() { var m = document.getElementById('showMask'); if (m) m.style.display = 'block'; var b = document.getElementById('thisBG'); if (b) b.style.display = 'block'; }
    function btnclose() { var m = document.getElementById('showMask'); if (m) m.style.display = 'none'; var b = document.getElementById('thisBG'); if (b) b.style.display = 'none'; }
</script>
<style>#thisBG { display: none; } #showMask { display: none; border: 1px solid #888; padding: 6px; margin: 6px 0; }</style>
</head>
<body>
<form id="form1" runat="server">
<h4>库存查询</h4>
<div>
    类别 <asp:DropDownList ID="ddlCategories" runat="server" />
    设备 <asp:TextBox ID="tbDevicename" runat="server" placeholder="名称/编号/序列号" />
    <asp:RadioButtonList ID="rdlState" runat="server" RepeatDirection="Horizontal" RepeatLayout="Flow">
        <asp:ListItem Value="正常" Selected="True">正常</asp:ListItem>
        <asp:ListItem Value="仓库">仓库</asp:ListItem>
    </asp:RadioButtonList>
    <asp:CheckBox ID="cb0" runat="server" Text="含零库存" />
    <asp:Button ID="tbSub" runat="server" Text="查询" OnClick="TbSubClick" />
    <asp:Label ID="lbMessage" runat="server" />
</div>
<div id="divSearch" runat="server" visible="false">在结果中搜索 <asp:TextBox ID="tbSearch" runat="server" /> <asp:Button ID="btSearch" runat="server" Text="搜索" OnClick="BtSearchClick" /></div>
<table><tr><td id="allowpage" runat="server">
<asp:GridView ID="GridView1" runat="server" AutoGenerateColumns="true" OnSelectedIndexChanging="GridView1SelectedIndexChanging" OnRowCreated="GridView1RowCreated">
    <Columns>
        <asp:TemplateField>
            <HeaderTemplate><asp:CheckBox ID="CheckBox2" runat="server" AutoPostBack="true" OnCheckedChanged="CheckBox2CheckedChanged" Text="全选" /></HeaderTemplate>
            <ItemTemplate><asp:CheckBox ID="CheckBox1" runat="server" /></ItemTemplate>
        </asp:TemplateField>
        <asp:BoundField DataField="序号" HeaderText="序号" />
        <asp:TemplateField HeaderText="设备编号">
            <ItemTemplate><asp:LinkButton ID="LinkButton1" runat="server" CommandName="Select" Text='<%# Eval("设备编号") %>' CausesValidation="false" /></ItemTemplate>
        </asp:TemplateField>
    </Columns>
</asp:GridView>
</td></tr></table>
<div id="divPrint" runat="server" visible="false">
    标签类型 <asp:DropDownList ID="ddlCodeMod" runat="server" />
    <asp:Button ID="btCode" runat="server" Text="打印选中设备标签" OnClick="BtCodeClick" />
</div>
<asp:Button ID="btPrintView" runat="server" Text="打印预览" OnClick="BtPrintViewClick" Visible="false" />
<asp:Button ID="btExcel" runat="server" Text="导出Excel" OnClick="BtExcelClick" Visible="false" />
<div id="thisBG" runat="server"></div>
<div id="showMask" runat="server">
    <table>
        <tr><td>设备编号</td><td><asp:Label ID="lbDevicenumber" runat="server" /></td><td>设备名称</td><td><asp:Label ID="lbDevicename" runat="server" /></td></tr>
        <tr><td>图片</td><td><asp:ImageButton ID="imgBt" runat="server" Visible="false" ImageUrl="/images/blank.gif" Width="80" OnClick="ImgBtClick" /></td><td>类别</td><td><asp:Label ID="lbCategories" runat="server" /></td></tr>
        <tr><td>序列号</td><td><asp:Label ID="lbSn" runat="server" /></td><td>库存</td><td><asp:Label ID="lbInitialinventory" runat="server" /> <asp:Label ID="lbUnit" runat="server" /></td></tr>
        <tr><td>状态</td><td><asp:Label ID="lbState" runat="server" /></td><td>型号</td><td><asp:Label ID="lbType" runat="server" /></td></tr>
        <tr><td>存放地点</td><td><asp:Label ID="lbLocation" runat="server" /></td><td>配置</td><td><asp:Label ID="lbConfiguration" runat="server" /></td></tr>
    </table>
    <input type="button" value="关闭" onclick="btnclose();" />
</div>
<asp:Literal ID="Literal1" runat="server" />
</form>
</body>
</html>
