<%@ Page Language="C#" AutoEventWireup="true" CodeBehind="SupplementCheckView.aspx.cs" Inherits="Web.cg.show.supplement.cw.SupplementCheckView" %>
<!DOCTYPE html>
<html>
<head id="Head1" runat="server"><meta charset="utf-8" /><title>补录审核</title><link rel="stylesheet" href="/css/site.css" /><style>#dlgReturn{display:none;position:absolute;top:60px;left:60px;background:#fff;border:1px solid #999;padding:10px;z-index:10}</style>
<script type="text/javascript">function showDialog(){document.getElementById('dlgReturn').style.display='block';}function hideDialog(){document.getElementById('dlgReturn').style.display='none';}</script></head>
<body>
<form id="fom" runat="server">
    <h3>补录审核</h3>
    <table id="tbList" runat="server">
        <tr><td>项目名称</td><td><asp:Label ID="lbTitle" runat="server" /> <asp:HyperLink ID="hlPrint" runat="server" Text="打印" Target="_blank" /></td></tr>
        <tr><td>编号</td><td><asp:Label ID="lbAppiouid" runat="server" />　金额：<asp:Label ID="lbBudget" runat="server" /></td></tr>
        <tr><td>补录人</td><td><asp:Label ID="lbStaffid" runat="server" /> <asp:Label ID="lbStaff" runat="server" />　日期：<asp:Label ID="lbApplicationdate" runat="server" /></td></tr>
        <tr><td>方式</td><td><asp:Label ID="lbBid" runat="server" />　合同：<asp:Label ID="lbContract" runat="server" />　维保：<asp:Label ID="lbMaintenance" runat="server" />　资金：<asp:Label ID="lbFunds" runat="server" />　状态：<asp:Label ID="lbState" runat="server" /></td></tr>
        <tr><td><asp:Label ID="lbFujian" runat="server" Text="附件" Visible="false" /></td><td><asp:BulletedList ID="blApp" runat="server" DisplayMode="LinkButton" OnClick="BlFujianClick" /></td></tr>
        <tr><td>采购清单</td><td><asp:Panel ID="plAppList" runat="server"><asp:GridView ID="gvAppList" runat="server" AutoGenerateColumns="false" OnRowCreated="GvAppListRowCreated">
    <Columns>
        <asp:BoundField DataField="project" HeaderText="名称及规格" />
        <asp:BoundField DataField="number" HeaderText="数量" />
        <asp:BoundField DataField="unit" HeaderText="单位" />
        <asp:BoundField DataField="price" HeaderText="单价" />
        <asp:BoundField DataField="total" HeaderText="合计" />
        <asp:BoundField DataField="user" HeaderText="使用人" />
    </Columns>
