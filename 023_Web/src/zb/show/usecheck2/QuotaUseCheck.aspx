<%@ Page Language="C#" AutoEventWireup="true" CodeBehind="QuotaUseCheck.aspx.cs" Inherits="Web.zb.show.usecheck2.QuotaUseCheck" %>
<!DOCTYPE html>
<html>
<head id="Head1" runat="server"><meta charset="utf-8" /><title></title><link rel="stylesheet" href="/css/site.css" /></head>
<body>
<form id="fom" runat="server">
    <asp:DropDownList ID="DdlYears" runat="server" />
    <div id="DivAgency" runat="server"></div>
    <div id="divSearch" runat="server"></div>
    <asp:TextBox ID="tbSearch" runat="server" />
    <asp:Button ID="btSearch" runat="server" Text="btSearch" OnClick="BtSearchClick" />
    <asp:DropDownList ID="DdlAgency" runat="server" OnSelectedIndexChanged="DdlAgencySelectedIndexChanged" AutoPostBack="true" />
    <asp:TextBox ID="date1" runat="server" />
    <asp:TextBox ID="date2" runat="server" />
    <asp:DropDownList ID="DdlChecker" runat="server" />
    <asp:TextBox ID="TbMoney" runat="server" />
    <asp:DropDownList ID="DdlOrder" runat="server" />
    <asp:Button ID="btQuery2" runat="server" Text="btQuery2" />
    <asp:RequiredFieldValidator ID="RequiredFieldValidator1" runat="server" ControlToValidate="DdlOrder" Display="Dynamic" ErrorMessage="*" />
    <asp:RequiredFieldValidator ID="RequiredFieldValidator2" runat="server" ControlToValidate="DdlOrder" Display="Dynamic" ErrorMessage="*" />
    <asp:RegularExpressionValidator ID="RegularExpressionValidator2" runat="server" ControlToValidate="DdlOrder" ValidationExpression=".*" Display="Dynamic" ErrorMessage="*" />
    <asp:RegularExpressionValidator ID="RegularExpressionValidator5" runat="server" ControlToValidate="DdlOrder" ValidationExpression=".*" Display="Dynamic" ErrorMessage="*" />
    <asp:Button ID="BtCheck2" runat="server" Text="BtCheck2" />
    <asp:GridView ID="GridView1" runat="server" OnRowDataBound="GridView1RowDataBound" OnRowCreated="GridView1RowCreated" OnSelectedIndexChanging="GridView1_SelectedIndexChanging" />
    <asp:Button ID="BtCheck" runat="server" Text="BtCheck" OnClick="BtCheck_Click" />
    <asp:Label ID="LbNum" runat="server" />
    <asp:Label ID="LbSum" runat="server" />
    <asp:RadioButtonList ID="RadioButtonList1" runat="server" />
    <asp:LinkButton ID="BtSubmit" runat="server" Text="BtSubmit" OnClick="BtSubmitClick" />
</form>
</body>
</html>
