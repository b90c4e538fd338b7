<%@ Page Language="C#" AutoEventWireup="true" CodeBehind="BidEdit1.aspx.cs" Inherits="Web.cg.show.bid.BidEdit1" %>
<!DOCTYPE html>
<html>
<head id="Head1" runat="server"><meta charset="utf-8" /><title>采购方案</title><link rel="stylesheet" href="/css/site.css" /></head>
<body>
<form id="fom" runat="server">
<div id="zong" runat="server">
    <div><asp:LinkButton ID="linklist" runat="server" Text="返回列表" OnClick="LinkListAddClick" CausesValidation="false" /></div>
    <h3>竞争性采购方案</h3>
    <table>
        <tr><td>编号</td><td><asp:Label ID="lbBidid" runat="server" />　部门：<asp:Label ID="lbDepartment" runat="server" /></td></tr>
        <tr><td>项目名称</td><td><asp:TextBox ID="tbTitle" runat="server" Width="300" />
            <asp:RequiredFieldValidator ID="RequiredFieldValidator9" runat="server" ControlToValidate="tbTitle" ValidationGroup="bid" Display="Dynamic" ErrorMessage="请填写项目名称" />
            <asp:RegularExpressionValidator ID="RegularExpressionValidator8" runat="server" ControlToValidate="tbTitle" ValidationGroup="bid" ValidationExpression="^[\s\S]{1,100}$" Display="Dynamic" ErrorMessage="不超过100字" /></td></tr>
        <tr><td>代理机构</td><td><asp:DropDownList ID="ddlBidagent" runat="server" AutoPostBack="true" OnSelectedIndexChanged="DdlBidagentSelectedIndexChanged" />
            <asp:Button ID="btAddBidAgent" runat="server" Text="维护代理机构" OnClick="BtAddBidAgentClick" CausesValidation="false" /></td></tr>
        <tr><td>联系人</td><td><asp:TextBox ID="tbContacts" runat="server" />
            <asp:RegularExpressionValidator ID="RegularExpressionValidator28" runat="server" ControlToValidate="tbContacts" ValidationGroup="bid" ValidationExpression="^[\s\S]{0,50}$" Display="Dynamic" ErrorMessage="不超过50字" /></td></tr>
        <tr><td>电话</td><td><asp:TextBox ID="tbBidagenttel" runat="server" />
            <asp:RegularExpressionValidator ID="RegularExpressionValidator2" runat="server" ControlToValidate="tbBidagenttel" ValidationGroup="bid" ValidationExpression="^[0-9\-+() ]{5,20}$" Display="Dynamic" ErrorMessage="电话格式有误" /></td></tr>
        <tr><td>邮箱</td><td><asp:TextBox ID="tbBidagentemail" runat="server" />
            <asp:RegularExpressionValidator ID="RegularExpressionValidator3" runat="server" ControlToValidate="tbBidagentemail" ValidationGroup="bid" ValidationExpression="^[\w.\-]+@[\w\-]+(\.[\w\-]+)+$" Display="Dynamic" ErrorMessage="邮箱格式有误" />
            <asp:RegularExpressionValidator ID="RegularExpressionValidator10" runat="server" ControlToValidate="tbBidagentemail" ValidationGroup="bid" ValidationExpression="^[\s\S]{0,100}$" Display="Dynamic" ErrorMessage="不超过100字" /></td></tr>
        <tr><td>采购方案</td><td><asp:FileUpload ID="FileUpload1" runat="server" /> <asp:Button ID="btUpload" runat="server" Text="上传" OnClick="BtUploadClick" CausesValidation="false" />
        <asp:Label ID="lbFileNameList" runat="server" Text="附件（勾选保留）：" Visible="false" />
        <asp:CheckBoxList ID="cblFileList" runat="server" RepeatDirection="Horizontal" /></td></tr>
        <tr><td>操作</td><td><asp:DropDownList ID="ddlState" runat="server"><asp:ListItem Value="编辑" Text="保存" /><asp:ListItem Value="待审核" Text="提交审核" /></asp:DropDownList>
            <asp:Button ID="btAddNotice" runat="server" Text="确定" OnClick="BtAddNoticeClick" ValidationGroup="bid" /></td></tr>
    </table>
</div>
</form>
</body>
</html>
