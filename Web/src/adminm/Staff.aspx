<%@ Page Language="C#" AutoEventWireup="true" CodeBehind="Staff.aspx.cs" Inherits="Web.adminm.Staff" %>
<!DOCTYPE html>
<html>
<head id="Head1" runat="server"><meta charset="utf-8" /><meta name="viewport" content="width=device-width, initial-scale=1" /><title>人员管理</title>
<link rel="stylesheet" href="/css/site.css" /></head>
<body>
<form id="fom" runat="server">
<h3><asp:Label ID="lbbiaoti" runat="server" Text="人员管理" /></h3>
<asp:ImageButton ID="imgBHome" runat="server" ImageUrl="/images/blank.gif" AlternateText="首页" OnClick="ImgBHomeClick" CausesValidation="false" />
<asp:ImageButton ID="imgBExit" runat="server" ImageUrl="/images/blank.gif" AlternateText="退出" OnClick="ImgBExitClick" CausesValidation="false" />
<p>编号/姓名/登录名 <asp:TextBox ID="tbStaff" runat="server" /> <asp:Button ID="tijiao" runat="server" Text="查找" OnClick="TijiaoClick" /></p>
<asp:DataList ID="DataList1" runat="server" OnItemDataBound="DataList1ItemDataBound" OnItemCommand="DataList1ItemCommand">
    <ItemTemplate>
        <div><asp:Label ID="lbid" runat="server" Text='<%# Eval("id") %>' style="display:none" />
        <asp:Label ID="Labela1" runat="server" Text='<%# Eval("人员编号") %>' />
        <%# Eval("姓名") %> <%# Eval("所属机构") %> <%# Eval("帐号状态") %>
        密码重置为 <asp:Label ID="lbPsd" runat="server" />
        <asp:Button ID="btReset" runat="server" CommandName="Reset" Text="重置密码" OnClientClick="return confirm('重置该人员的密码？');" /></div>
    </ItemTemplate>
</asp:DataList>
</form>
</body>
</html>
