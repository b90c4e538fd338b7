<%@ Page Language="C#" AutoEventWireup="true" CodeBehind="ApplicationCheckSearch.aspx.cs" Inherits="Web.cg.show.application.ApplicationCheckSearch" %>
<!DOCTYPE html>
<html>
<head id="Head1" runat="server"><meta charset="utf-8" /><title>审核记录</title><link rel="stylesheet" href="/css/site.css" /></head>
<body>
<form id="fom" runat="server">
    <h3>审核审批记录</h3>
    <asp:Panel ID="pnApp" runat="server">
        年度 <asp:DropDownList ID="ddlYears" runat="server" />
        月份 <asp:DropDownList ID="ddlMonth" runat="server">
            <asp:ListItem Value="0" Text="全年" />
            <asp:ListItem Value="1" Text="1月" />
            <asp:ListItem Value="2" Text="2月" />
            <asp:ListItem Value="3" Text="3月" />
            <asp:ListItem Value="4" Text="4月" />
            <asp:ListItem Value="5" Text="5月" />
            <asp:ListItem Value="6" Text="6月" />
            <asp:ListItem Value="7" Text="7月" />
            <asp:ListItem Value="8" Text="8月" />
            <asp:ListItem Value="9" Text="9月" />
            <asp:ListItem Value="10" Text="10月" />
            <asp:ListItem Value="11" Text="11月" />
            <asp:ListItem Value="12" Text="12月" />
        </asp:DropDownList>
        项目名称 <asp:TextBox ID="tbName" runat="server" />
        <asp:Button ID="btQuery2" runat="server" Text="查询" OnClick="BtnQuery2Click" />
        <asp:GridView ID="GridView1" runat="server" AutoGenerateColumns="false" OnSelectedIndexChanging="GridView1SelectedIndexChanging" OnRowDataBound="GridView1RowDataBound" OnRowCreated="GridView1RowCreated" EmptyDataText="没有记录">
        <Columns>
            <asp:BoundField DataField="appiouid" HeaderText="申请编号" />
            <asp:BoundField DataField="title" HeaderText="项目名称" />
            <asp:BoundField DataField="budget" HeaderText="预估金额" />
            <asp:BoundField DataField="staff" HeaderText="申请人" />
            <asp:BoundField DataField="applicationdate" HeaderText="申请时间" />
            <asp:BoundField DataField="state" HeaderText="状态" />
            <asp:ButtonField CommandName="Select" Text="查看" />
        </Columns>
    </asp:GridView>
    </asp:Panel>
    <table id="tbList" runat="server" visible="false">
        <tr><td>项目名称</td><td><asp:Label ID="lbTitle" runat="server" /> <asp:HyperLink ID="hlPrint" runat="server" Text="打印" Target="_blank" /></td></tr>
        <tr><td>申请编号</td><td><asp:Label ID="lbAppiouid" runat="server" /> <asp:Button ID="btDel" runat="server" Text="删除" OnClick="BtDelClick" Visible="false" OnClientClick="return confirm('删除该申请？');" /></td></tr>
        <tr><td>预估金额</td><td><asp:Label ID="lbBudget" runat="server" /> 元（<asp:Label ID="lbNumChinese" runat="server" />）</td></tr>
        <tr><td>申请人</td><td><asp:Label ID="lbStaffid" runat="server" /> <asp:Label ID="lbStaff" runat="server" /></td></tr>
        <tr><td>申请时间</td><td><asp:Label ID="lbApplicationdate" runat="server" /></td></tr>
        <tr><td>状态</td><td><asp:Label ID="lbState" runat="server" /></td></tr>
        <tr><td><asp:Label ID="lbFujian" runat="server" Text="附件" Visible="false" /></td><td><asp:BulletedList ID="BulletedList1" runat="server" DisplayMode="LinkButton" OnClick="BulletedList1Click" /></td></tr>
        <tr><td>采购清单</td><td><asp:GridView ID="gvAppList" runat="server" AutoGenerateColumns="false">
    <Columns>
        <asp:BoundField DataField="project" HeaderText="名称及规格" />
        <asp:BoundField DataField="number" HeaderText="数量" />
        <asp:BoundField DataField="unit" HeaderText="单位" />
        <asp:BoundField DataField="price" HeaderText="单价" />
        <asp:BoundField DataField="total" HeaderText="合计" />
        <asp:BoundField DataField="user" HeaderText="使用人" />
    </Columns>
</asp:GridView></td></tr>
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
        <tr><td></td><td><asp:Button ID="btBack" runat="server" Text="返回列表" OnClick="BtBackClick" /></td></tr>
    </table>
</form>
</body>
</html>
