<%@ Page Language="C#" AutoEventWireup="true" EnableEventValidation="false" CodeBehind="LossChecked.aspx.cs" Inherits="Web.sb.show.LossChecked" %>
<!DOCTYPE html>
<html>
<head id="Head1" runat="server"><meta charset="utf-8" /><title>报损审核</title><link rel="stylesheet" href="/css/site.css" />
<script type="text/javascript">
    function doSubmit2() { var m = document.getElementById('showMask'); if (m) m.style.display = 'block'; var b = document.getElementById('thisBG'); if (b) b.style.display = 'block'; }
    function btnclose() { var m = document.getElementById('showMask'); if (m) m.style.display = 'none'; var b = document.getElementById('thisBG'); if (b) b.style.display = 'none'; }
</script>
<style>#thisBG { display: none; } #showMask { display: none; border: 1px solid #888; padding: 6px; margin: 6px 0; }</style>
</head>
<body>
<form id="fom" runat="server">
<h4>报损审核 | <asp:LinkButton ID="LinkButton3" runat="server" Text="报损查询" OnClick="LinkButton3Click" CausesValidation="false" /></h4>
<asp:Label ID="lbMessage" runat="server" />
<div id="divSearch" runat="server">在列表中搜索 <asp:TextBox ID="tbSearch" runat="server" /> <asp:Button ID="btSearch" runat="server" Text="搜索" OnClick="BtSearchClick" /></div>
<asp:GridView ID="GridView1" runat="server" AutoGenerateColumns="false" OnRowCreated="GridView1RowCreated" OnRowDataBound="GridView1RowDataBound" OnSelectedIndexChanging="GridView1SelectedIndexChanging">
    <Columns>
        <asp:BoundField DataField="id" HeaderText="id" />
        <asp:BoundField DataField="devicenumber" HeaderText="设备编号" />
        <asp:BoundField DataField="devicename" HeaderText="设备名称" />
        <asp:BoundField DataField="categoriesname" HeaderText="类别" />
        <asp:BoundField DataField="lossnumber" HeaderText="报损数量" />
        <asp:BoundField DataField="unit" HeaderText="单位" />
        <asp:BoundField DataField="losscause" HeaderText="报损原因" />
        <asp:BoundField DataField="applicantkinds" HeaderText="报损类型" />
        <asp:BoundField DataField="lossapplicant" HeaderText="申请人" />
        <asp:BoundField DataField="applicanttime" HeaderText="申请时间" />
        <asp:BoundField DataField="managerdecided" HeaderText="管理员意见" />
        <asp:BoundField DataField="checkdecided" HeaderText="审核意见" />
        <asp:CommandField ShowSelectButton="true" SelectText="审核" />
    </Columns>
</asp:GridView>
<div id="thisBG" runat="server"></div>
<div id="showMask" runat="server">
<table>
    <tr><td>设备编号</td><td><asp:Label ID="lbDevicenumber" runat="server" /><asp:Label ID="lbId" runat="server" Style="display:none" /><asp:Label ID="lbOriginaldataid" runat="server" Style="display:none" /></td><td>设备名称</td><td><asp:Label ID="lbDevicename" runat="server" /></td></tr>
    <tr><td>类别</td><td><asp:Label ID="lbCategories" runat="server" /></td><td>型号</td><td><asp:Label ID="lbType" runat="server" /></td></tr>
    <tr><td>配置</td><td colspan="3"><asp:Label ID="lbConfiguration" runat="server" /></td></tr>
    <tr><td>报损数量</td><td><asp:Label ID="lbLossnumber" runat="server" /> <asp:Label ID="lbUnit" runat="server" /></td><td>报损原因</td><td><asp:Label ID="lbLosscause" runat="server" /></td></tr>
    <tr><td>报损说明</td><td><asp:Label ID="lbLossnote" runat="server" /></td><td>报损类型</td><td><asp:Label ID="lbApplicantkinds" runat="server" /></td></tr>
    <tr><td>申请人</td><td><asp:Label ID="lbStaffnumber" runat="server" /> <asp:Label ID="lbStaff" runat="server" /></td><td>申请时间</td><td><asp:Label ID="lbApplicanttime" runat="server" /></td></tr>
    <tr><td>管理员意见</td><td><asp:Label ID="lbManagerdecided" runat="server" /></td><td>审核意见</td><td><asp:Label ID="lbCheckdecided" runat="server" /></td></tr>
    <tr><td>我的意见</td><td><asp:DropDownList ID="ddlManagerdecided" runat="server">
            <asp:ListItem Value="同意报损" Selected="True">同意报损</asp:ListItem>
            <asp:ListItem Value="不同意报损">不同意报损</asp:ListItem>
        </asp:DropDownList></td><td>说明</td><td><asp:TextBox ID="tbManagernote" runat="server" /></td></tr>
    <tr><td></td><td colspan="3"><asp:Button ID="btTijiao" runat="server" Text="提交" OnClick="BtTijiaoClick" />
        <input type="button" value="关闭" onclick="btnclose();" /></td></tr>
</table>
</div>
<asp:Literal ID="Literal1" runat="server" />
</form>
</body>
</html>
