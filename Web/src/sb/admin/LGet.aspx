<%@ Page Language="C#" AutoEventWireup="true" CodeBehind="LGet.aspx.cs" Inherits="Web.sb.admin.LGet" %>
<!DOCTYPE html>
<html>
<head id="Head1" runat="server"><meta charset="utf-8" /><title>耗材领用</title><link rel="stylesheet" href="/css/site.css" />
<script type="text/javascript">
    function doSubmit2() { var m = document.getElementById('showMask'); if (m) m.style.display = 'block'; var b = document.getElementById('thisBG'); if (b) b.style.display = 'block'; }
    function btnclose() { var m = document.getElementById('showMask'); if (m) m.style.display = 'none'; var b = document.getElementById('thisBG'); if (b) b.style.display = 'none'; }
</script>
<style>#thisBG { display: none; } #showMask { display: none; border: 1px solid #888; padding: 6px; margin: 6px 0; }</style>
</head>
<body>
<form id="form1" runat="server" defaultbutton="btSelect">
<h4>耗材领用</h4>
<div>
    <asp:TextBox ID="tbStaff" runat="server" placeholder="人员编号/电话/智能卡/邮箱" />
    <asp:Button ID="btSelect" runat="server" Text="确定" OnClick="BtSelectClick" ValidationGroup="sel" />
    <asp:RequiredFieldValidator ID="RequiredFieldValidator3" runat="server" ControlToValidate="tbStaff" ValidationGroup="sel" Display="Dynamic" ErrorMessage="请输入人员或物品编号" />
    <asp:Label ID="lbMessage" runat="server" ForeColor="Red" />
</div>
<div>
    <asp:Label ID="lbStaffnumber0" runat="server" /><asp:Label ID="lbStaffnumber" runat="server" /> <asp:Label ID="lbStaffname" runat="server" />
    <asp:Label ID="lbDeviceNumber" runat="server" Style="display:none" />
</div>
<asp:GridView ID="GridView1" runat="server" AutoGenerateColumns="false" OnRowEditing="GridView1_RowEditing" OnRowUpdating="GridView1_RowUpdating"
    OnRowCancelingEdit="GridView1_RowCancelingEdit" OnRowDeleting="GridView1RowDeleting" OnRowCreated="GridView1RowCreated">
    <Columns>
        <asp:CommandField ShowEditButton="true" EditText="修改" UpdateText="更新" CancelText="取消" CausesValidation="false" />
        <asp:BoundField DataField="devicenumber" HeaderText="物品编号" ReadOnly="true" />
        <asp:BoundField DataField="devicename" HeaderText="物品名称" ReadOnly="true" />
        <asp:BoundField DataField="categories" HeaderText="类别" ReadOnly="true" />
        <asp:BoundField DataField="type" HeaderText="型号" ReadOnly="true" />
        <asp:BoundField DataField="configuration" HeaderText="配置" ReadOnly="true" />
        <asp:TemplateField HeaderText="领用数量">
            <ItemTemplate><asp:Label ID="lbGetnumber" runat="server" Text='<%# Eval("getnumber") %>' /></ItemTemplate>
            <EditItemTemplate>
                <asp:TextBox ID="tbGetnumber" runat="server" Width="50" Text='<%# Eval("getnumber") %>' />
            </EditItemTemplate>
        </asp:TemplateField>
        <asp:TemplateField HeaderText="领用说明">
            <ItemTemplate><asp:Label ID="lbGetnote" runat="server" Text='<%# Eval("getnote") %>' /></ItemTemplate>
            <EditItemTemplate>
                <asp:TextBox ID="tbGetnote" runat="server" Text='<%# Eval("getnote") %>' />
            </EditItemTemplate>
        </asp:TemplateField>
        <asp:BoundField DataField="unit" HeaderText="单位" ReadOnly="true" />
        <asp:TemplateField HeaderText="删除">
            <ItemTemplate><asp:LinkButton ID="lbtDel" runat="server" CommandName="Delete" Text="删除" CausesValidation="false" OnClientClick="return confirm('取消该物品的预领？');" /></ItemTemplate>
        </asp:TemplateField>
        <asp:BoundField DataField="id" HeaderText="id" ReadOnly="true" />
    </Columns>
</asp:GridView>
<asp:Button ID="btGet" runat="server" Text="领用" OnClick="BtLendClick" Visible="false" CausesValidation="false" />
<div id="thisBG" runat="server"></div>
<div id="showMask" runat="server">
    <h4>领用凭证</h4>
    凭证号：<asp:Label ID="lbIouid" runat="server" />
    领用人编号：<asp:Label ID="geterid" runat="server" />
    领用人：<asp:Label ID="geter" runat="server" />
    办理人：<asp:Label ID="lbManaer" runat="server" />
    <asp:GridView ID="GridView2" runat="server" AutoGenerateColumns="true" OnRowCreated="GridView2RowCreated" />
    <asp:Button ID="btnPrint" runat="server" Text="打印凭证" OnClick="BtnPrintClick" CausesValidation="false" />
    <asp:Button ID="BtC" runat="server" Text="关闭" OnClick="BtCClick" CausesValidation="false" />
</div>
<asp:Literal ID="Literal1" runat="server" />
</form>
</body>
</html>
