<%@ Page Language="C#" AutoEventWireup="true" CodeBehind="LendSearch.aspx.cs" Inherits="Web.sb.show.LendSearch" %>
<!DOCTYPE html>
<html>
<head id="Head1" runat="server"><meta charset="utf-8" /><title>我的借用</title><link rel="stylesheet" href="/css/site.css" />
<script type="text/javascript">
    function doSubmit2() { var m = document.getElementById('showMask'); if (m) m.style.display = 'block'; var b = document.getElementById('thisBG'); if (b) b.style.display = 'block'; }
    function btnclose() { var m = document.getElementById('showMask'); if (m) m.style.display = 'none'; var b = document.getElementById('thisBG'); if (b) b.style.display = 'none'; }
</script>
<style>#thisBG { display: none; } #showMask { display: none; border: 1px solid #888; padding: 6px; margin: 6px 0; }</style>
</head>
<body>
<form id="fom" runat="server">
<h4>我的借用（申请延期、报损） | <asp:HyperLink ID="HyperLink1" runat="server" NavigateUrl="YanqiSearch.aspx" Text="我的延期申请" /></h4>
<asp:GridView ID="GridView1" runat="server" AutoGenerateColumns="false" OnRowCreated="GridView1RowCreated" OnRowDataBound="GridView1RowDataBound" OnRowCommand="GridView1_RowCommand">
    <Columns>
        <asp:BoundField DataField="id" HeaderText="id" />
        <asp:BoundField DataField="iouid" HeaderText="借用凭证" />
        <asp:BoundField DataField="devicenumber" HeaderText="设备编号" />
        <asp:BoundField DataField="devicename" HeaderText="设备名称" />
        <asp:BoundField DataField="type" HeaderText="型号" />
        <asp:TemplateField HeaderText="详细配置"><ItemTemplate><asp:Label ID="configuration_notv" runat="server" Visible="false" Text='<%# Eval("configuration") %>' /><asp:Label ID="configuration_v" runat="server" /></ItemTemplate></asp:TemplateField>
        <asp:BoundField DataField="lendnumber" HeaderText="借用数量" />
        <asp:BoundField DataField="returnnumber" HeaderText="已还数量" />
        <asp:TemplateField HeaderText="借用说明"><ItemTemplate><asp:Label ID="lendnote_notv" runat="server" Visible="false" Text='<%# Eval("lendnote") %>' /><asp:Label ID="lendnote_v" runat="server" /></ItemTemplate></asp:TemplateField>
        <asp:BoundField DataField="plansreturndate" HeaderText="应还日期" />
        <asp:BoundField DataField="lenddate" HeaderText="借用时间" />
        <asp:TemplateField HeaderText="操作">
            <ItemTemplate>
                <asp:LinkButton ID="lbtYanqi" runat="server" CommandName="yanqi" CommandArgument='<%# Eval("id") %>' Text="申请延期" CausesValidation="false" OnClientClick="return confirm('申请延期归还？');" />
                <asp:LinkButton ID="lbtBaosun" runat="server" CommandName="baosun" CommandArgument='<%# Eval("id") %>' Text="报损" CausesValidation="false" />
            </ItemTemplate>
        </asp:TemplateField>
    </Columns>
</asp:GridView>
<div id="thisBG" runat="server"></div>
<div id="showMask" runat="server">
<table>
    <tr><td>设备编号</td><td><asp:Label ID="lbDevicenumber" runat="server" /><asp:Label ID="lbId" runat="server" Style="display:none" /></td><td>设备名称</td><td><asp:Label ID="lbDevicename" runat="server" /></td></tr>
    <tr><td>类别</td><td><asp:Label ID="lbCategories" runat="server" /></td><td>型号</td><td><asp:Label ID="lbType" runat="server" /></td></tr>
    <tr><td>配置</td><td colspan="3"><asp:Label ID="lbconfiguration" runat="server" /></td></tr>
    <tr><td>可报损数量</td><td><asp:Label ID="lbNumber" runat="server" /> <asp:Label ID="lbUnit1" runat="server" /></td><td>报损原因</td><td><asp:DropDownList ID="ddlLosscause" runat="server" /></td></tr>
    <tr><td>报损数量</td><td><asp:TextBox ID="tbLossnumber" runat="server" Text="1" Width="60" /> <asp:Label ID="lbUnit" runat="server" />
        <asp:RequiredFieldValidator ID="RequiredFieldValidator3" runat="server" ControlToValidate="tbLossnumber" ValidationGroup="loss" Display="Dynamic" ErrorMessage="请输入报损数量" />
        <asp:RegularExpressionValidator ID="RegularExpressionValidator13" runat="server" ControlToValidate="tbLossnumber" ValidationGroup="loss" Display="Dynamic" ValidationExpression="^[1-9]\d*$" ErrorMessage="请输入正整数" /></td>
        <td>报损说明</td><td><asp:TextBox ID="tbLossnote" runat="server" TextMode="MultiLine" Rows="2" /></td></tr>
    <tr><td></td><td colspan="3"><asp:Button ID="btTijiao" runat="server" Text="提交报损" OnClick="BtTijiaoClick" ValidationGroup="loss" />
        <input type="button" value="关闭" onclick="btnclose();" /></td></tr>
</table>
</div>
<asp:Literal ID="Literal1" runat="server" />
</form>
</body>
</html>
