<%@ Page Language="C#" AutoEventWireup="true" CodeBehind="ContractCheckSearch.aspx.cs" Inherits="Web.m.cg.contract.ContractCheckSearch" %>
<!DOCTYPE html>
<html>
<head id="Head1" runat="server"><meta charset="utf-8" /><title>合同记录</title><link rel="stylesheet" href="/css/site.css" /><meta name="viewport" content="width=device-width, initial-scale=1" /></head>
<body>
<form id="fom" runat="server">
    <div><asp:HyperLink ID="HyperLink3" runat="server" NavigateUrl="/m/Main.aspx" Text="返回" /> <b>合同审核审批记录</b></div>
    <asp:DataList ID="dlShow" runat="server" OnItemCommand="DlShowItemCommand" Width="100%">
        <ItemTemplate>
            <div style="border-bottom:1px solid #ccc;padding:4px">
                <asp:Label ID="lbAppiouid" runat="server" Text='<%# Eval("conid") %>' />
                <asp:LinkButton ID="lbtShow" runat="server" CommandName="show" Text='<%# Eval("conname") %>' CausesValidation="false" />
                <div><%# Eval("company") %> <%# Eval("price") %> <%# Eval("state") %></div>
            </div>
        </ItemTemplate>
    </asp:DataList>
    <asp:Panel ID="plList" runat="server" Visible="false">
        <div>编号：<asp:Label ID="lbid" runat="server" />　合同编号：<asp:Label ID="lbOtherid" runat="server" /> <asp:Button ID="btBack" runat="server" Text="返回" OnClick="BtBackClick" /></div>
        <div>合同名称：<asp:Label ID="lbTitle" runat="server" /></div>
        <div>供应商：<asp:Label ID="lbCompany" runat="server" />　签字人：<asp:Label ID="lbConsigner" runat="server" />　执照：<asp:Label ID="lbBusinesslicense" runat="server" /></div>
        <div>地址：<asp:Label ID="lbAddress" runat="server" />　电话：<asp:Label ID="lbTel" runat="server" />　邮箱：<asp:Label ID="lbEmail" runat="server" /></div>
        <div>银行：<asp:Label ID="lbDepositbank" runat="server" />　<asp:Label ID="lbBankaccount" runat="server" /></div>
        <div>合同文本：<asp:BulletedList ID="blFujian" runat="server" DisplayMode="LinkButton" OnClick="BlFujianClick" /></div>
        <div>金额：<asp:Label ID="lbPrice" runat="server" /> 元　签订：<asp:Label ID="lbSignname" runat="server" /> <asp:Label ID="lbSigndate" runat="server" /> 至 <asp:Label ID="lbEnddate" runat="server" /></div>
        <div>状态：<asp:Label ID="lbState" runat="server" />　采购人：<asp:Label ID="lbManager" runat="server" /> <asp:Label ID="lbManagername" runat="server" /> <asp:Label ID="lbManagertime" runat="server" /></div>
        <div><asp:Label ID="lbCheckTitle" runat="server" Text="审核流程" /><asp:Label ID="lbCheckerCount" runat="server" Text="0" Style="display:none" />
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
        </div>
    </asp:Panel>
</form>
</body>
</html>
