<%@ Page Language="C#" AutoEventWireup="true" CodeBehind="bidserch.aspx.cs" Inherits="Web.cg.show.bid.BidSerch" %>
<!DOCTYPE html>
<html>
<head id="Head1" runat="server"><meta charset="utf-8" /><title>竞争性采购查询</title><link rel="stylesheet" href="/css/site.css" />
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
    <h3>竞争性采购查询</h3>
    <div>年度 <asp:DropDownList ID="ddlYears" runat="server" AutoPostBack="true" OnSelectedIndexChanged="BtnQuery2Click" />
        部门 <asp:DropDownList ID="DdlDepartment" runat="server" AutoPostBack="true" OnSelectedIndexChanged="DdlDepartment_SelectedIndexChanged" />
        采购人 <asp:DropDownList ID="ddlManager" runat="server" AutoPostBack="true" OnSelectedIndexChanged="BtnQuery2Click" /></div>
    <div id="divSearch" runat="server" visible="false">在结果中查找 <asp:TextBox ID="tbSearch" runat="server" /> <asp:Button ID="btSearch" runat="server" Text="查找" OnClick="BtSearchClick" /></div>
    <asp:GridView ID="GridView1" runat="server" AutoGenerateColumns="false" OnSelectedIndexChanging="GridView1_SelectedIndexChanging" OnRowDataBound="GridView1RowDataBound" OnRowCreated="GridView1RowCreated" EmptyDataText="没有记录">
        <Columns>
            <asp:BoundField DataField="项目名称" HeaderText="项目名称" />
            <asp:BoundField DataField="采购编号" HeaderText="采购编号" />
            <asp:BoundField DataField="代理公司" HeaderText="代理公司" />
            <asp:BoundField DataField="联系人" HeaderText="联系人" />
            <asp:BoundField DataField="公告文号" HeaderText="公告文号" />
            <asp:BoundField DataField="公告日期" HeaderText="公告日期" />
            <asp:BoundField DataField="评审日期" HeaderText="评审日期" />
            <asp:BoundField DataField="状态" HeaderText="状态" />
            <asp:ButtonField CommandName="Select" Text="查看" />
        </Columns>
    </asp:GridView>
    <asp:Button ID="BtExcel" runat="server" Text="导出Excel" OnClick="BtExcelClick" Visible="false" />
<div id="thisBG" runat="server" class="bg"></div>
<div id="showMask" runat="server" class="mask">
    <table id="table_NoticeView" runat="server">
        <tr><td colspan="2"><b><asp:Label ID="lbTitle1" runat="server" /></b></td></tr>
        <tr><td>编号</td><td><asp:Label ID="lbBidid" runat="server" /></td></tr>
        <tr><td>项目名称</td><td><asp:Label ID="lbTitle" runat="server" /></td></tr>
        <tr><td>采购方案</td><td><asp:BulletedList ID="blFangan" runat="server" DisplayMode="LinkButton" OnClick="BlFujianClick" /></td></tr>
        <tr><td>代理机构</td><td><asp:Label ID="lbBidagent" runat="server" />　联系人：<asp:Label ID="lbContacts" runat="server" />　电话：<asp:Label ID="lbBidagenttel" runat="server" />　邮箱：<asp:Label ID="lbBidagentemail" runat="server" /></td></tr>
        <tr><td>公告文号</td><td><asp:Label ID="lbBidnoticeid" runat="server" /> <asp:HyperLink ID="hlBidWeb" runat="server" Text="公告网址" Target="_blank" /></td></tr>
        <tr><td>公告附件</td><td><asp:BulletedList ID="blFujian" runat="server" DisplayMode="LinkButton" OnClick="BlFujianClick" /></td></tr>
        <tr><td>公告日期</td><td><asp:Label ID="lbBiddatestar" runat="server" />　评审日期：<asp:Label ID="lbBidopendate" runat="server" /></td></tr>
        <tr><td>中标单位</td><td><asp:Label ID="lbWinbider" runat="server" /></td></tr>
        <tr><td>中标价</td><td><asp:Label ID="lbWinbidprice" runat="server" /> 元（<asp:Label ID="lbNumChinese" runat="server" />）</td></tr>
        <tr><td>中标通知</td><td><asp:BulletedList ID="blWinbidnotice" runat="server" DisplayMode="LinkButton" OnClick="BlFujianClick" /></td></tr>
        <tr><td>状态</td><td><asp:Label ID="lbState" runat="server" /></td></tr>
        <tr><td>采购人</td><td><asp:Label ID="lbManager" runat="server" /> <asp:Label ID="lbManagername" runat="server" />　<asp:Label ID="lbManagertime" runat="server" /></td></tr>
        <tr><td><asp:Label ID="lbCheckTitle" runat="server" Text="审核流程" /></td><td><asp:Label ID="lbCheckerCount" runat="server" Text="0" Style="display:none" />
<asp:DataList ID="dlCheck" runat="server" OnItemDataBound="DlCheckItemDataBound">
    <ItemTemplate>
        <asp:Image ID="Image1" runat="server" ImageUrl="~/images/blank.gif" />
        <asp:Label ID="lbcheckername" runat="server" Text='<%# Eval("checkername") %>' Visible="false" />
        <asp:Label ID="lbcheckdecided" runat="server" Text='<%# Eval("checkdecided") %>' Visible="false" />
        <asp:Label ID="lbchecknote" runat="server" Text='<%# Eval("checknote") %>' Visible="false" />
        <asp:Label ID="lbchecktime" runat="server" Text='<%# Eval("checktime") %>' Visible="false" />
        <asp:Label ID="lbShow" runat="server" />
        <asp:Image ID="Image2" runat="server" ImageUrl="~/images/blank.gif" />
        <asp:Panel ID="plCheckOver" runat="server" Visible="false">审核结束</asp:Panel>
    </ItemTemplate>
</asp:DataList>
        </td></tr>
    </table>
    <asp:Button ID="BtC" runat="server" Text="关闭" OnClick="BtCClick" />
</div>
<asp:Literal ID="Literal1" runat="server" />
</form>
</body>
</html>
