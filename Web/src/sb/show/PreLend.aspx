<%@ Page Language="C#" AutoEventWireup="true" CodeBehind="PreLend.aspx.cs" Inherits="Web.sb.show.PreLend" %>
<!DOCTYPE html>
<html>
<head id="Head1" runat="server"><meta charset="utf-8" /><title>设备预借</title><link rel="stylesheet" href="/css/site.css" />
<script type="text/javascript">
    function doSubmit2() { var m = document.getElementById('showMask'); if (m) m.style.display = 'block'; var b = document.getElementById('thisBG'); if (b) b.style.display = 'block'; }
    function btnclose() { var m = document.getElementById('showMask'); if (m) m.style.display = 'none'; var b = document.getElementById('thisBG'); if (b) b.style.display = 'none'; }
</script>
<style>#thisBG { display: none; } #showMask { display: none; border: 1px solid #888; padding: 6px; margin: 6px 0; }</style>
</head>
<body>
<form id="fom" runat="server">
<h4>设备预借</h4>
<div id="divshowprelend" runat="server" visible="false">
    我的预借：
    <asp:GridView ID="GridView2" runat="server" AutoGenerateColumns="false" OnRowEditing="GridView2_RowEditing" OnRowUpdating="GridView2_RowUpdating"
        OnRowCancelingEdit="GridView2_RowCancelingEdit" OnRowDeleting="GridView2RowDeleting" OnSelectedIndexChanging="GridView2SelectedIndexChanging" OnRowCreated="GridView2RowCreated">
        <Columns>
            <asp:CommandField ShowSelectButton="true" SelectText="查看" />
            <asp:BoundField DataField="devicenumber" HeaderText="设备编号" ReadOnly="true" />
            <asp:BoundField DataField="devicename" HeaderText="设备名称" ReadOnly="true" />
            <asp:BoundField DataField="categories" HeaderText="类别" ReadOnly="true" />
            <asp:BoundField DataField="type" HeaderText="型号" ReadOnly="true" />
            <asp:TemplateField HeaderText="数量">
                <ItemTemplate><asp:Label ID="Label1" runat="server" Text='<%# Eval("lendnumber") %>' /></ItemTemplate>
                <EditItemTemplate><asp:Label ID="Label1" runat="server" Text='<%# Eval("lendnumber") %>' Visible="false" /><asp:TextBox ID="TextBox1" runat="server" Width="50" Text='<%# Eval("lendnumber") %>' /></EditItemTemplate>
            </asp:TemplateField>
            <asp:TemplateField HeaderText="借用说明">
                <ItemTemplate><asp:Label ID="Label2" runat="server" Text='<%# Eval("lendnote") %>' /></ItemTemplate>
                <EditItemTemplate><asp:TextBox ID="TextBox2" runat="server" Text='<%# Eval("lendnote") %>' /></EditItemTemplate>
            </asp:TemplateField>
            <asp:TemplateField HeaderText="计划归还日期">
                <ItemTemplate><asp:Label ID="Label3" runat="server" Text='<%# Eval("plansreturndate") %>' /></ItemTemplate>
                <EditItemTemplate><asp:TextBox ID="TextBox3" runat="server" Width="90" Text='<%# Eval("plansreturndate") %>' /></EditItemTemplate>
            </asp:TemplateField>
            <asp:CommandField ShowEditButton="true" EditText="修改" UpdateText="更新" CancelText="取消" CausesValidation="false" />
            <asp:TemplateField HeaderText="取消预借"><ItemTemplate><asp:LinkButton ID="lbtDel" runat="server" CommandName="Delete" Text="取消" CausesValidation="false" OnClientClick="return confirm('取消该预借？');" /></ItemTemplate></asp:TemplateField>
            <asp:BoundField DataField="id" HeaderText="id" ReadOnly="true" />
            <asp:BoundField DataField="id" HeaderText="序号" ReadOnly="true" />
        </Columns>
    </asp:GridView>
</div>
<div id="DivSearch" runat="server">
    类别 <asp:DropDownList ID="ddlCategories" runat="server" />
    名称 <asp:TextBox ID="tbDevicename" runat="server" />
    <asp:Button ID="tbSub" runat="server" Text="查询设备" OnClick="TbSubClick" CausesValidation="false" />
