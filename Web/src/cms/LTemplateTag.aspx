<%@ Page Language="C#" AutoEventWireup="true" CodeBehind="LTemplateTag.aspx.cs" Inherits="Web.cms.LTemplateTag" %>
<!DOCTYPE html>
<html>
<head id="Head1" runat="server"><meta charset="utf-8" /><title>模板标签</title><link rel="stylesheet" href="/css/site.css" /></head>
<body>
<form id="form1" runat="server">
<h4>模板标签</h4>
<asp:GridView ID="GridView1" runat="server" AutoGenerateColumns="false">
    <Columns>
        <asp:BoundField DataField="tag" HeaderText="标签" />
        <asp:BoundField DataField="note" HeaderText="说明" />
    </Columns>
</asp:GridView>
</form>
</body>
</html>
