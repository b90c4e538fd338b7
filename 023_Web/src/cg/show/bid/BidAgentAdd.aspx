<%@ Page Language="C#" AutoEventWireup="true" CodeBehind="BidAgentAdd.aspx.cs" Inherits="Web.cg.show.bid.BidAgentAdd" %>
<!DOCTYPE html>
<html>
<head id="Head1" runat="server"><meta charset="utf-8" /><title></title><link rel="stylesheet" href="/css/site.css" /></head>
<body>
<form id="fom" runat="server">
    <div id="zong" runat="server"></div>
    <asp:LinkButton ID="linklist" runat="server" Text="linklist" />
    <asp:DataList ID="DataList1" runat="server" OnItemCommand="DataList1ItemCommand"><ItemTemplate><%# Container.DataItem %></ItemTemplate></asp:DataList>
    <asp:DropDownList ID="ddlPub" runat="server" OnSelectedIndexChanged="DdlPubSelectedIndexChanged" AutoPostBack="true" />
    <asp:TextBox ID="tbCompany" runat="server" />
    <asp:RequiredFieldValidator ID="RequiredFieldValidator1" runat="server" ControlToValidate="tbCompany" Display="Dynamic" ErrorMessage="*" />
    <asp:TextBox ID="tbCompanyid" runat="server" />
    <asp:RequiredFieldValidator ID="RequiredFieldValidator3" runat="server" ControlToValidate="tbCompanyid" Display="Dynamic" ErrorMessage="*" />
    <asp:TextBox ID="tbLegalrepresentative" runat="server" />
    <asp:TextBox ID="tbContacts" runat="server" />
    <asp:TextBox ID="tbAddress" runat="server" />
    <asp:TextBox ID="tbTel" runat="server" />
    <asp:RegularExpressionValidator ID="RegularExpressionValidator2" runat="server" ControlToValidate="tbTel" ValidationExpression=".*" Display="Dynamic" ErrorMessage="*" />
    <asp:TextBox ID="tbEmail" runat="server" />
    <asp:RegularExpressionValidator ID="RegularExpressionValidator3" runat="server" ControlToValidate="tbEmail" ValidationExpression=".*" Display="Dynamic" ErrorMessage="*" />
    <asp:TextBox ID="tbBank" runat="server" />
    <asp:TextBox ID="tbBankid" runat="server" />
    <asp:CheckBox ID="cbShare" runat="server" />
    <asp:Button ID="btAddBidagent" runat="server" Text="btAddBidagent" OnClick="BtAddBidagentClick" />
    <div id="thisBG" runat="server"></div>
    <div id="showMask" runat="server"></div>
    <asp:TextBox ID="tbCompanyEdit" runat="server" />
    <asp:RequiredFieldValidator ID="RequiredFieldValidator2" runat="server" ControlToValidate="tbCompanyEdit" Display="Dynamic" ErrorMessage="*" />
    <asp:TextBox ID="tbCompanyidEdit" runat="server" />
    <asp:TextBox ID="tbLegalrepresentativeEdit" runat="server" />
    <asp:TextBox ID="tbContactsEdit" runat="server" />
    <asp:TextBox ID="tbAddressEdit" runat="server" />
    <asp:TextBox ID="tbTelEdit" runat="server" />
    <asp:RegularExpressionValidator ID="RegularExpressionValidator9" runat="server" ControlToValidate="tbTelEdit" ValidationExpression=".*" Display="Dynamic" ErrorMessage="*" />
    <asp:TextBox ID="tbEmailEdit" runat="server" />
    <asp:RegularExpressionValidator ID="RegularExpressionValidator10" runat="server" ControlToValidate="tbEmailEdit" ValidationExpression=".*" Display="Dynamic" ErrorMessage="*" />
    <asp:TextBox ID="tbBankEdit" runat="server" />
    <asp:TextBox ID="tbBankidEdit" runat="server" />
    <asp:Button ID="btEdit" runat="server" Text="btEdit" OnClick="BtEditClick" />
    <asp:Label ID="lbEditId" runat="server" />
    <asp:Literal ID="Literal1" runat="server" />
</form>
</body>
</html>