</div>
<asp:Panel ID="pl" runat="server" Visible="false">
    在结果中搜索 <asp:TextBox ID="tbSearch" runat="server" /> <asp:Button ID="btSearch" runat="server" Text="搜索" OnClick="BtSearchClick" CausesValidation="false" />
    <asp:GridView ID="GridView1" runat="server" AutoGenerateColumns="false" OnRowCreated="GridView1RowCreated" OnRowDataBound="GridView1RowDataBound" OnSelectedIndexChanging="GridView1SelectedIndexChanging">
        <Columns>
            <asp:TemplateField>
                <HeaderTemplate><asp:CheckBox ID="CheckBox2" runat="server" AutoPostBack="true" OnCheckedChanged="CheckBox2CheckedChanged" Text="全选" /></HeaderTemplate>
                <ItemTemplate><asp:CheckBox ID="CheckBox1" runat="server" /></ItemTemplate>
            </asp:TemplateField>
            <asp:BoundField DataField="id" HeaderText="id" />
            <asp:TemplateField HeaderText="设备名称"><ItemTemplate><asp:LinkButton ID="lbtSelect" runat="server" CommandName="Select" Text='<%# Eval("devicename") %>' CausesValidation="false" /></ItemTemplate></asp:TemplateField>
            <asp:BoundField DataField="devicenumber" HeaderText="设备编号" />
            <asp:BoundField DataField="categoriesname" HeaderText="类别" />
            <asp:BoundField DataField="type" HeaderText="型号" />
            <asp:TemplateField HeaderText="库存"><ItemTemplate><asp:Label ID="Label1" runat="server" Text='<%# Eval("actualinventory") %>' /></ItemTemplate></asp:TemplateField>
            <asp:BoundField DataField="unit" HeaderText="单位" />
        </Columns>
    </asp:GridView>
    <div id="divout" runat="server">
        每件借用数量 <asp:TextBox ID="tbProlendshuliang" runat="server" Text="1" Width="50" />
        <asp:RequiredFieldValidator ID="RequiredFieldValidator3" runat="server" ControlToValidate="tbProlendshuliang" ValidationGroup="all" Display="Dynamic" ErrorMessage="请填写借出数量" />
        <asp:RegularExpressionValidator ID="RegularExpressionValidator13" runat="server" ControlToValidate="tbProlendshuliang" ValidationGroup="all" Display="Dynamic" ValidationExpression="^[1-9]\d*$" ErrorMessage="请输入正整数" />
        说明 <asp:TextBox ID="tbProlendshuoming" runat="server" />
        计划归还日期 <asp:TextBox ID="tbProlendshijian" runat="server" Width="90" ReadOnly="true" />
        <asp:Button ID="btAllprelend" runat="server" Text="预借选中设备" OnClick="BtAllPreLendClick" ValidationGroup="all" />
    </div>
</asp:Panel>
<div id="thisBG" runat="server"></div>
<div id="showMask" runat="server">
    <table>
        <tr><td>设备编号</td><td><asp:Label ID="lbDevicenumber" runat="server" /><asp:Label ID="LbLendId" runat="server" Style="display:none" /></td><td>设备名称</td><td><asp:Label ID="lbDevicename" runat="server" /></td></tr>
        <tr><td>图片</td><td><asp:ImageButton ID="imgBt" runat="server" Visible="false" ImageUrl="/images/blank.gif" Width="80" OnClick="ImgBtClick" CausesValidation="false" /></td><td>类别</td><td><asp:Label ID="lbCategories" runat="server" /></td></tr>
        <tr><td>序列号</td><td><asp:Label ID="lbSn" runat="server" /></td><td>数量</td><td><asp:Label ID="lbInitialinventory" runat="server" /> <asp:Label ID="lbUnit" runat="server" /></td></tr>
        <tr><td>型号</td><td><asp:Label ID="lbType" runat="server" /></td><td>配置</td><td><asp:Label ID="lbConfiguration" runat="server" /></td></tr>
    </table>
    <asp:Button ID="btPreLend" runat="server" Text="预借" OnClick="BtPreLendClick" CausesValidation="false" />
    <asp:Button ID="btDel" runat="server" Text="取消预借" OnClick="BtDelClick" CausesValidation="false" />
    <input type="button" value="关闭" onclick="btnclose();" />
</div>
<asp:Literal ID="Literal1" runat="server" />
</form>
</body>
</html>
