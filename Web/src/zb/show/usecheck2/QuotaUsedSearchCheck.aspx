<%@ Page Language="C#" AutoEventWireup="true" CodeBehind="QuotaUsedSearchCheck.aspx.cs" Inherits="Web.zb.show.usecheck2.QuotaUsedSearchCheck" %>
<!DOCTYPE html>
<html>
<head id="Head1" runat="server"><meta charset="utf-8" /><title>复审记录</title><link rel="stylesheet" href="/css/site.css" />
<script>
    function zbGo(m) { var q = ['Page=1']; for (var k in m) { var e = document.getElementById(m[k]); if (!e) continue; var v = e.type == 'checkbox' ? (e.checked ? 'T' : 'F') : e.value; q.push(k + '=' + encodeURIComponent(v)); } location.href = location.pathname + '?' + q.join('&'); return false; }
</script>
<style>
    #thisBG { display: none; position: fixed; left: 0; top: 0; width: 100%; height: 100%; background: #000; opacity: .3; }
    #showMask { display: none; position: absolute; left: 10%; top: 40px; width: 80%; background: #fff; border: 1px solid #889; padding: 12px; }
</style>
<script>
    function doSubmit2() { document.getElementById('thisBG').style.display = 'block'; document.getElementById('showMask').style.display = 'block'; }
    function btnclose() { document.getElementById('thisBG').style.display = 'none'; document.getElementById('showMask').style.display = 'none'; }
</script></head>
<body>
<form id="fom" runat="server">
<h4>复审记录</h4>
<div>
     <asp:DropDownList ID="DdlNum" runat="server">
        <asp:ListItem Value="20">每页20行</asp:ListItem>
        <asp:ListItem Value="50">每页50行</asp:ListItem>
        <asp:ListItem Value="100">每页100行</asp:ListItem>
        <asp:ListItem Value="500">每页500行</asp:ListItem>
    </asp:DropDownList>
    年度 <asp:DropDownList ID="DdlYears" runat="server" />
    预算单位 <asp:DropDownList ID="DdlAgency" runat="server" AutoPostBack="true" OnSelectedIndexChanged="DdlAgencySelectedIndexChanged" />
    状态 <asp:DropDownList ID="DdlState" runat="server">
        <asp:ListItem Value="所有状态">所有状态</asp:ListItem>
        <asp:ListItem Value="待复审">待复审</asp:ListItem>
        <asp:ListItem Value="复审通过">复审通过</asp:ListItem>
        <asp:ListItem Value="不通过">不通过</asp:ListItem>
    </asp:DropDownList>
    录入人 <asp:DropDownList ID="DdlChecker" runat="server" />
</div>
<div>
    日期 <asp:TextBox ID="date1" runat="server" Width="90" />
    <asp:RequiredFieldValidator ID="RequiredFieldValidator1" runat="server" ControlToValidate="date1" ValidationGroup="q" Display="Dynamic" ErrorMessage="*" />
    <asp:RegularExpressionValidator ID="RegularExpressionValidator2" runat="server" ControlToValidate="date1" ValidationExpression="^\d{4}-\d{1,2}-\d{1,2}$" ValidationGroup="q" Display="Dynamic" ErrorMessage="日期格式 yyyy-MM-dd" />
    至 <asp:TextBox ID="date2" runat="server" Width="90" />
    <asp:RequiredFieldValidator ID="RequiredFieldValidator2" runat="server" ControlToValidate="date2" ValidationGroup="q" Display="Dynamic" ErrorMessage="*" />
    <asp:RegularExpressionValidator ID="RegularExpressionValidator5" runat="server" ControlToValidate="date2" ValidationExpression="^\d{4}-\d{1,2}-\d{1,2}$" ValidationGroup="q" Display="Dynamic" ErrorMessage="日期格式 yyyy-MM-dd" />
    支付方式 <asp:DropDownList ID="DdlDisburseType" runat="server" />
    经济分类 <asp:DropDownList ID="DdlEconomicCategory" runat="server" />
    功能分类 <asp:DropDownList ID="DdlFunctionalCategory" runat="server" />
    资金性质 <asp:DropDownList ID="DdlFundCategory" runat="server" />
    金额 <asp:TextBox ID="TbMoney" runat="server" Width="80" />
    排序 <asp:DropDownList ID="DdlOrder" runat="server">
        <asp:ListItem Value="apptime">按时间</asp:ListItem>
        <asp:ListItem Value="money">按金额</asp:ListItem>
        <asp:ListItem Value="agencycode">按单位</asp:ListItem>
    </asp:DropDownList>
    <asp:Button ID="btQuery2" runat="server" Text="查询" ValidationGroup="q" OnClientClick="if (typeof(Page_ClientValidate) == 'function' &amp;&amp; !Page_ClientValidate('q')) return false; return zbGo({Y:'DdlYears',A:'DdlAgency',D:'DdlDisburseType',E:'DdlEconomicCategory',Fc:'DdlFunctionalCategory',F:'DdlFundCategory',Dt1:'date1',Dt2:'date2',Record_Per_Page:'DdlNum',S:'DdlState',M:'TbMoney',C:'DdlChecker'});" />
    <asp:Label ID="LbRowSum" runat="server" />
