<%@ Page Language="C#" AutoEventWireup="true" CodeBehind="SearchQuota.aspx.cs" Inherits="Web.zb.show.search.SearchQuota" %>
<!DOCTYPE html>
<html>
<head id="Head1" runat="server"><meta charset="utf-8" /><title>指标文件明细</title><link rel="stylesheet" href="/css/site.css" />
</head>
<body>
<form id="fom" runat="server">
<h4>指标文件明细</h4>
<p><asp:LinkButton ID="linklist" runat="server" Text="返回指标文件查询" OnClick="LinkListClick" CausesValidation="false" /></p>
<p>编号 <asp:Label ID="LbIouId" runat="server" /> <asp:Label ID="LbTitle" runat="server" /> 金额 <asp:Label ID="LbSum" runat="server" />
   已分配 <asp:Label ID="LbUsed" runat="server" /> 未分配 <asp:Label ID="LbRemain" runat="server" />
   <asp:CheckBox ID="CheckBox3" runat="server" Text="只显示余额不为0" AutoPostBack="true" OnCheckedChanged="DdlAgencySelectedIndexChanged" /></p>
<div id="divSearch" runat="server" visible="false">在结果中查找 <asp:TextBox ID="tbSearch" runat="server" /> <asp:Button ID="btSearch" runat="server" Text="查找" OnClick="BtSearchClick" CausesValidation="false" /></div>
<asp:GridView ID="GridView1" runat="server" AutoGenerateColumns="false" ShowFooter="true" OnRowDataBound="GridView1RowDataBound" OnRowCreated="GridView1RowCreated" OnSelectedIndexChanging="GridView1_SelectedIndexChanging">
    <Columns>
        <asp:TemplateField>
            <HeaderTemplate><asp:CheckBox ID="CheckBox2" runat="server" AutoPostBack="true" OnCheckedChanged="CheckBox2CheckedChanged" /></HeaderTemplate>
            <ItemTemplate><asp:CheckBox ID="CheckBox1" runat="server" /> <asp:LinkButton ID="lbtSel" runat="server" CommandName="Select" Text="支付明细" CausesValidation="false" /></ItemTemplate>
        </asp:TemplateField>
        <asp:BoundField DataField="id" HeaderText="id" />
        <asp:BoundField DataField="预算单位" HeaderText="预算单位" />
        <asp:BoundField DataField="分配金额" HeaderText="分配金额" />
        <asp:BoundField DataField="指标编号" HeaderText="指标编号" />
        <asp:BoundField DataField="使用方向" HeaderText="使用方向" />
        <asp:BoundField DataField="支付方式" HeaderText="支付方式" />
        <asp:BoundField DataField="经济分类" HeaderText="经济分类" />
        <asp:BoundField DataField="功能分类" HeaderText="功能分类" />
        <asp:BoundField DataField="余额" HeaderText="余额" />
        <asp:BoundField DataField="资金性质" HeaderText="资金性质" />
        <asp:BoundField DataField="分配时间" HeaderText="分配时间" />
    </Columns>
</asp:GridView>
<div>
    <asp:Button ID="BtPrint" runat="server" Text="打印所选指标通知" OnClick="BtPrintClick" ValidationGroup="print" />
    <span id="SpHeight" runat="server" visible="false">上边距(mm) <asp:TextBox ID="TbHeight" runat="server" Text="20" Width="40" />
    <asp:RequiredFieldValidator ID="RequiredFieldValidator10" runat="server" ControlToValidate="TbHeight" ValidationGroup="print" Display="Dynamic" ErrorMessage="*" />
    <asp:RegularExpressionValidator ID="RegularExpressionValidator2" runat="server" ControlToValidate="TbHeight" ValidationExpression="^\d{1,3}$" ValidationGroup="print" Display="Dynamic" ErrorMessage="整数" /></span>
    <asp:Button ID="BtExcel" runat="server" Text="导出Excel" OnClick="BtExcelClick" CausesValidation="false" />
</div>
</form>
</body>
</html>
