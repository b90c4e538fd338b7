<%@ Page Language="C#" AutoEventWireup="true" EnableEventValidation="false" CodeBehind="LTestingSearch1.aspx.cs" Inherits="Web.sb.admin.LTestingSearch1" %>
<!DOCTYPE html>
<html>
<head id="Head1" runat="server"><meta charset="utf-8" /><title>待检设备</title><link rel="stylesheet" href="/css/site.css" />
<script type="text/javascript">
    function doSubmit2() { var m = document.getElementById('showMask'); if (m) m.style.display = 'block'; var b = document.getElementById('thisBG'); if (b) b.style.display = 'block'; }
    function btnclose() { var m = document.getElementById('showMask'); if (m) m.style.display = 'none'; var b = document.getElementById('thisBG'); if (b) b.style.display = 'none'; }
</script>
<style>#thisBG { display: none; } #showMask { display: none; border: 1px solid #888; padding: 6px; margin: 6px 0; }</style>
</head>
<body>
<form id="form1" runat="server">
<h4>待检设备 | <asp:LinkButton ID="lb" runat="server" Text="送检中设备" OnClick="LbClick" CausesValidation="false" /></h4>
<div>
    类别 <asp:DropDownList ID="ddlCategories" runat="server" />
    到期 <asp:DropDownList ID="ddlDays" runat="server">
        <asp:ListItem Value="0">已到检测期</asp:ListItem>
        <asp:ListItem Value="7">7天内到期</asp:ListItem>
        <asp:ListItem Value="30">30天内到期</asp:ListItem>
        <asp:ListItem Value="90">90天内到期</asp:ListItem>
        <asp:ListItem Value="-">全部强检设备</asp:ListItem>
    </asp:DropDownList>
    设备 <asp:TextBox ID="tbDevicenumber" runat="server" placeholder="设备编号/名称/序列号" />
    <asp:Button ID="tbSub" runat="server" Text="查询" OnClick="TbSubClick" />
</div>
<table id="table_devicelist" runat="server" visible="false">
    <tr><td>
        <asp:GridView ID="GridView1" runat="server" AutoGenerateColumns="false" OnRowDataBound="GridView1RowDataBound1" OnRowCreated="GridView1RowCreated" OnSelectedIndexChanging="GridView1SelectedIndexChanging">
            <Columns>
                <asp:BoundField DataField="id" HeaderText="id" />
                <asp:TemplateField HeaderText="设备名称">
                    <ItemTemplate>
                        <asp:LinkButton ID="lbtDevicename" runat="server" CommandName="Select" Text='<%# Eval("devicename") %>' CausesValidation="false" />
                    </ItemTemplate>
                </asp:TemplateField>
                <asp:BoundField DataField="devicenumber" HeaderText="设备编号" />
                <asp:BoundField DataField="type" HeaderText="型号" />
                <asp:BoundField DataField="sn" HeaderText="序列号" />
                <asp:BoundField DataField="actualinventory" HeaderText="库存" />
                <asp:BoundField DataField="unit" HeaderText="单位" />
                <asp:BoundField DataField="testingdays" HeaderText="检测周期（天）" />
                <asp:BoundField DataField="locationname" HeaderText="存放地点" />
            </Columns>
        </asp:GridView>
    </td></tr>
    <tr><td>
        <asp:Button ID="btPrintView_PreTest" runat="server" Text="打印预览" OnClick="BtPrintViewPreTestClick" CausesValidation="false" />
        <asp:Button ID="btExcel_Pretest" runat="server" Text="导出Excel" OnClick="BtExcelPreTestClick" CausesValidation="false" />
    </td></tr>
</table>
<div id="thisBG" runat="server"></div>
<div id="showMask" runat="server">
    <asp:Label ID="lbDevice" runat="server" />
    <asp:Button ID="btTesting" runat="server" Text="现在送检" OnClick="BtTestingClick" CausesValidation="false" />
    <input type="button" value="关闭" onclick="btnclose();" />
    <h4>检测记录</h4>
    <asp:GridView ID="GridView2" runat="server" AutoGenerateColumns="false" OnRowCreated="GridView2RowCreated">
        <Columns>
            <asp:BoundField DataField="id" HeaderText="序号" />
            <asp:BoundField DataField="devicenumber" HeaderText="设备编号" />
            <asp:BoundField DataField="testnumber" HeaderText="数量" />
            <asp:BoundField DataField="unit" HeaderText="单位" />
            <asp:BoundField DataField="testingtime" HeaderText="时间" />
            <asp:BoundField DataField="testresults" HeaderText="检测状态" />
            <asp:BoundField DataField="testerid" HeaderText="送检人编号" />
            <asp:BoundField DataField="tester" HeaderText="送检人姓名" />
        </Columns>
    </asp:GridView>
    <asp:Button ID="btPrintView_TestList" runat="server" Text="打印预览" OnClick="BtPrintViewTestListClick" CausesValidation="false" />
    <asp:Button ID="btExcel_TestList" runat="server" Text="导出Excel" OnClick="BtExcelTestListClick" CausesValidation="false" />
</div>
<asp:Literal ID="Literal1" runat="server" />
</form>
</body>
</html>
