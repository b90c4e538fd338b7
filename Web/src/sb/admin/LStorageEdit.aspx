<%@ Page Language="C#" AutoEventWireup="true" EnableEventValidation="false" CodeBehind="LStorageEdit.aspx.cs" Inherits="Web.sb.admin.LStorageEdit" %>
<!DOCTYPE html>
<html>
<head id="Head1" runat="server"><meta charset="utf-8" /><title>库存变更</title><link rel="stylesheet" href="/css/site.css" />
<script type="text/javascript">
    function doSubmit2() { var m = document.getElementById('showMask'); if (m) m.style.display = 'block'; var b = document.getElementById('thisBG'); if (b) b.style.display = 'block'; }
    function btnclose() { var m = document.getElementById('showMask'); if (m) m.style.display = 'none'; var b = document.getElementById('thisBG'); if (b) b.style.display = 'none'; }
</script>
<style>#thisBG { display: none; } #showMask { display: none; border: 1px solid #888; padding: 6px; margin: 6px 0; }</style>
</head>
<body>
<form id="form1" runat="server">
<h4>库存变更申请</h4>
<div>
    类别 <asp:DropDownList ID="ddlCategories" runat="server" />
    设备 <asp:TextBox ID="tbDevicename" runat="server" placeholder="名称/编号/序列号" />
    <asp:RadioButtonList ID="rdlState" runat="server" RepeatDirection="Horizontal" RepeatLayout="Flow">
        <asp:ListItem Value="正常" Selected="True">正常</asp:ListItem>
        <asp:ListItem Value="仓库">仓库</asp:ListItem>
    </asp:RadioButtonList>
    <asp:CheckBox ID="cb0" runat="server" Text="含零库存" />
    <asp:Button ID="tbSub" runat="server" Text="查询" OnClick="TbSubClick" CausesValidation="false" />
    <asp:Label ID="lbMessage" runat="server" />
</div>
<div id="divSearch" runat="server" visible="false">在结果中搜索 <asp:TextBox ID="tbSearch" runat="server" /> <asp:Button ID="btSearch" runat="server" Text="搜索" OnClick="BtSearchClick" CausesValidation="false" /></div>
<asp:GridView ID="GridView1" runat="server" AutoGenerateColumns="true" OnSelectedIndexChanging="GridView1SelectedIndexChanging" OnRowCreated="GridView1RowCreated" OnRowDataBound="GridView1RowDataBound">
    <Columns>
        <asp:BoundField DataField="序号" HeaderText="序号" />
        <asp:TemplateField HeaderText="设备编号">
            <ItemTemplate><asp:LinkButton ID="LinkButton1" runat="server" CommandName="Select" Text='<%# Eval("设备编号") %>' CausesValidation="false" /></ItemTemplate>
        </asp:TemplateField>
    </Columns>
</asp:GridView>
<div id="thisBG" runat="server"></div>
<div id="showMask" runat="server">
<table>
<tr><td>设备编号</td><td><asp:Label ID="lbDevicenumber" runat="server" /></td><td>变更为</td></tr>
<tr><td>图片</td><td><asp:ImageButton ID="imgBt" runat="server" Visible="false" ImageUrl="/images/blank.gif" Width="80" OnClick="ImgBtClick" CausesValidation="false" /></td><td><asp:FileUpload ID="FileUpload1" runat="server" /></td></tr>
<tr><td>设备名称</td><td><asp:Label ID="lbDevicename" runat="server" /></td><td><asp:TextBox ID="tbDevicenameEdit" runat="server" MaxLength="50" />
    <asp:RequiredFieldValidator ID="RequiredFieldValidator3" runat="server" ControlToValidate="tbDevicenameEdit" ValidationGroup="edit" Display="Dynamic" ErrorMessage="请输入设备名称" />
    <asp:RegularExpressionValidator ID="RegularExpressionValidator21" runat="server" ControlToValidate="tbDevicenameEdit" ValidationGroup="edit" Display="Dynamic" ValidationExpression="^[^'&quot;&lt;&gt;]{1,50}$" ErrorMessage="不超过50字" /></td></tr>
