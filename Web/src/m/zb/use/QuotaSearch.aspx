<%@ Page Language="C#" AutoEventWireup="true" CodeBehind="QuotaSearch.aspx.cs" Inherits="Web.m.zb.use.QuotaSearch" %>
<!DOCTYPE html>
<html>
<head id="Head1" runat="server"><meta charset="utf-8" /><meta name="viewport" content="width=device-width, initial-scale=1" /><title>指标使用</title><link rel="stylesheet" href="/css/site.css" />
<style>.item { border-bottom: 1px solid #ccc; padding: 4px 0; }</style>
</head>
<body>
<form id="fom" runat="server">
<div>
    <asp:ImageButton ID="imgBHome" runat="server" ImageUrl="/images/blank.gif" AlternateText="主页" OnClick="ImgBHomeClick" CausesValidation="false" />
    指标使用
    <asp:ImageButton ID="imgBExit" runat="server" ImageUrl="/images/blank.gif" AlternateText="退出" OnClick="ImgBExitClick" CausesValidation="false" />
</div>
<div><asp:HyperLink ID="HyperLink3" runat="server" NavigateUrl="~/m/zb/use/QuotaUse.aspx" Text="录入支付" /></div>
<p>年度 <asp:DropDownList ID="DdlYears" runat="server" /> <asp:Button ID="Button1" runat="server" Text="查询" OnClick="Button1_Click" CausesValidation="false" /></p>
<p>单位 <asp:DropDownList ID="DdlAgency" runat="server" AutoPostBack="true" OnSelectedIndexChanged="DdlAgencySelectedIndexChanged" /></p>
<p>指标 <asp:DropDownList ID="DdlQuotaProjectA" runat="server" AutoPostBack="true" OnSelectedIndexChanged="DdlQuotaProjectASelectedIndexChanged" /></p>
<asp:DataList ID="dlShow" runat="server" Width="100%">
    <ItemTemplate><div class="item">
        <%# Eval("iouid") %> <%# HttpUtility.HtmlEncode(Convert.ToString(Eval("title"))) %><br />
        <%# HttpUtility.HtmlEncode(Convert.ToString(Eval("agency"))) %> 分配 <%# Eval("money") %> 元，余额 <%# Eval("remain") %> 元<br />
        <%# Eval("支付方式") %> <%# Eval("经济分类") %> <%# Eval("功能分类") %> <%# Eval("资金性质") %> <%# HttpUtility.HtmlEncode(Convert.ToString(Eval("note"))) %>
    </div></ItemTemplate>
</asp:DataList>
</form>
</body>
</html>
