<%@ Page Language="C#" AutoEventWireup="true" CodeBehind="QuotaContent.aspx.cs" Inherits="Web.zb.show.quota.QuotaContent" %>
<!DOCTYPE html>
<html>
<head id="Head1" runat="server"><meta charset="utf-8" /><title>指标分配</title><link rel="stylesheet" href="/css/site.css" />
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
<form id="fom" runat="server">
<h4>指标分配</h4>
<p><asp:LinkButton ID="linklist" runat="server" Text="返回指标文件列表" OnClick="LinkListAddClick" CausesValidation="false" /></p>
<p><asp:Label ID="LbYears" runat="server" />年 编号 <asp:Label ID="LbIouId" runat="server" /> <asp:Label ID="LbTitle" runat="server" />
   金额 <asp:Label ID="LbSum" runat="server" /> 已分配 <asp:Label ID="LbUsed" runat="server" /> 未分配 <asp:Label ID="LbRemain" runat="server" /></p>
<div>
    <asp:Button ID="BtAdd" runat="server" Text="分配指标" OnClick="BtAddClick" CausesValidation="false" />
    <asp:Button ID="BtUpdate" runat="server" Text="从Excel导入" OnClick="BtUpdateClick" CausesValidation="false" />
    预算单位 <asp:DropDownList ID="DdlAgency" runat="server" AutoPostBack="true" OnSelectedIndexChanged="DdlAgencySelectedIndexChanged" />
    <asp:Label ID="LbMessage" runat="server" />
</div>
<asp:GridView ID="GridView1" runat="server" AutoGenerateColumns="false" OnRowDataBound="GridView1RowDataBound" OnRowCreated="GridView1RowCreated" OnRowCommand="GridView1RowCommand">
    <Columns>
        <asp:TemplateField>
            <HeaderTemplate><asp:CheckBox ID="CheckBox2" runat="server" AutoPostBack="true" OnCheckedChanged="CheckBox2CheckedChanged" /></HeaderTemplate>
            <ItemTemplate><asp:CheckBox ID="CheckBox1" runat="server" /></ItemTemplate>
        </asp:TemplateField>
        <asp:BoundField DataField="id" HeaderText="序号" />
        <asp:TemplateField HeaderText="预算单位"><ItemTemplate><asp:LinkButton ID="lbtEdit" runat="server" CommandName="xiugai" CommandArgument='<%# Eval("id") %>' Text='<%# HttpUtility.HtmlEncode(Convert.ToString(Eval("预算单位"))) %>' CausesValidation="false" /></ItemTemplate></asp:TemplateField>
        <asp:BoundField DataField="分配金额" HeaderText="分配金额" />
        <asp:BoundField DataField="余额" HeaderText="余额" />
        <asp:BoundField DataField="使用方向" HeaderText="使用方向" />
        <asp:BoundField DataField="支付方式" HeaderText="支付方式" />
        <asp:BoundField DataField="经济分类" HeaderText="经济分类" />
        <asp:BoundField DataField="功能分类" HeaderText="功能分类" />
        <asp:BoundField DataField="资金性质" HeaderText="资金性质" />
        <asp:BoundField DataField="分配时间" HeaderText="分配时间" />
    </Columns>
</asp:GridView>
<div>
    <asp:Button ID="BtDelAll" runat="server" Text="删除所选" OnClick="BtDelAllClick" CausesValidation="false" OnClientClick="return confirm('删除所选指标？');" />
    <asp:Button ID="BtPrint" runat="server" Text="打印指标通知" OnClick="BtPrintClick" ValidationGroup="print" />
    <span id="SpHeight" runat="server">上边距(mm) <asp:TextBox ID="TbHeight" runat="server" Text="20" Width="40" />
    <asp:RequiredFieldValidator ID="RequiredFieldValidator10" runat="server" ControlToValidate="TbHeight" ValidationGroup="print" Display="Dynamic" ErrorMessage="*" />
    <asp:RegularExpressionValidator ID="RegularExpressionValidator2" runat="server" ControlToValidate="TbHeight" ValidationExpression="^\d{1,3}$" ValidationGroup="print" Display="Dynamic" ErrorMessage="整数" /></span>
</div>
<div id="thisBG" runat="server"></div>
<div id="showMask" runat="server">
    <p>序号 <asp:Label ID="LbId" runat="server" /> <asp:Label ID="LbTitleEdit" runat="server" /> 金额 <asp:Label ID="LbSumEdit" runat="server" />
       已分配 <asp:Label ID="LbUsedEdit" runat="server" /> 未分配 <asp:Label ID="LbRemainEdit" runat="server" /></p>
    <p>预算单位 <asp:Label ID="LbAgencyCode" runat="server" /> <asp:Label ID="LbAgency" runat="server" /></p>
    <p>支付方式 <asp:DropDownList ID="DdlDsburseType" runat="server" /> 经济分类 <asp:DropDownList ID="DdlEconomicCategory" runat="server" /></p>
    <p>功能分类 <asp:DropDownList ID="DdlFunctionalCategory" runat="server" /> 资金性质 <asp:DropDownList ID="DdlFundCategory" runat="server" /></p>
    <p>金额 <asp:TextBox ID="TbMoney" runat="server" /> (原 <asp:Label ID="LbMoney" runat="server" />)
        <asp:RequiredFieldValidator ID="RequiredFieldValidator1" runat="server" ControlToValidate="TbMoney" ValidationGroup="edit" Display="Dynamic" ErrorMessage="*" />
        <asp:RegularExpressionValidator ID="RegularExpressionValidator1" runat="server" ControlToValidate="TbMoney" ValidationExpression="^\d+(\.\d{1,2})?$" ValidationGroup="edit" Display="Dynamic" ErrorMessage="请填写数字" /></p>
    <p>使用方向 <asp:TextBox ID="TbNote" runat="server" Width="300" /></p>
    <asp:Button ID="btEdit" runat="server" Text="保存" OnClick="BtEditClick" ValidationGroup="edit" />
    <asp:Button ID="btDel" runat="server" Text="删除" OnClick="BtDelClick" CausesValidation="false" OnClientClick="return confirm('删除该指标？');" />
    <asp:Button ID="BtC" runat="server" Text="关闭" OnClick="BtCClick" CausesValidation="false" />
</div>
<asp:Literal ID="Literal1" runat="server" />
</form>
</body>
</html>
