<%@ Page Language="C#" AutoEventWireup="true" CodeBehind="LProjectView.aspx.cs" Inherits="Web.dc.admin.LProjectView" %>
<!DOCTYPE html>
<html>
<head id="Head1" runat="server"><meta charset="utf-8" /><title>调查问卷</title><link rel="stylesheet" href="/css/site.css" /></head>
<body>
<form id="form1" runat="server">
<h4>问卷预览：<asp:Label ID="lbTitle" runat="server" /> <asp:Label ID="lbTitleid" runat="server" Visible="false" /></h4>
<asp:GridView ID="GridView1" runat="server" AutoGenerateColumns="false" OnRowDataBound="GridView1RowDataBound" OnRowCreated="GridView1RowCreated">
    <Columns>
        <asp:BoundField DataField="columnorder" HeaderText="序号" />
        <asp:BoundField DataField="projectname" HeaderText="问题" HtmlEncode="false" />
        <asp:BoundField DataField="columntype" HeaderText="类型" />
        <asp:BoundField DataField="necessary" HeaderText="必答" />
        <asp:BoundField DataField="repeat" HeaderText="可重复" />
        <asp:BoundField DataField="remarks" HeaderText="说明" />
    </Columns>
</asp:GridView>
<p><asp:Image ID="Image1" runat="server" ImageUrl="/images/blank.gif" AlternateText="" /> <asp:Label ID="lbUrl" runat="server" /></p>
<p><asp:Button ID="Button1" runat="server" Text="打开公开答卷页" OnClick="Button1Click" CausesValidation="false" /> <a href="LTitle.aspx">返回问卷管理</a></p>
</form>
</body>
</html>
