<%@ Page Language="C#" AutoEventWireup="true" CodeBehind="RepairQueryRepairMan.aspx.cs" Inherits="Web.wx.show.RepairQueryRepairMan" %>
<!DOCTYPE html>
<html>
<head id="Head1" runat="server"><meta charset="utf-8" /><title>维修查询</title><link rel="stylesheet" href="/css/site.css" />
<style>
    #thisBG { display: none; position: fixed; left: 0; top: 0; width: 100%; height: 100%; background: #000; opacity: .3; }
    #showMask { display: none; position: absolute; left: 10%; top: 40px; width: 80%; background: #fff; border: 1px solid #889; padding: 12px; }
</style>
<script>
    function doSubmit2() { document.getElementById('thisBG').style.display = 'block'; document.getElementById('showMask').style.display = 'block'; }
    function btnclose() { document.getElementById('thisBG').style.display = 'none'; document.getElementById('showMask').style.display = 'none'; }
</script>
</head>
<body>
<form id="fom" runat="server">
<h4>我的维修记录</h4>
<div>
    报修日期 <asp:TextBox ID="date1" runat="server" Width="90" />
    <asp:RequiredFieldValidator ID="RequiredFieldValidator1" runat="server" ControlToValidate="date1" ValidationGroup="q" Display="Dynamic" ErrorMessage="*" />
    <asp:RegularExpressionValidator ID="RegularExpressionValidator2" runat="server" ControlToValidate="date1" ValidationExpression="^\d{4}-\d{1,2}-\d{1,2}$" ValidationGroup="q" Display="Dynamic" ErrorMessage="日期格式 yyyy-MM-dd" />
    至 <asp:TextBox ID="date2" runat="server" Width="90" />
    <asp:RequiredFieldValidator ID="RequiredFieldValidator2" runat="server" ControlToValidate="date2" ValidationGroup="q" Display="Dynamic" ErrorMessage="*" />
    <asp:RegularExpressionValidator ID="RegularExpressionValidator5" runat="server" ControlToValidate="date2" ValidationExpression="^\d{4}-\d{1,2}-\d{1,2}$" ValidationGroup="q" Display="Dynamic" ErrorMessage="日期格式 yyyy-MM-dd" />
    <asp:Button ID="btQuery2" runat="server" Text="查询" OnClick="BtnQuery2Click" ValidationGroup="q" />
    <asp:Label ID="lbMessage" runat="server" />
</div>
<asp:GridView ID="GridView1" runat="server" AutoGenerateColumns="false" OnSelectedIndexChanging="GridView1SelectedIndexChanging" OnRowDataBound="GridView1RowDataBound" OnRowCreated="GridView1RowCreated">
    <Columns>
        <asp:BoundField DataField="id" HeaderText="id" />
        <asp:BoundField DataField="staff" HeaderText="报修人" />
        <asp:BoundField DataField="department" HeaderText="机构" />
        <asp:BoundField DataField="repairstate" HeaderText="状态" />
        <asp:BoundField DataField="reportdate" HeaderText="报修时间" />
        <asp:TemplateField HeaderText="问题"><ItemTemplate>
            <asp:LinkButton ID="LinkButton_Trouble" runat="server" CommandName="Select" CausesValidation="false" Text='<%# HttpUtility.HtmlEncode(Convert.ToString(Eval("trouble"))) %>' />
            <asp:Label ID="lb_Trouble" runat="server" Visible="false" Text='<%# HttpUtility.HtmlEncode(Convert.ToString(Eval("trouble"))) %>' />
        </ItemTemplate></asp:TemplateField>
        <asp:BoundField DataField="evaluate" HeaderText="评价" />
        <asp:BoundField DataField="attachment" HeaderText="attachment" />
        <asp:BoundField DataField="folder" HeaderText="folder" />
        <asp:CommandField ShowSelectButton="true" SelectText="详情" />
    </Columns>
</asp:GridView>
<table><tr><td id="allowpage" runat="server"></td></tr></table>
<asp:Panel ID="plOutput" runat="server" Visible="false">
    <asp:Button ID="btPrintView" runat="server" Text="打印预览" OnClick="BtPrintViewClick" ValidationGroup="q" />
    <asp:Button ID="btExcel" runat="server" Text="导出Excel" OnClick="BtExcelClick" ValidationGroup="q" />
</asp:Panel>
<div id="thisBG" runat="server"></div>
<div id="showMask" runat="server">
    <p>报修编号：<asp:Label ID="lbId" runat="server" /> 报修时间：<asp:Label ID="lbDate" runat="server" /></p>
    <p>问题：<asp:Label ID="lbTrouble" runat="server" /></p>
    <p><asp:Image ID="Imagetitle" runat="server" Width="200" AlternateText="" /></p>
    <asp:DataList ID="DataList1" runat="server" OnItemDataBound="DataList1ItemDataBound">
        <ItemTemplate>
            <div><%# Eval("repairdate") %> <%# Eval("staffname") %>：<%# HttpUtility.HtmlEncode(Convert.ToString(Eval("details"))) %>
                <asp:Label ID="folder" runat="server" Text='<%# Eval("folder") %>' Visible="false" /><asp:Label ID="attachment" runat="server" Text='<%# Eval("attachment") %>' Visible="false" />
                <asp:Image ID="Image1" runat="server" Width="160" AlternateText="" /></div>
        </ItemTemplate>
    </asp:DataList>
    <asp:Button ID="BtC" runat="server" Text="关闭" OnClick="BtCClick" CausesValidation="false" />
</div>
<asp:Literal ID="Literal1" runat="server" />
</form>
</body>
</html>
