<%@ Page Language="C#" AutoEventWireup="true" CodeBehind="CGSystem.aspx.cs" Inherits="Web.cg.admin.CGSystem" %>
<!DOCTYPE html>
<html>
<head id="Head1" runat="server"><meta charset="utf-8" /><title>采购系统设置</title><link rel="stylesheet" href="/css/site.css" /></head>
<body>
<form id="form1" runat="server">
    <h3>计量单位</h3>
    <div><asp:Label ID="lbMessageUnit" runat="server" ForeColor="Green" /></div>
    <div><asp:Label ID="lbUnit" runat="server" /></div>
    <div>
        新增单位 <asp:TextBox ID="tbAddUnit" runat="server" MaxLength="20" />
        <asp:Button ID="btAddUnit" runat="server" Text="添加" OnClick="BtAddUnitClick" ValidationGroup="unit" />
        <asp:RequiredFieldValidator ID="RequiredFieldValidator5" runat="server" ControlToValidate="tbAddUnit" ValidationGroup="unit" Display="Dynamic" ErrorMessage="请输入计量单位" />
        <asp:RegularExpressionValidator ID="RegularExpressionValidator9" runat="server" ControlToValidate="tbAddUnit" ValidationGroup="unit" ValidationExpression="^[\s\S]{1,20}$" Display="Dynamic" ErrorMessage="不超过20个字" />
        <asp:RegularExpressionValidator ID="RegularExpressionValidator10" runat="server" ControlToValidate="tbAddUnit" ValidationGroup="unit" ValidationExpression="^[^'&quot;&lt;&gt;|]*$" Display="Dynamic" ErrorMessage="不能含有特殊字符" />
    </div>
    <div id="DivDelUnit" runat="server" visible="false">
        删除单位 <asp:DropDownList ID="ddlDelUnit" runat="server" />
        <asp:Button ID="btDelUnit" runat="server" Text="删除" OnClick="BtDelUnitClick" CausesValidation="false" OnClientClick="return confirm('删除该计量单位？');" />
    </div>

    <h3>查询年份</h3>
    <div><asp:Label ID="lbMessageYears" runat="server" ForeColor="Green" /></div>
    <div><asp:Label ID="lbYears" runat="server" /></div>
    <div>
        新增年份 <asp:TextBox ID="tbAddYears" runat="server" MaxLength="4" />
        <asp:Button ID="btAddYears" runat="server" Text="添加" OnClick="BtAddYearsClick" ValidationGroup="years" />
        <asp:RequiredFieldValidator ID="RequiredFieldValidator3" runat="server" ControlToValidate="tbAddYears" ValidationGroup="years" Display="Dynamic" ErrorMessage="请输入年份" />
        <asp:RegularExpressionValidator ID="RegularExpressionValidator20" runat="server" ControlToValidate="tbAddYears" ValidationGroup="years" ValidationExpression="^\d{4}$" Display="Dynamic" ErrorMessage="年份为4位数字" />
    </div>
    <div id="DivDelYears" runat="server" visible="false">
        删除年份 <asp:DropDownList ID="ddlYears" runat="server" />
        <asp:Button ID="btDelYears" runat="server" Text="删除" OnClick="BtDelYearsClick" CausesValidation="false" OnClientClick="return confirm('删除该年份？');" />
    </div>

    <h3>资金来源机构</h3>
    <div><asp:Label ID="LbMessageFinance" runat="server" ForeColor="Green" /></div>
    <div><asp:Label ID="LbFinance" runat="server" /></div>
    <div>
        新增机构 <asp:TextBox ID="TbFinance" runat="server" MaxLength="50" />
        <asp:Button ID="BtAddFinance" runat="server" Text="添加" OnClick="BtAddFinanceClick" ValidationGroup="finance" />
        <asp:RequiredFieldValidator ID="RequiredFieldValidator1" runat="server" ControlToValidate="TbFinance" ValidationGroup="finance" Display="Dynamic" ErrorMessage="请输入机构名称" />
        <asp:RegularExpressionValidator ID="RegularExpressionValidator1" runat="server" ControlToValidate="TbFinance" ValidationGroup="finance" ValidationExpression="^[\s\S]{1,50}$" Display="Dynamic" ErrorMessage="不超过50个字" />
        <asp:RegularExpressionValidator ID="RegularExpressionValidator2" runat="server" ControlToValidate="TbFinance" ValidationGroup="finance" ValidationExpression="^[^'&quot;&lt;&gt;|]*$" Display="Dynamic" ErrorMessage="不能含有特殊字符" />
    </div>
    <div id="DivDelFinance" runat="server" visible="false">
        删除机构 <asp:DropDownList ID="DdlFinance" runat="server" />
        <asp:Button ID="BtDelFinance" runat="server" Text="删除" OnClick="BtDelFinanceClick" CausesValidation="false" OnClientClick="return confirm('删除该机构？');" />
    </div>

    <h3>共享审批</h3>
    <div>
        是否开启共享审批：<asp:Label ID="lbShareCheck" runat="server" />
        <asp:Button ID="BtShareCheck" runat="server" Text="切换" OnClick="BtShareCheckClick" CausesValidation="false" />
    </div>
</form>
</body>
</html>