</div>
<div id="allowpage" runat="server"></div>
<div id="divSearch" runat="server" visible="false">在结果中查找 <asp:TextBox ID="tbSearch" runat="server" /> <asp:Button ID="btSearch" runat="server" Text="查找" OnClick="BtSearchClick" CausesValidation="false" /></div>
<asp:GridView ID="GridView1" runat="server" AutoGenerateColumns="false" ShowFooter="true" OnRowDataBound="GridView1RowDataBound" OnRowCreated="GridView1RowCreated" OnSelectedIndexChanging="GridView1_SelectedIndexChanging">
    <Columns>
        <asp:BoundField DataField="id" HeaderText="id" />
        <asp:BoundField DataField="预算年度" HeaderText="预算年度" />
        <asp:BoundField DataField="预算单位" HeaderText="预算单位" />
        <asp:BoundField DataField="指标编号" HeaderText="指标编号" />
        <asp:BoundField DataField="指标项目" HeaderText="指标项目" />
        <asp:BoundField DataField="使用方向" HeaderText="使用方向" />
        <asp:BoundField DataField="支付方式" HeaderText="支付方式" />
        <asp:BoundField DataField="经济分类" HeaderText="经济分类" />
        <asp:BoundField DataField="功能分类" HeaderText="功能分类" />
        <asp:BoundField DataField="资金性质" HeaderText="资金性质" />
        <asp:BoundField DataField="支付金额" HeaderText="支付金额" />
        <asp:BoundField DataField="支付备注" HeaderText="支付备注" />
        <asp:BoundField DataField="审核人" HeaderText="审核人" />
        <asp:BoundField DataField="使用时间" HeaderText="使用时间" />
        <asp:BoundField DataField="复审状态" HeaderText="复审状态" />
        <asp:BoundField DataField="复审人" HeaderText="复审人" />
        <asp:BoundField DataField="复审时间" HeaderText="复审时间" />
        <asp:TemplateField HeaderText="操作"><ItemTemplate><asp:LinkButton ID="LbtEdit" runat="server" CommandName="Select" Text="重新复审" CausesValidation="false" /></ItemTemplate></asp:TemplateField>
    </Columns>
</asp:GridView>
<div id="allowpage1" runat="server"></div>
<asp:Button ID="BtExcel" runat="server" Text="导出Excel" OnClick="BtExcelClick" CausesValidation="false" />
<div id="dialog" style="display:none;border:1px solid #889;padding:8px">
    <p>序号 <asp:Label ID="LbId" runat="server" /> <asp:Label ID="LbAgency" runat="server" /> <asp:Label ID="LbProject" runat="server" /> 金额 <asp:Label ID="LbSum" runat="server" /></p>
    <asp:RadioButtonList ID="RblState" runat="server" RepeatDirection="Horizontal" RepeatLayout="Flow">
        <asp:ListItem Value="复审通过" Selected="True">复审通过</asp:ListItem>
        <asp:ListItem Value="不通过">不通过</asp:ListItem>
    </asp:RadioButtonList>
    <asp:LinkButton ID="BtSubmit" runat="server" Text="提交" OnClick="BtSubmitClick" CausesValidation="false" />
</div>
<script>function showDialog() { document.getElementById("dialog").style.display = "block"; }</script>
</form>
</body>
</html>