</asp:GridView></asp:Panel></td></tr>
        <tr><td colspan="2"><h4>竞争性采购 <asp:Button ID="btEditBid" runat="server" Text="编辑" OnClick="BtEditClick" Visible="false" CausesValidation="false" /></h4></td></tr>
        <tr><td>项目名称</td><td><asp:Label ID="BidTiTle" runat="server" /></td></tr>
        <tr><td>代理机构</td><td><asp:Label ID="lbBidagent" runat="server" />　<asp:Label ID="lbContacts" runat="server" />　<asp:Label ID="lbBidagenttel" runat="server" />　<asp:Label ID="lbBidagentemail" runat="server" /></td></tr>
        <tr><td>公告</td><td><asp:Label ID="lbBidnoticeid" runat="server" /> <asp:HyperLink ID="hlBidWeb" runat="server" Text="网址" Target="_blank" /> <asp:BulletedList ID="blBid" runat="server" DisplayMode="LinkButton" OnClick="BlFujianClick" /></td></tr>
        <tr><td>日期</td><td><asp:Label ID="lbBiddatestar" runat="server" />　<asp:Label ID="lbBidopendate" runat="server" /></td></tr>
        <tr><td>中标</td><td><asp:Label ID="lbWinbider" runat="server" />　<asp:Label ID="lbWinbidprice" runat="server" /> <asp:BulletedList ID="blWin" runat="server" DisplayMode="LinkButton" OnClick="BlFujianClick" /></td></tr>
        <tr><td colspan="2"><h4>合同 <asp:Button ID="btEditContact" runat="server" Text="编辑" OnClick="BtEditClick" Visible="false" CausesValidation="false" /></h4></td></tr>
        <tr><td>合同名称</td><td><asp:Label ID="lbContractTitle" runat="server" />　合同编号：<asp:Label ID="lbOtherid" runat="server" /></td></tr>
        <tr><td>供应商</td><td><asp:Label ID="lbCompany" runat="server" />　<asp:Label ID="lbBusinesslicense" runat="server" />　签字人：<asp:Label ID="lbConsigner" runat="server" />　联系人：<asp:Label ID="lbLiaison" runat="server" />　<asp:Label ID="lbTel" runat="server" />　<asp:Label ID="lbEmail" runat="server" />　<asp:Label ID="lbAddress" runat="server" /></td></tr>
        <tr><td>银行</td><td><asp:Label ID="lbDepositbank" runat="server" />　<asp:Label ID="lbBankaccount" runat="server" /></td></tr>
        <tr><td>合同文本</td><td><asp:BulletedList ID="blCon" runat="server" DisplayMode="LinkButton" OnClick="BlFujianClick" /></td></tr>
        <tr><td>金额</td><td><asp:Label ID="lbPrice" runat="server" />　固定价格：<asp:Label ID="LbFixedPrice" runat="server" /></td></tr>
        <tr><td>付款计划</td><td><asp:GridView ID="GridView2" runat="server" AutoGenerateColumns="false"><Columns><asp:BoundField DataField="payorder" HeaderText="期次" /><asp:BoundField DataField="price" HeaderText="金额" /><asp:BoundField DataField="paydate" HeaderText="日期" /><asp:BoundField DataField="note" HeaderText="说明" /></Columns></asp:GridView></td></tr>
        <tr><td>签订</td><td><asp:Label ID="lbSignname" runat="server" />　<asp:Label ID="lbSigndate" runat="server" /> 至 <asp:Label ID="lbEnddate" runat="server" />　验收：<asp:Label ID="lbCheckState" runat="server" />　审计：<asp:Label ID="LbAudit" runat="server" /></td></tr>
        <tr><td colspan="2"><div id="divPmCheck" runat="server"><h4>验收与审计 <asp:Button ID="btEditPmCheck" runat="server" Text="编辑" OnClick="BtEditClick" Visible="false" CausesValidation="false" /></h4>
            结算金额：<asp:Label ID="lbFinalPrice" runat="server" />　验收日期：<asp:Label ID="lbCheckDate" runat="server" />　<asp:Label ID="lbCheck" runat="server" />
            <asp:LinkButton ID="lbtCheck" runat="server" OnClick="LbtCheckClick" CausesValidation="false" /> <asp:LinkButton ID="lbtProjectChange" runat="server" OnClick="LbtCheckClick" CausesValidation="false" />
            审计金额：<asp:Label ID="LbAuditPrice" runat="server" />　审计日期：<asp:Label ID="LbAuditDate" runat="server" /> <asp:LinkButton ID="LbtAudit" runat="server" OnClick="LbtAuditClick" CausesValidation="false" /></div></td></tr>
        <tr><td colspan="2"><h4>付款记录 <asp:Button ID="btEditPay" runat="server" Text="编辑付款" OnClick="BtEditClick" Visible="false" CausesValidation="false" /></h4>
            <asp:GridView ID="gvPay" runat="server" AutoGenerateColumns="false" OnRowCreated="GvAppListRowCreated">
                <Columns>
                    <asp:BoundField DataField="id" HeaderText="id" />
                    <asp:BoundField DataField="payorder" HeaderText="次序" />
                    <asp:BoundField DataField="funds" HeaderText="支付类别" />
                    <asp:BoundField DataField="planpaydate" HeaderText="计划日期" />
                    <asp:BoundField DataField="planmoney" HeaderText="计划金额" />
                    <asp:BoundField DataField="state" HeaderText="状态" />
                    <asp:BoundField DataField="money" HeaderText="实付金额" />
                    <asp:BoundField DataField="docid" HeaderText="凭证号" />
                    <asp:BoundField DataField="paynote" HeaderText="说明" />
                    <asp:BoundField DataField="payeddate" HeaderText="付款日期" />
                </Columns>
            </asp:GridView></td></tr>
    </table>
    <asp:Panel ID="Panel1" runat="server" Visible="false"><h4>审核记录</h4>
            <asp:DataList ID="dtlCheckList" runat="server">
                <ItemTemplate><div><%# Eval("checkername") %>（<%# Eval("rank") %>）：<%# Eval("checkdecided") %> <%# Eval("checknote") %> <%# Eval("checktime") %></div></ItemTemplate>
            </asp:DataList>
    </asp:Panel>
    <asp:Button ID="btSub" runat="server" Text="审核通过" OnClick="BtSubClick" Visible="false" CausesValidation="false" OnClientClick="return confirm('确认通过？');" />
    <asp:Button ID="btReturn" runat="server" Text="退回" OnClick="BtReturnClick" Visible="false" CausesValidation="false" />
    
    <div id="dlgReturn">退回原因 <asp:TextBox ID="tbRetrun" runat="server" TextMode="MultiLine" Rows="3" Columns="40" />
        <asp:RequiredFieldValidator ID="RequiredFieldValidator11" runat="server" ControlToValidate="tbRetrun" ValidationGroup="ret" Display="Dynamic" ErrorMessage="请填写退回原因" />
        <asp:LinkButton ID="BtSubmit" runat="server" Text="确认退回" OnClick="BtReturnSubClick" ValidationGroup="ret" /> <a href="javascript:hideDialog();">取消</a></div>
</form>
</body>
</html>
