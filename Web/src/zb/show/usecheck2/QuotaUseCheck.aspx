<%@ Page Language="C#" AutoEventWireup="true" CodeBehind="QuotaUseCheck.aspx.cs" Inherits="Web.zb.show.usecheck2.QuotaUseCheck" %>
<!DOCTYPE html>
<html>
<head id="Head1" runat="server"><meta charset="utf-8" /><title>待复审支付</title><link rel="stylesheet" href="/css/site.css" />
</head>
<body>
<form id="fom" runat="server">
<h4>待复审支付</h4>
<div>
    年度 <asp:DropDownList ID="DdlYears" runat="server" AutoPostBack="true" OnSelectedIndexChanged="DdlYearSelectedIndexChanged" />
    <span id="DivAgency" runat="server">预算单位 <asp:DropDownList ID="DdlAgency" runat="server" AutoPostBack="true" OnSelectedIndexChanged="DdlAgencySelectedIndexChanged" /></span>
    录入人 <asp:DropDownList ID="DdlChecker" runat="server" />
</div>
<div>
    日期 <asp:TextBox ID="date1" runat="server" Width="90" />
    <asp:RequiredFieldValidator ID="RequiredFieldValidator1" runat="server" ControlToValidate="date1" ValidationGroup="q" Display="Dynamic" ErrorMessage="*" />
    <asp:RegularExpressionValidator ID="RegularExpressionValidator2" runat="server" ControlToValidate="date1" ValidationExpression="^\d{4}-\d{1,2}-\d{1,2}$" ValidationGroup="q" Display="Dynamic" ErrorMessage="日期格式 yyyy-MM-dd" />
    至 <asp:TextBox ID="date2" runat="server" Width="90" />
    <asp:RequiredFieldValidator ID="RequiredFieldValidator2" runat="server" ControlToValidate="date2" ValidationGroup="q" Display="Dynamic" ErrorMessage="*" />
    <asp:RegularExpressionValidator ID="RegularExpressionValidator5" runat="server" ControlToValidate="date2" ValidationExpression="^\d{4}-\d{1,2}-\d{1,2}$" ValidationGroup="q" Display="Dynamic" ErrorMessage="日期格式 yyyy-MM-dd" />
    金额 <asp:TextBox ID="TbMoney" runat="server" Width="80" />
    排序 <asp:DropDownList ID="DdlOrder" runat="server">
        <asp:ListItem Value="apptime">按时间</asp:ListItem>
        <asp:ListItem Value="money">按金额</asp:ListItem>
        <asp:ListItem Value="agencycode">按单位</asp:ListItem>
    </asp:DropDownList>
    <asp:Button ID="btQuery2" runat="server" Text="查询" OnClick="DdlAgencySelectedIndexChanged" ValidationGroup="q" />
</div>
<div id="divSearch" runat="server" visible="false">在结果中查找 <asp:TextBox ID="tbSearch" runat="server" /> <asp:Button ID="btSearch" runat="server" Text="查找" OnClick="BtSearchClick" CausesValidation="false" /></div>
<asp:Button ID="BtCheck2" runat="server" Text="批量复审所选" OnClick="BtCheck_Click" CausesValidation="false" />
<asp:GridView ID="GridView1" runat="server" AutoGenerateColumns="false" ShowFooter="true" OnRowDataBound="GridView1RowDataBound" OnRowCreated="GridView1RowCreated" OnSelectedIndexChanging="GridView1_SelectedIndexChanging">
    <Columns>
        <asp:TemplateField>
            <HeaderTemplate><asp:CheckBox ID="CheckBox2" runat="server" AutoPostBack="true" OnCheckedChanged="CheckBox2CheckedChanged" /></HeaderTemplate>
            <ItemTemplate><asp:CheckBox ID="CheckBox1" runat="server" /> <asp:LinkButton ID="lbtSel" runat="server" CommandName="Select" Text="通过" CausesValidation="false" /></ItemTemplate>
        </asp:TemplateField>
        <asp:BoundField DataField="id" HeaderText="id" />
        <asp:BoundField DataField="预算单位" HeaderText="预算单位" />
        <asp:BoundField DataField="指标编号" HeaderText="指标编号" />
        <asp:BoundField DataField="指标项目" HeaderText="指标项目" />
        <asp:BoundField DataField="使用方向" HeaderText="使用方向" />
        <asp:BoundField DataField="支付方式" HeaderText="支付方式" />
        <asp:BoundField DataField="资金性质" HeaderText="资金性质" />
        <asp:BoundField DataField="支付金额" HeaderText="支付金额" />
        <asp:BoundField DataField="支付备注" HeaderText="支付备注" />
        <asp:BoundField DataField="审核人" HeaderText="审核人" />
        <asp:BoundField DataField="使用时间" HeaderText="使用时间" />
        <asp:BoundField DataField="复审状态" HeaderText="复审状态" />
    </Columns>
</asp:GridView>
<asp:Button ID="BtCheck" runat="server" Text="批量复审所选" OnClick="BtCheck_Click" CausesValidation="false" />
<div id="dialog" style="display:none;border:1px solid #889;padding:8px">
    <p>已选 <asp:Label ID="LbNum" runat="server" /> 笔，合计 <asp:Label ID="LbSum" runat="server" /> 元</p>
    <asp:RadioButtonList ID="RadioButtonList1" runat="server" RepeatDirection="Horizontal" RepeatLayout="Flow">
        <asp:ListItem Value="复审通过" Selected="True">复审通过</asp:ListItem>
        <asp:ListItem Value="不通过">不通过</asp:ListItem>
    </asp:RadioButtonList>
    <asp:LinkButton ID="BtSubmit" runat="server" Text="提交" OnClick="BtSubmitClick" CausesValidation="false" />
</div>
<script>function showDialog() { document.getElementById("dialog").style.display = "block"; }</script>
</form>
</body>
</html>
