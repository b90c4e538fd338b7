<%@ Page Language="C#" AutoEventWireup="true" CodeBehind="SemesterPlanV.aspx.cs" Inherits="Web.sy.show.SemesterPlanV" %>
<!DOCTYPE html>
<html>
<head runat="server"><meta charset="utf-8" /><title>计划/总结</title></head>
<body>
<form id="fom" runat="server">
<asp:Label ID="lbid" runat="server" Visible="false" /><asp:Label ID="lbCategories" runat="server" Visible="false" />
<h4><asp:Label ID="lbBiaoti" runat="server" /></h4>
<div><asp:Label ID="lbInfo" runat="server" /></div>
<div id="viewneirong" runat="server"></div>
<div id="divCheck" runat="server" visible="false">
    <asp:RadioButtonList ID="rblCheck" runat="server" RepeatDirection="Horizontal" RepeatLayout="Flow">
        <asp:ListItem Value="通过" Selected="True">通过</asp:ListItem>
        <asp:ListItem Value="退回修改">退回修改</asp:ListItem>
    </asp:RadioButtonList>
    审核意见 <asp:TextBox ID="tbChecknote" runat="server" MaxLength="200" />
    <asp:Button ID="btCheck" runat="server" Text="审核" OnClick="BtCheckClick" />
</div>
<asp:Button ID="btDel" runat="server" Text="删除" Visible="false" OnClick="BtDelClick" OnClientClick="return confirm('确定删除？');" />
</form>
</body>
</html>
