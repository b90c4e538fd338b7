<%@ Page Language="C#" AutoEventWireup="true" CodeBehind="SupplementBid.aspx.cs" Inherits="Web.cg.show.supplement.cwgl.SupplementBid" %>
<!DOCTYPE html>
<html>
<head id="Head1" runat="server"><meta charset="utf-8" /><title>补录：竞争性采购</title><link rel="stylesheet" href="/css/site.css" /></head>
<body>
<form id="fom" runat="server">
<div id="zong" runat="server">
    <h3>补录：竞争性采购</h3>
    <table>
        <tr><td>编号</td><td><asp:Label ID="lbAppiouid" runat="server" />　部门：<asp:Label ID="lbDepartment" runat="server" /></td></tr>
        <tr><td>项目名称</td><td><asp:TextBox ID="tbTitle" runat="server" Width="300" /> <asp:RequiredFieldValidator ID="RequiredFieldValidator9" runat="server" ControlToValidate="tbTitle" ValidationGroup="main" Display="Dynamic" ErrorMessage="请填写项目名称" /></td></tr>
        <tr><td>代理机构</td><td><asp:DropDownList ID="ddlBidagent" runat="server" AutoPostBack="true" OnSelectedIndexChanged="DdlBidagentSelectedIndexChanged" /> <asp:Button ID="btAddBidAgent" runat="server" Text="维护代理机构" OnClick="BtAddBidAgentClick" CausesValidation="false" /></td></tr>
        <tr><td>联系人</td><td><asp:TextBox ID="tbContacts" runat="server" /> <asp:RegularExpressionValidator ID="RegularExpressionValidator28" runat="server" ControlToValidate="tbContacts" ValidationGroup="main" ValidationExpression="^[\s\S]{0,50}$" Display="Dynamic" ErrorMessage="不超过50字" /></td></tr>
        <tr><td>电话</td><td><asp:TextBox ID="tbBidagenttel" runat="server" /> <asp:RegularExpressionValidator ID="RegularExpressionValidator2" runat="server" ControlToValidate="tbBidagenttel" ValidationGroup="main" ValidationExpression="^[0-9\-+() ]{0,20}$" Display="Dynamic" ErrorMessage="电话格式有误" /></td></tr>
        <tr><td>邮箱</td><td><asp:TextBox ID="tbBidagentemail" runat="server" /> <asp:RegularExpressionValidator ID="RegularExpressionValidator3" runat="server" ControlToValidate="tbBidagentemail" ValidationGroup="main" ValidationExpression="^([\w.\-]+@[\w\-]+(\.[\w\-]+)+)?$" Display="Dynamic" ErrorMessage="邮箱格式有误" /> <asp:RegularExpressionValidator ID="RegularExpressionValidator10" runat="server" ControlToValidate="tbBidagentemail" ValidationGroup="main" ValidationExpression="^[\s\S]{0,100}$" Display="Dynamic" ErrorMessage="不超过100字" /></td></tr>
        <tr><td>公告文号</td><td><asp:TextBox ID="tbBidnoticeid" runat="server" /> <asp:RegularExpressionValidator ID="RegularExpressionValidator27" runat="server" ControlToValidate="tbBidnoticeid" ValidationGroup="main" ValidationExpression="^[\s\S]{0,50}$" Display="Dynamic" ErrorMessage="不超过50字" /></td></tr>
        <tr><td>公告附件</td><td><asp:FileUpload ID="FileUpload1" runat="server" /> <asp:Button ID="btUpload" runat="server" Text="上传" OnClick="BtUploadClick" CausesValidation="false" />
        <asp:Label ID="lbFileNameList" runat="server" Text="附件（勾选保留）：" Visible="false" />
        <asp:CheckBoxList ID="cblFileList" runat="server" RepeatDirection="Horizontal" /></td></tr>
        <tr><td>公告网址</td><td><asp:TextBox ID="tbBidweb" runat="server" Width="300" /></td></tr>
        <tr><td>公告日期</td><td><asp:TextBox ID="tbBiddatestar" runat="server" /> <asp:RegularExpressionValidator ID="RegularExpressionValidator5" runat="server" ControlToValidate="tbBiddatestar" ValidationGroup="main" ValidationExpression="^\d{4}-\d{1,2}-\d{1,2}( [\d:]+)?$" Display="Dynamic" ErrorMessage="日期格式为 2024-01-31" /></td></tr>
        <tr><td>评审日期</td><td><asp:TextBox ID="tbBidopendate" runat="server" /> <asp:RegularExpressionValidator ID="RegularExpressionValidator6" runat="server" ControlToValidate="tbBidopendate" ValidationGroup="main" ValidationExpression="^\d{4}-\d{1,2}-\d{1,2}( [\d:]+)?$" Display="Dynamic" ErrorMessage="日期格式为 2024-01-31" /></td></tr>
        <tr><td>中标单位</td><td><asp:TextBox ID="tbWinbider" runat="server" Width="300" /> <asp:RequiredFieldValidator ID="RequiredFieldValidator3" runat="server" ControlToValidate="tbWinbider" ValidationGroup="main" Display="Dynamic" ErrorMessage="请填写中标单位" /></td></tr>
        <tr><td>中标价（元）</td><td><asp:TextBox ID="tbWinbidprice" runat="server" /> <asp:Label ID="amountBig" runat="server" /> <asp:RegularExpressionValidator ID="RegularExpressionValidator17" runat="server" ControlToValidate="tbWinbidprice" ValidationGroup="main" ValidationExpression="^\d+(\.\d{1,2})?$" Display="Dynamic" ErrorMessage="请填写数字" /> <asp:RequiredFieldValidator ID="RequiredFieldValidator4" runat="server" ControlToValidate="tbWinbidprice" ValidationGroup="main" Display="Dynamic" ErrorMessage="请填写中标价" /></td></tr>
        <tr><td>中标通知书</td><td><asp:FileUpload ID="FileUpload2" runat="server" /> <asp:Button ID="btUpload2" runat="server" Text="上传" OnClick="BtUpload2Click" CausesValidation="false" />
            <asp:Label ID="lbFileNameList2" runat="server" Text="附件（勾选保留）：" Visible="false" /><asp:CheckBoxList ID="cblWinFilelist" runat="server" RepeatDirection="Horizontal" /></td></tr>
        <tr><td></td><td><asp:Button ID="btAddNotice" runat="server" Text="保存并下一步" OnClick="BtAddNoticeClick" ValidationGroup="main" /></td></tr>
    </table>
</div>
</form>
</body>
</html>
