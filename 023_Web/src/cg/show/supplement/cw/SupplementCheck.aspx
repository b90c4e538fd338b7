<%@ Page Language="C#" AutoEventWireup="true" CodeBehind="SupplementCheck.aspx.cs" Inherits="Web.cg.show.supplement.cw.SupplementCheck" %>
<!DOCTYPE html>
<html>
<head id="Head1" runat="server"><meta charset="utf-8" /><title></title><link rel="stylesheet" href="/css/site.css" /></head>
<body>
<form id="fom" runat="server">
    <div id="zong" runat="server"></div>
    <asp:LinkButton ID="linklist" runat="server" Text="linklist" />
    <asp:DropDownList ID="ddlDepartment" runat="server" />
    <asp:RadioButtonList ID="rblState" runat="server" />
    <asp:GridView ID="GridView1" runat="server" OnSelectedIndexChanging="GridView1SelectedIndexChanging" OnRowDeleting="GridView1RowDeleting" OnRowCreated="GridView1RowCreated" />
</form>
</body>
</html>
