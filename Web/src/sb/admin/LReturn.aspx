<%@ Page Language="C#" AutoEventWireup="true" CodeBehind="LReturn.aspx.cs" Inherits="Web.sb.admin.LReturn" %>
<!DOCTYPE html>
<html>
<head id="Head1" runat="server"><meta charset="utf-8" /><title>设备归还</title><link rel="stylesheet" href="/css/site.css" />
<script type="text/javascript">
    function doSubmit2() { var m = document.getElementById('showMask'); if (m) m.style.display = 'block'; var b = document.getElementById('thisBG'); if (b) b.style.display = 'block'; }
    function btnclose() { var m = document.getElementById('showMask'); if (m) m.style.display = 'none'; var b = document.getElementById('thisBG'); if (b) b.style.display = 'none'; }
</script>
<style>#thisBG { display: none; } #showMask { display: none; border: 1px solid #888; padding: 6px; margin: 6px 0; }</style>
</head>
<body>
<form id="form1" runat="server" defaultbutton="btSelect">
<h4>设备归还</h4>
<div>
    <asp:TextBox ID="tbNumber" runat="server" placeholder="人员编号或设备编号" />
    <asp:Button ID="btSelect" runat="server" Text="确定" OnClick="BtSelectClick" />
    <asp:Label ID="LbDeviceNumber" runat="server" Style="display:none" />
    <asp:RadioButtonList ID="rblStaff" runat="server" RepeatDirection="Horizontal" RepeatLayout="Flow" AutoPostBack="true" OnSelectedIndexChanged="RblStaffSelectedIndexChanged" />
</div>
<asp:Panel ID="Panel1" runat="server" Visible="false">
    <h4>待还设备</h4>
    <asp:GridView ID="GridView1" runat="server" AutoGenerateColumns="false" OnRowEditing="GridView1_RowEditing" OnRowCancelingEdit="GridView1_RowCancelingEdit"
        OnRowUpdating="GridView1_RowUpdating" OnRowDeleting="GridView1RowDeleting" OnRowDataBound="GridView1RowDataBound" OnRowCreated="GridView1RowCreated">
        <Columns>
            <asp:BoundField DataField="lendid" HeaderText="借用编号" ReadOnly="true" />
            <asp:BoundField DataField="devicenumber" HeaderText="设备编号" ReadOnly="true" />
            <asp:BoundField DataField="devicename" HeaderText="设备名称" ReadOnly="true" />
            <asp:BoundField DataField="type" HeaderText="型号" ReadOnly="true" />
            <asp:TemplateField HeaderText="详细配置"><ItemTemplate><asp:Label ID="configuration_notv" runat="server" Visible="false" Text='<%# Eval("configuration") %>' /><asp:Label ID="configuration_v" runat="server" /></ItemTemplate></asp:TemplateField>
            <asp:TemplateField HeaderText="借用说明"><ItemTemplate><asp:Label ID="lendnote_notv" runat="server" Visible="false" Text='<%# Eval("lendnote") %>' /><asp:Label ID="lendnote_v" runat="server" /></ItemTemplate></asp:TemplateField>
            <asp:BoundField DataField="sumreturnnumber" HeaderText="未还数量" ReadOnly="true" />
            <asp:TemplateField HeaderText="归还数量">
                <ItemTemplate><asp:Label ID="lbReturnnumber" runat="server" Text='<%# Eval("returnnumber") %>' /></ItemTemplate>
                <EditItemTemplate>
                    <asp:TextBox ID="tbReturnnumber" runat="server" Width="50" Text='<%# Eval("returnnumber") %>' />
                </EditItemTemplate>
            </asp:TemplateField>
            <asp:TemplateField HeaderText="归还说明">
                <ItemTemplate><asp:Label ID="lbReturnnote" runat="server" Text='<%# Eval("returnnote") %>' /></ItemTemplate>
                <EditItemTemplate>
                    <asp:TextBox ID="tbReturnnote" runat="server" Text='<%# Eval("returnnote") %>' />
                </EditItemTemplate>
            </asp:TemplateField>
            <asp:CommandField ShowEditButton="true" EditText="修改" UpdateText="更新" CancelText="取消" CausesValidation="false" />
            <asp:TemplateField HeaderText="删除"><ItemTemplate><asp:LinkButton ID="lbtDel" runat="server" CommandName="Delete" Text="删除" CausesValidation="false" /></ItemTemplate></asp:TemplateField>
            <asp:BoundField DataField="id" HeaderText="id" ReadOnly="true" />
        </Columns>
    </asp:GridView>
    <asp:Button ID="btReturn" runat="server" Text="确认归还" OnClick="BtReturnClick" CausesValidation="false" />
