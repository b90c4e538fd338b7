<%@ Page Language="C#" AutoEventWireup="true" CodeBehind="QuotaSearch.aspx.cs" Inherits="Web.m.zb.use.QuotaSearch" %>
<!DOCTYPE html>
<html>
<head id="Head1" runat="server"><meta charset="utf-8" /><title></title><link rel="stylesheet" href="/css/site.css" /></head>
<body>
<form id="fom" runat="server">
    <asp:HyperLink ID="HyperLink3" runat="server" />
    <asp:DropDownList ID="DdlYears" runat="server" />
    <asp:Button ID="Button1" runat="server" Text="Button1" OnClick="Button1_Click" />
    <asp:DropDownList ID="DdlAgency" runat="server" OnSelectedIndexChanged="DdlAgencySelectedIndexChanged" AutoPostBack="true" />
    <asp:DropDownList ID="DdlQuotaProjectA" runat="server" OnSelectedIndexChanged="DdlQuotaProjectASelectedIndexChanged" AutoPostBack="true" />
    <asp:DataList ID="dlShow" runat="server"><ItemTemplate><%# Container.DataItem %></ItemTemplate></asp:DataList>
    <asp:ImageButton ID="imgBHome" runat="server" ImageUrl="~/images/blank.gif" AlternateText="imgBHome" OnClick="ImgBHomeClick" />
    <asp:ImageButton ID="imgBExit" runat="server" ImageUrl="~/images/blank.gif" AlternateText="imgBExit" OnClick="ImgBExitClick" />
</form>
</body>
</html>
