<%@ Page Language="C#" AutoEventWireup="true" CodeBehind="LTestingSearch2.aspx.cs" Inherits="Web.sb.admin.LTestingSearch2" %>
<!DOCTYPE html>
<html>
<head id="Head1" runat="server"><meta charset="utf-8" /><title>送检中设备</title><link rel="stylesheet" href="/css/site.css" /></head>
<body>
<form id="form1" runat="server">
<h4><asp:LinkButton ID="lb" runat="server" Text="待检设备" OnClick="LbClick" CausesValidation="false" /> | 送检中设备</h4>
<asp:Label ID="lbMessage" runat="server" />
<div id="DivOut" runat="server">
    <asp:GridView ID="GridView3" runat="server" AutoGenerateColumns="false" OnSelectedIndexChanging="GridView3_SelectedIndexChanging"
        OnRowDataBound="GridView3_RowDataBound" OnRowCreated="GridView3_RowCreated">
        <Columns>
            <asp:BoundField DataField="id" HeaderText="序号" />
            <asp:BoundField DataField="iouid" HeaderText="借条编号" />
            <asp:BoundField DataField="devicenumber" HeaderText="设备编号" />
            <asp:BoundField DataField="devicename" HeaderText="设备名称" />
            <asp:BoundField DataField="type" HeaderText="型号" />
            <asp:BoundField DataField="lendnumber" HeaderText="送检数量" />
            <asp:BoundField DataField="lenderid" HeaderText="送检人编号" />
            <asp:BoundField DataField="lender" HeaderText="送检人姓名" />
            <asp:BoundField DataField="lenddate" HeaderText="送检时间" />
            <asp:BoundField DataField="devicestate" HeaderText="状态" />
            <asp:CommandField ShowSelectButton="true" SelectText="检后入库" />
        </Columns>
    </asp:GridView>
    <asp:Button ID="btPrintView_Testing" runat="server" Text="打印预览" OnClick="BtPrintViewTestingClick" CausesValidation="false" />
    <asp:Button ID="btExcel_Testing" runat="server" Text="导出Excel" OnClick="BtExcelTestingClick" CausesValidation="false" />
</div>
</form>
</body>
</html>
