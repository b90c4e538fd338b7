<%@ Page Language="C#" AutoEventWireup="true" CodeBehind="Application.aspx.cs" Inherits="Web.m.cg.application.Application" %>
<!DOCTYPE html>
<html>
<head id="Head1" runat="server"><meta charset="utf-8" /><title>采购申请</title><link rel="stylesheet" href="/css/site.css" /><meta name="viewport" content="width=device-width, initial-scale=1" /></head>
<body>
<form id="fom" runat="server">
    <div><asp:HyperLink ID="HyperLink3" runat="server" NavigateUrl="ApplicationSearch.aspx" Text="我的申请" /> <b>采购申请</b>
        <asp:ImageButton ID="imgBHome" runat="server" ImageUrl="~/images/blank.gif" AlternateText="首页" OnClick="ImgBHomeClick" CausesValidation="false" />
        <asp:ImageButton ID="imgBExit" runat="server" ImageUrl="~/images/blank.gif" AlternateText="退出" OnClick="ImgBExitClick" CausesValidation="false" /></div>
    <asp:Panel ID="plAdd" runat="server">
        项目名称 <asp:TextBox ID="tbTitle" runat="server" MaxLength="100" />
        <asp:Button ID="btAddTitle" runat="server" Text="下一步" OnClick="BtAddTitleClick" ValidationGroup="title" />
        <asp:RequiredFieldValidator ID="RequiredFieldValidator7" runat="server" ControlToValidate="tbTitle" ValidationGroup="title" Display="Dynamic" ErrorMessage="请填写项目名称" />
        <asp:RegularExpressionValidator ID="RegularExpressionValidator5" runat="server" ControlToValidate="tbTitle" ValidationGroup="title" ValidationExpression="^[\s\S]{1,100}$" Display="Dynamic" ErrorMessage="不超过100字" />
    </asp:Panel>
    <asp:Panel ID="pnList" runat="server" Visible="false">
        <div>申请编号：<asp:Label ID="lbIouid" runat="server" /></div>
        <div>项目名称：<asp:Label ID="lbTitle" runat="server" /></div>
        <div>预估金额：<asp:Label ID="lbCount" runat="server" Text="0" /> 元 <asp:Button ID="btCheck" runat="server" Text="提交申请" OnClick="BtCheckClick" CausesValidation="false" /></div>
        <div>附件：<asp:FileUpload ID="FileUpload1" runat="server" /> <asp:Button ID="btUpload" runat="server" Text="上传" OnClick="BtUploadClick" CausesValidation="false" />
        <asp:Label ID="lbFileNameList" runat="server" Text="附件（勾选保留）：" Visible="false" />
        <asp:CheckBoxList ID="cblFileList" runat="server" RepeatDirection="Horizontal" /></div>
        <asp:DataList ID="DataList1" runat="server" OnItemCommand="DataList1ItemCommand">
            <ItemTemplate><div><asp:Label ID="lbId" runat="server" Text='<%# Eval("id") %>' Visible="false" /><%# Eval("project") %> × <%# Eval("number") %> <%# Eval("unit") %>，单价 <%# Eval("price") %>，合计 <%# Eval("total") %>
                <asp:LinkButton ID="lbtDel" runat="server" CommandName="delete" Text="删除" CausesValidation="false" /></div></ItemTemplate>
        </asp:DataList>
        <h4>添加清单</h4>
        <div>名称及规格 <asp:TextBox ID="tbProject" runat="server" /><asp:RequiredFieldValidator ID="RequiredFieldValidator8" runat="server" ControlToValidate="tbProject" ValidationGroup="item" Display="Dynamic" ErrorMessage="请填写名称" /></div>
        <div>数量 <asp:TextBox ID="tbNumber" runat="server" /> <asp:DropDownList ID="ddlUnit" runat="server" />
            <asp:RequiredFieldValidator ID="RequiredFieldValidator9" runat="server" ControlToValidate="tbNumber" ValidationGroup="item" Display="Dynamic" ErrorMessage="请填写数量" />
            <asp:RegularExpressionValidator ID="RegularExpressionValidator18" runat="server" ControlToValidate="tbNumber" ValidationGroup="item" ValidationExpression="^\d+(\.\d{1,2})?$" Display="Dynamic" ErrorMessage="数量为数字" /></div>
        <div>单价 <asp:TextBox ID="tbPrice" runat="server" />
            <asp:RequiredFieldValidator ID="RequiredFieldValidator4" runat="server" ControlToValidate="tbPrice" ValidationGroup="item" Display="Dynamic" ErrorMessage="请填写单价" />
            <asp:RegularExpressionValidator ID="RegularExpressionValidator1" runat="server" ControlToValidate="tbPrice" ValidationGroup="item" ValidationExpression="^\d+(\.\d{1,2})?$" Display="Dynamic" ErrorMessage="单价为数字" /></div>
        <div>使用人 <asp:TextBox ID="tbUser" runat="server" /></div>
        <div><asp:Button ID="btTijiao" runat="server" Text="添加" OnClick="BtTijiaoClick" ValidationGroup="item" /></div>
    </asp:Panel>
</form>
</body>
</html>