</asp:Panel>
<asp:Panel ID="Panel2" runat="server" Visible="false">
    <h4>借用中的设备</h4>
    <asp:GridView ID="GridView2" runat="server" AutoGenerateColumns="false" OnSelectedIndexChanging="GridView2SelectedIndexChanging"
        OnRowCreated="GridView2RowCreated" OnRowDataBound="GridView2RowDataBound">
        <Columns>
            <asp:TemplateField>
                <HeaderTemplate><asp:CheckBox ID="CheckBox2" runat="server" AutoPostBack="true" OnCheckedChanged="CheckBox2CheckedChanged" Text="全选" /></HeaderTemplate>
                <ItemTemplate><asp:CheckBox ID="CheckBox1" runat="server" /></ItemTemplate>
            </asp:TemplateField>
            <asp:BoundField DataField="id" HeaderText="id" />
            <asp:BoundField DataField="devicenumber" HeaderText="设备编号" />
            <asp:BoundField DataField="devicename" HeaderText="设备名称" />
            <asp:TemplateField HeaderText="借用说明"><ItemTemplate><asp:Label ID="configuration_notv" runat="server" Visible="false" Text='<%# Eval("lendnote") %>' /><asp:Label ID="configuration_v" runat="server" /></ItemTemplate></asp:TemplateField>
            <asp:TemplateField HeaderText="配置"><ItemTemplate><asp:Label ID="lendnote_notv" runat="server" Visible="false" Text='<%# Eval("configuration") %>' /><asp:Label ID="lendnote_v" runat="server" /></ItemTemplate></asp:TemplateField>
            <asp:BoundField DataField="lendnumber" HeaderText="借用数量" />
            <asp:BoundField DataField="returnnumber" HeaderText="已还数量" />
            <asp:TemplateField HeaderText="未还数量"><ItemTemplate><asp:Label ID="lendnumber_v" runat="server" Text='<%# Eval("surplus") %>' /></ItemTemplate></asp:TemplateField>
            <asp:BoundField DataField="plansreturndate" HeaderText="计划归还日期" />
            <asp:CommandField ShowSelectButton="true" SelectText="归还" />
        </Columns>
    </asp:GridView>
    <asp:Button ID="BtReturnAll" runat="server" Text="归还选中设备" OnClick="BtReturnAllClick" CausesValidation="false" />
</asp:Panel>
<div id="thisBG" runat="server"></div>
<div id="showMask" runat="server">
    <h4>归还凭证</h4>
    <asp:Label ID="lbLender" runat="server" /> 凭证号：<asp:Label ID="lbReceiptid" runat="server" />
    <asp:DataList ID="DataList1" runat="server">
        <HeaderTemplate>设备编号 | 设备名称 | 类别 | 型号 | 单位 | 借用数量 | 本次归还 | 未还数量 | 归还说明 | 借用时间 | 归还时间 | 接收人</HeaderTemplate>
        <ItemTemplate><%# Eval("devicenumber") %> | <%# Eval("devicename") %> | <%# Eval("categories") %> | <%# Eval("type") %> | <%# Eval("unit") %> |
            <%# Eval("lendnumber") %> | <%# Eval("returnnumber") %> | <%# Eval("notreturnnumber") %> | <%# Eval("returnnote") %> | <%# Eval("lenddate") %> | <%# Eval("returndate") %> | <%# Eval("manager") %></ItemTemplate>
    </asp:DataList>
    <asp:Button ID="btnPrint" runat="server" Text="打印凭证" OnClick="BtnPrintClick" CausesValidation="false" />
    <asp:Button ID="BtC" runat="server" Text="关闭" OnClick="BtCClick" CausesValidation="false" />
</div>
<asp:Literal ID="Literal1" runat="server" />
</form>
</body>
</html>
