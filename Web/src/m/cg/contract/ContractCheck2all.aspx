<%@ Page Language="C#" AutoEventWireup="true" CodeBehind="ContractCheck2all.aspx.cs" Inherits="Web.m.cg.contract.ContractCheck2all" %>
<!DOCTYPE html>
<html>
<head id="Head1" runat="server"><meta charset="utf-8" /><title>合同共享审批</title><link rel="stylesheet" href="/css/site.css" /><meta name="viewport" content="width=device-width, initial-scale=1" /></head>
<body>
<form id="fom" runat="server">
    <div><asp:HyperLink ID="HyperLink3" runat="server" NavigateUrl="/m/Main.aspx" Text="返回首页" /> <b>合同共享审批</b></div>
    <div><asp:HyperLink ID="HyperLink1" runat="server" NavigateUrl="ContractCheck2.aspx" Text="我的审批" Visible="true" /></div>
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
        <div>编号：<asp:Label ID="lbIouid" runat="server" /> <asp:Button ID="btBack" runat="server" Text="返回" OnClick="BtBackClick" CausesValidation="false" /></div>
        <div>合同名称：<asp:Label ID="lbBiaoti" runat="server" />　部门：<asp:Label ID="lbDepartment" runat="server" /></div>
        <div>供应商：<asp:Label ID="lbCompany" runat="server" />　金额：<asp:Label ID="lbPrice" runat="server" /> 元</div>
        <div>合同草案：<asp:BulletedList ID="BulletedList1" runat="server" DisplayMode="LinkButton" OnClick="BulletedList1Click" /></div>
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
        <table id="tableChecking" runat="server" visible="false">
            <tr><td>审批意见</td><td><asp:RadioButtonList ID="rblAudited" runat="server" RepeatDirection="Horizontal"><asp:ListItem Value="审批通过" Text="审批通过" Selected="True" /><asp:ListItem Value="审批未通过" Text="审批未通过" /></asp:RadioButtonList></td></tr>
            <tr><td>留言</td><td><asp:TextBox ID="tbChecknote" runat="server" TextMode="MultiLine" Rows="3" /></td></tr>
            <tr><td></td><td><asp:Button ID="btTijiao" runat="server" Text="提交" OnClick="BtTijiaoClick" /></td></tr>
        </table>
    </asp:Panel>
</form>
</body>
</html>
