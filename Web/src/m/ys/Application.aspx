<%@ Page Language="C#" AutoEventWireup="true" CodeBehind="Application.aspx.cs" Inherits="Web.m.ys.Application" %>
<!DOCTYPE html>
<html>
<head id="Head1" runat="server"><meta charset="utf-8" /><meta name="viewport" content="width=device-width, initial-scale=1" /><title>文印申请</title><link rel="stylesheet" href="/css/site.css" />
<style>.item { border-bottom: 1px solid #ccc; padding: 4px 0; }</style>
</head>
<body>
<form id="fom" runat="server">
<div>
    <asp:ImageButton ID="imgBHome" runat="server" ImageUrl="/images/blank.gif" AlternateText="主页" OnClick="ImgBHomeClick" CausesValidation="false" />
    <asp:Label ID="lbbiaoti" runat="server" />
    <asp:ImageButton ID="imgBExit" runat="server" ImageUrl="/images/blank.gif" AlternateText="退出" OnClick="ImgBExitClick" CausesValidation="false" />
</div>
<div><asp:HyperLink ID="HyperLink1" runat="server" NavigateUrl="~/m/ys/Application.aspx" Text="提交申请" /> | <asp:HyperLink ID="HyperLink2" runat="server" NavigateUrl="~/m/ys/ApplicationSearch.aspx" Text="我的申请" /> | <asp:HyperLink ID="HyperLink3" runat="server" NavigateUrl="~/m/ys/ApplicationFinished.aspx" Text="已完成" /></div>
<p>文件 <asp:FileUpload ID="FileUpload1" runat="server" /> <asp:Button ID="btUpload" runat="server" Text="上传" OnClick="BtUploadClick" CausesValidation="false" />
    <asp:Label ID="lbFileNameList" runat="server" Text="已上传：" Visible="false" /><asp:Label ID="lbfilename" runat="server" /> <asp:Label ID="lbfolder" runat="server" Visible="false" /></p>
<p>标题 <asp:TextBox ID="tbName" runat="server" MaxLength="100" />
    <asp:RequiredFieldValidator ID="RequiredFieldValidator9" runat="server" ControlToValidate="tbName" Display="Dynamic" ErrorMessage="请填写标题" /></p>
<p>类别 <asp:DropDownList ID="ddlCategories" runat="server" /> 审核机构 <asp:DropDownList ID="ddlDepartment" runat="server" /></p>
<p><asp:RadioButtonList ID="rblPagetype" runat="server" RepeatDirection="Horizontal" RepeatLayout="Flow">
    <asp:ListItem Selected="True">A4</asp:ListItem>
    <asp:ListItem>A3</asp:ListItem>
    <asp:ListItem>B5</asp:ListItem>
    <asp:ListItem>B4</asp:ListItem>
</asp:RadioButtonList>
<asp:RadioButtonList ID="rblPagedouble" runat="server" RepeatDirection="Horizontal" RepeatLayout="Flow">
    <asp:ListItem Selected="True">单面</asp:ListItem>
    <asp:ListItem>双面</asp:ListItem>
</asp:RadioButtonList></p>
<p>每份页数 <asp:TextBox ID="tbEachnumber" runat="server" Width="60" />
    <asp:RequiredFieldValidator ID="RequiredFieldValidator11" runat="server" ControlToValidate="tbEachnumber" Display="Dynamic" ErrorMessage="*" />
    <asp:RegularExpressionValidator ID="RegularExpressionValidator2" runat="server" ControlToValidate="tbEachnumber" ValidationExpression="^[1-9]\d{0,4}$" Display="Dynamic" ErrorMessage="正整数" />
   份数 <asp:TextBox ID="tbCopyiesnumber" runat="server" Width="60" />
    <asp:RequiredFieldValidator ID="RequiredFieldValidator10" runat="server" ControlToValidate="tbCopyiesnumber" Display="Dynamic" ErrorMessage="*" />
    <asp:RegularExpressionValidator ID="RegularExpressionValidator1" runat="server" ControlToValidate="tbCopyiesnumber" ValidationExpression="^[1-9]\d{0,4}$" Display="Dynamic" ErrorMessage="正整数" /></p>
<p>备注 <asp:TextBox ID="tbRemarks" runat="server" TextMode="MultiLine" Rows="2" Width="95%" /></p>
<asp:Button ID="btApp" runat="server" Text="提交申请" OnClick="BtAppClick" />
</form>
</body>
</html>
