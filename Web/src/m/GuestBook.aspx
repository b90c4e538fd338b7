<%@ Page Language="C#" AutoEventWireup="true" CodeBehind="GuestBook.aspx.cs" Inherits="Web.m.GuestBook" %>
<!DOCTYPE html>
<html>
<head id="Head1" runat="server"><meta charset="utf-8" /><meta name="viewport" content="width=device-width, initial-scale=1" /><title>留言</title>
<link rel="stylesheet" href="/css/site.css" /></head>
<body>
<form id="fom" runat="server">
<h3><asp:Label ID="lbbiaoti" runat="server" Text="留言管理" /></h3>
<asp:ImageButton ID="imgBHome" runat="server" ImageUrl="/images/blank.gif" AlternateText="首页" OnClick="ImgBHomeClick" CausesValidation="false" />
<asp:ImageButton ID="imgBExit" runat="server" ImageUrl="/images/blank.gif" AlternateText="退出" OnClick="ImgBExitClick" CausesValidation="false" />
<p><asp:TextBox ID="TextBox1" runat="server" TextMode="MultiLine" Rows="4" Width="95%" />
    <asp:RequiredFieldValidator ID="RequiredFieldValidator7" runat="server" ControlToValidate="TextBox1" Display="Dynamic" ErrorMessage="请填写留言内容" />
    <asp:RegularExpressionValidator ID="RegularExpressionValidator5" runat="server" ControlToValidate="TextBox1" ValidationExpression="^[\s\S]{1,500}$" Display="Dynamic" ErrorMessage="500字以内" /></p>
<p><asp:Button ID="btAddGuestbook" runat="server" Text="留言" OnClick="BtAddGuestbookClick" /></p>
<asp:DataList ID="DataList1" runat="server" Width="100%">
    <ItemTemplate>
        <div><b><%# Eval("留言时间") %></b> <%# Eval("留言内容") %></div>
        <div>回复：<%# Eval("回复内容") %> <%# Eval("回复人") %></div>
        <hr />
    </ItemTemplate>
</asp:DataList>
</form>
</body>
</html>
