<%@ Page Language="C#" AutoEventWireup="true" CodeBehind="Application.aspx.cs" Inherits="Web.ys.show.Application" %>
<!DOCTYPE html>
<html>
<head id="Head1" runat="server"><meta charset="utf-8" /><title>提交文印申请</title><link rel="stylesheet" href="/css/site.css" /></head>
<body>
<form id="fom" runat="server">
<h4>提交文印申请</h4>
<table class="form">
    <tr><td>文件</td><td><asp:FileUpload ID="FileUpload1" runat="server" /> <asp:Button ID="btUpload" runat="server" Text="上传" OnClick="BtUploadClick" CausesValidation="false" />
        <asp:Label ID="lbFileNameList" runat="server" Text="已上传：" Visible="false" /><asp:Label ID="lbfilename" runat="server" /> <asp:Label ID="lbfolder" runat="server" Visible="false" /></td></tr>
    <tr><td>标题</td><td><asp:TextBox ID="tbName" runat="server" MaxLength="100" Width="300" />
        <asp:RequiredFieldValidator ID="RequiredFieldValidator9" runat="server" ControlToValidate="tbName" Display="Dynamic" ErrorMessage="请填写标题" /></td></tr>
    <tr><td>类别</td><td><asp:DropDownList ID="ddlCategories" runat="server" /></td></tr>
    <tr><td>审核机构</td><td><asp:DropDownList ID="ddlDepartment" runat="server" /></td></tr>
    <tr><td>纸张规格</td><td><asp:RadioButtonList ID="rblPagetype" runat="server" RepeatDirection="Horizontal" RepeatLayout="Flow">
        <asp:ListItem Selected="True">A4</asp:ListItem>
        <asp:ListItem>A3</asp:ListItem>
        <asp:ListItem>B5</asp:ListItem>
        <asp:ListItem>B4</asp:ListItem>
    </asp:RadioButtonList></td></tr>
    <tr><td>单双面</td><td><asp:RadioButtonList ID="rblPagedouble" runat="server" RepeatDirection="Horizontal" RepeatLayout="Flow">
        <asp:ListItem Selected="True">单面</asp:ListItem>
        <asp:ListItem>双面</asp:ListItem>
    </asp:RadioButtonList></td></tr>
    <tr><td>每份页数</td><td><asp:TextBox ID="tbEachnumber" runat="server" Width="60" />
        <asp:RequiredFieldValidator ID="RequiredFieldValidator11" runat="server" ControlToValidate="tbEachnumber" Display="Dynamic" ErrorMessage="请填写页数" />
        <asp:RegularExpressionValidator ID="RegularExpressionValidator2" runat="server" ControlToValidate="tbEachnumber" ValidationExpression="^[1-9]\d{0,4}$" Display="Dynamic" ErrorMessage="请填写正整数" /></td></tr>
    <tr><td>份数</td><td><asp:TextBox ID="tbCopyiesnumber" runat="server" Width="60" />
        <asp:RequiredFieldValidator ID="RequiredFieldValidator10" runat="server" ControlToValidate="tbCopyiesnumber" Display="Dynamic" ErrorMessage="请填写份数" />
        <asp:RegularExpressionValidator ID="RegularExpressionValidator1" runat="server" ControlToValidate="tbCopyiesnumber" ValidationExpression="^[1-9]\d{0,4}$" Display="Dynamic" ErrorMessage="请填写正整数" /></td></tr>
    <tr><td>备注</td><td><asp:TextBox ID="tbRemarks" runat="server" TextMode="MultiLine" Rows="3" Columns="50" /></td></tr>
    <tr><td></td><td><asp:Button ID="btApp" runat="server" Text="提交申请" OnClick="BtAppClick" /></td></tr>
</table>
</form>
</body>
</html>
