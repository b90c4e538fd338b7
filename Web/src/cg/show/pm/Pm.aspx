<%@ Page Language="C#" AutoEventWireup="true" CodeBehind="Pm.aspx.cs" Inherits="Web.cg.show.pm.Pm" %>
<!DOCTYPE html>
<html>
<head id="Head1" runat="server"><meta charset="utf-8" /><title>实施记录</title><link rel="stylesheet" href="/css/site.css" />
<style>
    .mask { display: none; position: absolute; top: 40px; left: 40px; background: #fff; border: 1px solid #999; padding: 10px; z-index: 10; }
    .bg { display: none; position: fixed; top: 0; left: 0; width: 100%; height: 100%; background: #000; opacity: .3; z-index: 9; }
</style>
<script type="text/javascript">
    function doSubmit2() { document.getElementById('thisBG').style.display = 'block'; document.getElementById('showMask').style.display = 'block'; }
    function btnclose() { document.getElementById('thisBG').style.display = 'none'; document.getElementById('showMask').style.display = 'none'; }
</script></head>
<body>
<form id="fom" runat="server">
    <div><asp:LinkButton ID="LinkButton2" runat="server" Text="添加实施记录" OnClick="LinkButton2_Click" /> <a href="PmList.aspx">返回</a></div>
    <h3><asp:Label ID="lbConname" runat="server" />（<asp:Label ID="lbConid" runat="server" />）</h3>
    <asp:GridView ID="GridView1" runat="server" AutoGenerateColumns="false" OnSelectedIndexChanging="GridView1SelectedIndexChanging" OnRowCreated="GridView1RowCreated" OnRowDataBound="GridView1RowDataBound" EmptyDataText="暂无记录">
        <Columns>
            <asp:BoundField DataField="id" HeaderText="id" />
            <asp:BoundField DataField="title" HeaderText="标题" />
            <asp:BoundField DataField="managername" HeaderText="记录人" />
            <asp:BoundField DataField="managerdate" HeaderText="时间" />
            <asp:ButtonField CommandName="Select" Text="查看" />
        </Columns>
    </asp:GridView>
<div id="thisBG" runat="server" class="bg"></div>
<div id="showMask" runat="server" class="mask">
    <asp:Label ID="LbId" runat="server" Style="display:none" />
    <table>
        <tr><td>标题</td><td><div id="viewbiaoti" runat="server"></div></td></tr>
        <tr><td>内容</td><td><div id="viewneirong" runat="server"></div></td></tr>
        <tr><td><asp:Label ID="lbFujian" runat="server" Text="附件" Visible="false" /></td><td><asp:BulletedList ID="BulletedList1" runat="server" DisplayMode="LinkButton" OnClick="BulletedList1Click" /></td></tr>
    </table>
    <asp:Button ID="BtEdit" runat="server" Text="修改" OnClick="BtEditClick" />
    <asp:Button ID="BtDel" runat="server" Text="删除" OnClick="BtDelClick" OnClientClick="return confirm('删除该记录？');" />
    <input type="button" value="关闭" onclick="btnclose();" />
</div>
<asp:Literal ID="Literal1" runat="server" />
</form>
</body>
</html>
