<%@ Page Language="C#" AutoEventWireup="true" CodeBehind="BidEdit2.aspx.cs" Inherits="Web.cg.show.bid.BidEdit2" %>
<!DOCTYPE html>
<html>
<head id="Head1" runat="server"><meta charset="utf-8" /><title>采购结果</title><link rel="stylesheet" href="/css/site.css" /></head>
<body>
<form id="fom" runat="server">
<div id="zong" runat="server">
    <div><asp:LinkButton ID="linklist" runat="server" Text="返回列表" OnClick="LinkListAddClick" CausesValidation="false" /></div>
    <h3>竞争性采购公告与结果</h3>
    <table>
        <tr><td>编号</td><td><asp:Label ID="lbBidid" runat="server" />　部门：<asp:Label ID="lbDepartment" runat="server" /></td></tr>
        <tr><td>项目名称</td><td><asp:Label ID="lbTitle" runat="server" /></td></tr>
        <tr><td>采购方案</td><td><asp:BulletedList ID="blFangan" runat="server" DisplayMode="LinkButton" OnClick="BlFanganClick" /></td></tr>
        <tr><td>代理机构</td><td><asp:Label ID="lbBidagent" runat="server" />　联系人：<asp:Label ID="lbContacts" runat="server" />　电话：<asp:Label ID="lbBidagenttel" runat="server" />　邮箱：<asp:Label ID="lbBidagentemail" runat="server" /></td></tr>
        <tr><td>公告文号</td><td><asp:TextBox ID="tbBidnoticeid" runat="server" /><asp:RegularExpressionValidator ID="RegularExpressionValidator27" runat="server" ControlToValidate="tbBidnoticeid" ValidationGroup="bid" ValidationExpression="^[\s\S]{0,50}$" Display="Dynamic" ErrorMessage="不超过50字" /></td></tr>
        <tr><td>公告附件</td><td><asp:FileUpload ID="FileUpload1" runat="server" /> <asp:Button ID="btUpload" runat="server" Text="上传" OnClick="BtUploadClick" CausesValidation="false" />
        <asp:Label ID="lbFileNameList" runat="server" Text="附件（勾选保留）：" Visible="false" />
        <asp:CheckBoxList ID="cblFileList" runat="server" RepeatDirection="Horizontal" /></td></tr>
        <tr><td>公告网址</td><td><asp:TextBox ID="tbBidweb" runat="server" Width="300" /></td></tr>
        <tr><td>公告日期</td><td><asp:TextBox ID="tbBiddatestar" runat="server" />
            <asp:RegularExpressionValidator ID="RegularExpressionValidator5" runat="server" ControlToValidate="tbBiddatestar" ValidationGroup="bid" ValidationExpression="^\d{4}-\d{1,2}-\d{1,2}$" Display="Dynamic" ErrorMessage="日期格式为 2024-01-31" />
            <asp:RequiredFieldValidator ID="RequiredFieldValidator1" runat="server" ControlToValidate="tbBiddatestar" ValidationGroup="bid" Display="Dynamic" ErrorMessage="请填写公告日期" /></td></tr>
        <tr><td>评审日期</td><td><asp:TextBox ID="tbBidopendate" runat="server" />
            <asp:RegularExpressionValidator ID="RegularExpressionValidator6" runat="server" ControlToValidate="tbBidopendate" ValidationGroup="bid" ValidationExpression="^\d{4}-\d{1,2}-\d{1,2}$" Display="Dynamic" ErrorMessage="日期格式为 2024-01-31" />
            <asp:RequiredFieldValidator ID="RequiredFieldValidator2" runat="server" ControlToValidate="tbBidopendate" ValidationGroup="bid" Display="Dynamic" ErrorMessage="请填写评审日期" /></td></tr>
        <tr><td>中标单位</td><td><asp:TextBox ID="tbWinbider" runat="server" Width="300" /></td></tr>
        <tr><td>中标价（元）</td><td><asp:TextBox ID="tbWinbidprice" runat="server" /><asp:RegularExpressionValidator ID="RegularExpressionValidator17" runat="server" ControlToValidate="tbWinbidprice" ValidationGroup="bid" ValidationExpression="^\d+(\.\d{1,2})?$" Display="Dynamic" ErrorMessage="请填写数字" /></td></tr>
        <tr><td>中标通知书</td><td><asp:FileUpload ID="FileUpload2" runat="server" /> <asp:Button ID="BtUpload2" runat="server" Text="上传" OnClick="BtUpload2Click" CausesValidation="false" />
            <asp:Label ID="Label2" runat="server" Text="已上传：" Visible="false" /><asp:LinkButton ID="LinkButton2" runat="server" OnClick="LinkButton2Click" CausesValidation="false" />
            <asp:Button ID="BtDel2" runat="server" Text="删除" OnClick="BtDel2Click" Visible="false" CausesValidation="false" /></td></tr>
        <tr><td>操作</td><td><asp:DropDownList ID="ddlState" runat="server"><asp:ListItem Value="审批通过" Text="保存" /><asp:ListItem Value="完成" Text="采购完成" /></asp:DropDownList>
            <asp:Button ID="btAddNotice" runat="server" Text="确定" OnClick="BtAddNoticeClick" ValidationGroup="bid" /></td></tr>
    </table>
</div>
</form>
</body>
</html>
