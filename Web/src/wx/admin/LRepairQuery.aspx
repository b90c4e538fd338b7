<%@ Page Language="C#" AutoEventWireup="true" CodeBehind="LRepairQuery.aspx.cs" Inherits="Web.wx.admin.LRepairQuery" %>
<!DOCTYPE html>
<html>
<head id="Head1" runat="server"><meta charset="utf-8" /><title>报修查询</title><link rel="stylesheet" href="/css/site.css" />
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
<form id="form1" runat="server">
<h4>报修查询</h4>
<div>
    状态 <asp:RadioButtonList ID="rbl1" runat="server" RepeatDirection="Horizontal" RepeatLayout="Flow">
        <asp:ListItem Selected="True">所有</asp:ListItem>
        <asp:ListItem>已申请</asp:ListItem>
        <asp:ListItem>处理中</asp:ListItem>
        <asp:ListItem>派发中</asp:ListItem>
        <asp:ListItem>维修中</asp:ListItem>
        <asp:ListItem>维修完成</asp:ListItem>
        <asp:ListItem>完成</asp:ListItem>
        <asp:ListItem>已评价</asp:ListItem>
    </asp:RadioButtonList>
</div>
<div>
    维修人员 <asp:DropDownList ID="ddlRepairman" runat="server" />
    机构 <asp:DropDownList ID="ddlDepartment" runat="server" />
    报修人 <asp:TextBox ID="tbStaff" runat="server" Width="90" />
    <asp:RegularExpressionValidator ID="RegularExpressionValidator4" runat="server" ControlToValidate="tbStaff" ValidationExpression="^[^'&lt;&gt;]{0,50}$" Display="Dynamic" ErrorMessage="含非法字符" />
    日期 <asp:TextBox ID="date1" runat="server" Width="90" />
    <asp:RequiredFieldValidator ID="RequiredFieldValidator4" runat="server" ControlToValidate="date1" Display="Dynamic" ErrorMessage="*" />
    <asp:RegularExpressionValidator ID="RegularExpressionValidator5" runat="server" ControlToValidate="date1" ValidationExpression="^\d{4}-\d{1,2}-\d{1,2}$" Display="Dynamic" ErrorMessage="日期格式 yyyy-MM-dd" />
    至 <asp:TextBox ID="date2" runat="server" Width="90" />
    <asp:RequiredFieldValidator ID="RequiredFieldValidator5" runat="server" ControlToValidate="date2" Display="Dynamic" ErrorMessage="*" />
    <asp:RegularExpressionValidator ID="RegularExpressionValidator6" runat="server" ControlToValidate="date2" ValidationExpression="^\d{4}-\d{1,2}-\d{1,2}$" Display="Dynamic" ErrorMessage="日期格式 yyyy-MM-dd" />
    <asp:Button ID="btQuery1" runat="server" Text="查询" OnClick="BtnQueryClick" />
    <asp:Label ID="lbRowscountview" runat="server" />
</div>
<asp:GridView ID="GridView1" runat="server" AutoGenerateColumns="false" OnRowDataBound="GridView1RowDataBound" OnRowCreated="GridView1RowCreated" OnSelectedIndexChanging="GridView1SelectedIndexChanging">
    <Columns>
        <asp:TemplateField>
            <HeaderTemplate><asp:CheckBox ID="CheckBox2" runat="server" AutoPostBack="true" OnCheckedChanged="CheckBox2CheckedChanged" /></HeaderTemplate>
            <ItemTemplate><asp:CheckBox ID="CheckBox1" runat="server" /></ItemTemplate>
        </asp:TemplateField>
        <asp:BoundField DataField="id" HeaderText="编号" />
        <asp:BoundField DataField="staffid" HeaderText="报修人编号" />
        <asp:BoundField DataField="staff" HeaderText="报修人" />
        <asp:BoundField DataField="department" HeaderText="机构" />
        <asp:BoundField DataField="reportdate" HeaderText="报修时间" />
        <asp:TemplateField HeaderText="问题"><ItemTemplate><asp:Label ID="lb_Trouble" runat="server" Text='<%# HttpUtility.HtmlEncode(Convert.ToString(Eval("trouble"))) %>' /></ItemTemplate></asp:TemplateField>
        <asp:BoundField DataField="repairstate" HeaderText="状态" />
        <asp:BoundField DataField="managername" HeaderText="业务办理人" />
        <asp:BoundField DataField="repairman" HeaderText="维修人" />
        <asp:BoundField DataField="repairdateend" HeaderText="完成时间" />
        <asp:BoundField DataField="evaluate" HeaderText="评价" />
        <asp:BoundField DataField="最后更新" HeaderText="最后更新" />
        <asp:BoundField DataField="更新时间" HeaderText="更新时间" />
        <asp:BoundField DataField="folder" HeaderText="folder" />
        <asp:BoundField DataField="attachment" HeaderText="attachment" />
        <asp:CommandField ShowSelectButton="true" SelectText="详情" />
    </Columns>
</asp:GridView>
<div>
    <asp:Button ID="btDelAll" runat="server" Text="删除所选" OnClick="BtDelAllClick" Visible="false" CausesValidation="false" OnClientClick="return confirm('删除所选报修及其附件？');" />
    <asp:Button ID="btPrintView" runat="server" Text="打印预览" OnClick="BtPrintViewClick" Visible="false" />
    <asp:Button ID="btExcel" runat="server" Text="导出Excel" OnClick="BtExcelClick" Visible="false" />
</div>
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
