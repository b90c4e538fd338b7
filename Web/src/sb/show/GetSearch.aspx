<%@ Page Language="C#" AutoEventWireup="true" CodeBehind="GetSearch.aspx.cs" Inherits="Web.sb.show.GetSearch" %>
<!DOCTYPE html>
<html>
<head id="Head1" runat="server"><meta charset="utf-8" /><title>我的领用记录</title><link rel="stylesheet" href="/css/site.css" /></head>
<body>
<form id="fom" runat="server">
<h4>我的领用记录</h4>
<div>时间 <asp:TextBox ID="tbStar" runat="server" Width="90" /> 至 <asp:TextBox ID="tbEnd" runat="server" Width="90" /> <asp:Button ID="tbSub" runat="server" Text="查询" OnClick="TbSubClick" /></div>
<asp:GridView ID="GridView1" runat="server" AutoGenerateColumns="false" OnRowCreated="GridView1RowCreated" OnRowDataBound="GridView1RowDataBound">
    <Columns>
        <asp:BoundField DataField="iouid" HeaderText="领出凭证" />
        <asp:BoundField DataField="devicenumber" HeaderText="编号" />
        <asp:BoundField DataField="devicename" HeaderText="名称" />
        <asp:BoundField DataField="type" HeaderText="型号" />
        <asp:BoundField DataField="getnumber" HeaderText="数量" />
        <asp:BoundField DataField="unit" HeaderText="单位" />
        <asp:BoundField DataField="getnote" HeaderText="说明" />
        <asp:BoundField DataField="getdate" HeaderText="领用时间" />
        <asp:BoundField DataField="manager" HeaderText="办理人" />
    </Columns>
</asp:GridView>
</form>
</body>
</html>