<tr><td>类别</td><td><asp:Label ID="CategoriesName" runat="server" /><asp:Label ID="CategoriesId" runat="server" Style="display:none" /></td><td><asp:DropDownList ID="ddlCategoriesEdit" runat="server" /></td></tr>
<tr><td>序列号</td><td><asp:Label ID="lbSn" runat="server" /></td><td><asp:TextBox ID="tbSnEdit" runat="server" MaxLength="50" />
    <asp:RegularExpressionValidator ID="RegularExpressionValidator2" runat="server" ControlToValidate="tbSnEdit" ValidationGroup="edit" Display="Dynamic" ValidationExpression="^[^'&quot;&lt;&gt;]{0,50}$" ErrorMessage="不超过50字" /></td></tr>
<tr><td>库存数量</td><td><asp:Label ID="lbInitialinventory" runat="server" /> <asp:Label ID="lbUnit" runat="server" /></td><td><asp:TextBox ID="tbInitialinventoryEdit" runat="server" MaxLength="8" /> <asp:Label ID="lbUnitEdit" runat="server" />
    <asp:RequiredFieldValidator ID="RequiredFieldValidator4" runat="server" ControlToValidate="tbInitialinventoryEdit" ValidationGroup="edit" Display="Dynamic" ErrorMessage="请输入数量" />
    <asp:RegularExpressionValidator ID="RegularExpressionValidator22" runat="server" ControlToValidate="tbInitialinventoryEdit" ValidationGroup="edit" Display="Dynamic" ValidationExpression="^\d+$" ErrorMessage="请输入整数" /></td></tr>
<tr><td>型号</td><td><asp:Label ID="lbType" runat="server" /></td><td><asp:TextBox ID="tbTypeEdit" runat="server" MaxLength="50" />
    <asp:RegularExpressionValidator ID="RegularExpressionValidator24" runat="server" ControlToValidate="tbTypeEdit" ValidationGroup="edit" Display="Dynamic" ValidationExpression="^[^'&quot;&lt;&gt;]{0,50}$" ErrorMessage="不超过50字" /></td></tr>
<tr><td>存放地点</td><td><asp:Label ID="lbLocation" runat="server" /><asp:Label ID="LbLocationId" runat="server" Style="display:none" /></td><td><asp:DropDownList ID="ddlLocationEdit" runat="server" /></td></tr>
<tr><td>库存状态</td><td><asp:Label ID="lbState" runat="server" /></td><td><asp:RadioButtonList ID="rdlStateEdit" runat="server" RepeatDirection="Horizontal" RepeatLayout="Flow">
        <asp:ListItem Value="正常" Selected="True">正常</asp:ListItem>
        <asp:ListItem Value="仓库">仓库</asp:ListItem>
    </asp:RadioButtonList></td></tr>
<tr><td>详细配置</td><td><asp:Label ID="lbConfiguration" runat="server" /></td><td><asp:TextBox ID="tbConfigurationEdit" runat="server" TextMode="MultiLine" Rows="3" />
    <asp:RegularExpressionValidator ID="RegularExpressionValidator28" runat="server" ControlToValidate="tbConfigurationEdit" ValidationGroup="edit" Display="Dynamic" ValidationExpression="^[^'&quot;&lt;&gt;]{0,500}$" ErrorMessage="不超过500字" /></td></tr>
<tr><td></td><td><asp:CheckBox ID="cbEdit" runat="server" Text="直接生效（不需审核）" /></td><td><asp:Button ID="btEdit" runat="server" Text="提交变更" OnClick="BtEditClick" ValidationGroup="edit" />
    <input type="button" value="关闭" onclick="btnclose();" /></td></tr>
</table>
</div>
<asp:Literal ID="Literal1" runat="server" />
</form>
</body>
</html>
