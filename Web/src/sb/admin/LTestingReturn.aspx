<%@ Page Language="C#" AutoEventWireup="true" CodeBehind="LTestingReturn.aspx.cs" Inherits="Web.sb.admin.LTestingReturn" %>
<!DOCTYPE html>
<html>
<head id="Head1" runat="server"><meta charset="utf-8" /><title>检后入库</title><link rel="stylesheet" href="/css/site.css" />
<script type="text/javascript">
    function doSubmit2() { var m = document.getElementById('showMask'); if (m) m.style.display = 'block'; var b = document.getElementById('thisBG'); if (b) b.style.display = 'block'; }
    function btnclose() { var m = document.getElementById('showMask'); if (m) m.style.display = 'none'; var b = document.getElementById('thisBG'); if (b) b.style.display = 'none'; }
</script>
<style>#thisBG { display: none; } #showMask { display: none; border: 1px solid #888; padding: 6px; margin: 6px 0; }</style>
</head>
<body>
<form id="form1" runat="server" defaultbutton="btSelect">
<h4>检后入库（送检设备归还）</h4>
<div>
    <asp:TextBox ID="tbNumber" runat="server" placeholder="送检人编号，再输入设备编号" />
    <asp:Button ID="btSelect" runat="server" Text="确定" OnClick="BtSelectClick" />
    <asp:Label ID="lbMessage" runat="server" ForeColor="Red" />
</div>
<div>
    <asp:Label ID="lbStaffnumber0" runat="server" /><asp:Label ID="lbStaffnumber" runat="server" />
    <asp:Label ID="lbStaffname0" runat="server" /><asp:Label ID="lbStaffname" runat="server" />
</div>
<asp:GridView ID="GridView1" runat="server" AutoGenerateColumns="false" OnRowDeleting="GridView1RowDeleting" OnRowCreated="GridView1RowCreated" OnRowDataBound="GridView1RowDataBound">
    <Columns>
        <asp:BoundField DataField="lendid" HeaderText="借用编号" />
        <asp:BoundField DataField="devicenumber" HeaderText="设备编号" />
        <asp:BoundField DataField="devicename" HeaderText="设备名称" />
        <asp:BoundField DataField="type" HeaderText="型号" />
        <asp:TemplateField HeaderText="详细配置"><ItemTemplate><asp:Label ID="configuration_notv" runat="server" Visible="false" Text='<%# Eval("configuration") %>' /><asp:Label ID="configuration_v" runat="server" /></ItemTemplate></asp:TemplateField>
        <asp:TemplateField HeaderText="借出说明"><ItemTemplate><asp:Label ID="lendnote_notv" runat="server" Visible="false" Text='<%# Eval("lendnote") %>' /><asp:Label ID="lendnote_v" runat="server" /></ItemTemplate></asp:TemplateField>
        <asp:BoundField DataField="returnnumber" HeaderText="归还数量" />
        <asp:BoundField DataField="returnnote" HeaderText="归还说明" />
        <asp:TemplateField HeaderText="删除"><ItemTemplate><asp:LinkButton ID="lbtDel" runat="server" CommandName="Delete" Text="删除" CausesValidation="false" /></ItemTemplate></asp:TemplateField>
    </Columns>
</asp:GridView>
<div id="divReturn" runat="server" visible="false">
    检测日期 <asp:TextBox ID="tbTestDate" runat="server" />
    <asp:Button ID="btReturn" runat="server" Text="检测合格，入库" OnClick="BtReturnClick" CausesValidation="false" />
</div>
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
