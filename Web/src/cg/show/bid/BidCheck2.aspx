<%@ Page Language="C#" AutoEventWireup="true" CodeBehind="BidCheck2.aspx.cs" Inherits="Web.cg.show.bid.BidCheck2" %>
<!DOCTYPE html>
<html>
<head id="Head1" runat="server"><meta charset="utf-8" /><title>竞争性采购审批</title><link rel="stylesheet" href="/css/site.css" /></head>
<body>
<form id="fom" runat="server">
    <h3>竞争性采购审批</h3>
    <div><asp:HyperLink ID="HyperLink1" runat="server" NavigateUrl="BidCheck2All.aspx" Text="共享审批" Visible="false" /></div>
    <asp:Panel ID="pnApp" runat="server">
    <asp:GridView ID="GridView1" runat="server" AutoGenerateColumns="false" OnSelectedIndexChanging="GridView1SelectedIndexChanging" OnRowDataBound="GridView1RowDataBound" OnRowCreated="GridView1RowCreated" EmptyDataText="没有待处理的事项">
        <Columns>
            <asp:TemplateField>
                <HeaderTemplate><asp:CheckBox ID="CheckBox2" runat="server" AutoPostBack="true" OnCheckedChanged="CheckBox2CheckedChanged" /></HeaderTemplate>
                <ItemTemplate><asp:CheckBox ID="CheckBox1" runat="server" /></ItemTemplate>
            </asp:TemplateField>
            <asp:BoundField DataField="bidid" HeaderText="编号" />
            <asp:BoundField DataField="bidnoticetitle" HeaderText="项目名称" />
            <asp:BoundField DataField="department" HeaderText="部门" />
            <asp:BoundField DataField="bidagent" HeaderText="代理机构" />
            <asp:BoundField DataField="managername" HeaderText="采购人" />
            <asp:BoundField DataField="state" HeaderText="状态" />
            <asp:ButtonField CommandName="Select" Text="查看" />
        </Columns>
    </asp:GridView>
    <table id="tb_checdedmore" runat="server" visible="false">
        <tr><td>批量审批：</td><td><asp:RadioButtonList ID="rblAudited_more" runat="server" RepeatDirection="Horizontal"><asp:ListItem Value="审批通过" Text="审批通过" Selected="True" /><asp:ListItem Value="审批未通过" Text="审批未通过" /></asp:RadioButtonList></td><td><asp:Button ID="btCheck" runat="server" Text="批量提交" OnClick="BtCheckedClick" CausesValidation="false" OnClientClick="return confirm('对所选事项批量提交？');" /></td></tr>
    </table>
    <asp:Panel ID="plSqgl" runat="server" Visible="false">
        转审给 <asp:DropDownList ID="ddlSqgl" runat="server" /> <asp:Button ID="btSqgl" runat="server" Text="转审所选" OnClick="BtSqglClick" CausesValidation="false" OnClientClick="return confirm('将所选事项转给该审批人？');" />
    </asp:Panel>
    </asp:Panel>
    <asp:Panel ID="pnApplist" runat="server" Visible="false">
        <table>
            <tr><td>项目名称</td><td><asp:Label ID="lbBiaoti" runat="server" /></td></tr>
            <tr><td>编号</td><td><asp:Label ID="lbIouid" runat="server" />　部门：<asp:Label ID="lbDepartment" runat="server" /></td></tr>
            <tr><td>采购方案</td><td><asp:BulletedList ID="BulletedList1" runat="server" DisplayMode="LinkButton" OnClick="BulletedList1Click" /></td></tr>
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
        <table id="tableChecking" runat="server" visible="false">
            <tr><td>审批意见</td><td><asp:RadioButtonList ID="rblAudited" runat="server" RepeatDirection="Horizontal"><asp:ListItem Value="审批通过" Text="审批通过" Selected="True" /><asp:ListItem Value="审批未通过" Text="审批未通过" /></asp:RadioButtonList></td></tr>
            <tr><td>留言</td><td><asp:TextBox ID="tbChecknote" runat="server" TextMode="MultiLine" Rows="3" Columns="40" /></td></tr>
            <tr><td></td><td><asp:Button ID="btTijiao" runat="server" Text="提交" OnClick="BtTijiaoClick" CausesValidation="false" /></td></tr>
        </table>
        <asp:Button ID="btBack" runat="server" Text="返回列表" OnClick="BtBackClick" CausesValidation="false" />
    </asp:Panel>
</form>
</body>
</html>
