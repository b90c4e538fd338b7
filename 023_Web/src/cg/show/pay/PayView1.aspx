<%@ Page Language="C#" AutoEventWireup="true" CodeBehind="PayView1.aspx.cs" Inherits="Web.cg.show.pay.PayView1" %>
<!DOCTYPE html>
<html>
<head id="Head1" runat="server"><meta charset="utf-8" /><title></title><link rel="stylesheet" href="/css/site.css" /></head>
<body>
<form id="fom" runat="server">
    <asp:HyperLink ID="HyperLink1" runat="server" />
    <asp:HyperLink ID="HyperLink2" runat="server" />
    <asp:HyperLink ID="HyperLink3" runat="server" />
    <asp:DropDownList ID="ddlState" runat="server" />
    <asp:DropDownList ID="ddlFunds" runat="server" />
    <asp:DropDownList ID="ddlDepartment" runat="server" />
    <asp:DropDownList ID="ddlDate" runat="server" />
    <asp:TextBox ID="tbDate" runat="server" />
    <asp:TextBox ID="tbDate1" runat="server" />
    <asp:TextBox ID="tbApp" runat="server" />
    <asp:TextBox ID="tbCompany" runat="server" />
    <asp:CheckBox ID="cbNoDocId" runat="server" />
    <asp:CheckBox ID="CbNoAtt" runat="server" />
    <asp:Button ID="btCha" runat="server" Text="btCha" OnClick="BtChaClick" />
    <asp:Label ID="lbMessage" runat="server" />
    <div id="divSearch" runat="server"></div>
    <asp:TextBox ID="tbSearch" runat="server" />
    <asp:Button ID="btSearch" runat="server" Text="btSearch" OnClick="BtSearchClick" />
    <asp:GridView ID="gvPayList" runat="server" OnSelectedIndexChanging="GvPayListSelectedIndexChanging" OnRowCreated="GvPayListRowCreated" OnRowDeleting="GvPayListRowDeleting" />
    <asp:Button ID="BtExcel" runat="server" Text="BtExcel" OnClick="BtExcelClick" />
    <div id="thisBG" runat="server"></div>
    <div id="showMask" runat="server"></div>
    <asp:Label ID="lbConId" runat="server" />
    <asp:Label ID="lbTiTle" runat="server" />
    <asp:Label ID="lbCompany" runat="server" />
    <div id="divPlan" runat="server"></div>
    <asp:GridView ID="gvPayPlan" runat="server" />
    <asp:GridView ID="GridView1" runat="server" OnSelectedIndexChanging="GridView1SelectedIndexChanging" OnRowCreated="GridView1RowCreated" OnRowDataBound="GridView1RowDataBound" OnRowDeleting="GridView1RowDeleting" />
    <asp:Panel ID="plUp" runat="server" />
    <asp:Label ID="lbPayorderFinish" runat="server" />
    <asp:Label ID="lbFunds" runat="server" />
    <asp:Label ID="lbPayState" runat="server" />
    <asp:Label ID="lbId" runat="server" />
    <asp:Label ID="lbMoney" runat="server" />
    <asp:TextBox ID="tbPayDate" runat="server" />
    <asp:RequiredFieldValidator ID="RequiredFieldValidator3" runat="server" ControlToValidate="tbPayDate" Display="Dynamic" ErrorMessage="*" />
    <asp:TextBox ID="tbDocId" runat="server" />
    <asp:LinkButton ID="LinkButton1" runat="server" Text="LinkButton1" OnClick="LinkButton1Click" />
    <asp:Button ID="btDel" runat="server" Text="btDel" OnClick="BtDelClick" />
    <asp:FileUpload ID="FileUpload1" runat="server" />
    <asp:Button ID="btUpload" runat="server" Text="btUpload" OnClick="BtUploadClick" />
    <asp:TextBox ID="tbPayNote" runat="server" />
    <asp:Button ID="btUp" runat="server" Text="btUp" OnClick="BtUpClick" />
    <asp:Label ID="lbEditId" runat="server" />
    <asp:Button ID="BtC" runat="server" Text="BtC" OnClick="BtCClick" />
    <asp:Literal ID="Literal1" runat="server" />
</form>
</body>
</html>
