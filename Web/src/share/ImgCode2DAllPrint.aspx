<%@ Page Language="C#" AutoEventWireup="true" CodeBehind="ImgCode2D.aspx.cs" Inherits="Web.share.ImgCode2DAllPrint" %>
<!DOCTYPE html>
<html>
<head runat="server"><meta charset="utf-8" /><title>标签打印</title>
<style>@media print{.noprint{display:none}}</style></head>
<body>
<form id="form1" runat="server">
<p class="noprint"><input type="button" id="Button1" runat="server" value="打印" onclick="window.print()" /></p>
<asp:DataList ID="DataList1" runat="server" RepeatDirection="Horizontal" RepeatColumns="4" OnItemDataBound="DataList1ItemDataBound">
    <ItemTemplate>
        <asp:Panel ID="Panel1" runat="server">
            <asp:Image ID="Image1" runat="server" AlternateText="" /><br />
            <asp:Label ID="Label2" runat="server" Text='<%# Eval("code") %>' />
        </asp:Panel>
    </ItemTemplate>
</asp:DataList>
</form>
</body>
</html>
