<%@ Page Language="C#" AutoEventWireup="true" CodeBehind="DirectProcurement.aspx.cs" Inherits="Web.cg.show.DirectProcurement" %>
<!DOCTYPE html>
<html>
<head id="Head1" runat="server"><meta charset="utf-8" /><title></title><link rel="stylesheet" href="/css/site.css" /></head>
<body>
<form id="fom" runat="server">
    <asp:GridView ID="GridView1" runat="server" OnSelectedIndexChanging="GridView1SelectedIndexChanging" OnRowCreated="GridView1RowCreated" OnRowDataBound="GridView1RowDataBound" OnRowDeleting="GridView1RowDeleting" />
    <div id="thisBG" runat="server"></div>
    <div id="showMask" runat="server"></div>
    <asp:Label ID="lbTitle" runat="server" />
    <asp:Label ID="lbAppiouid" runat="server" />
    <asp:Label ID="lbBudget" runat="server" />
    <asp:Label ID="lbDepartment" runat="server" />
    <asp:Label ID="lbStaffid" runat="server" />
    <asp:Label ID="lbStaff" runat="server" />
    <asp:Label ID="lbApplicationdate" runat="server" />
    <asp:Label ID="lbState" runat="server" />
    <asp:Label ID="lbFujian" runat="server" />
    <asp:BulletedList ID="BulletedList1" runat="server" OnClick="BulletedList1Click" />
    <asp:Label ID="lbCheckTitle" runat="server" />
    <asp:Label ID="lbCheckerCount" runat="server" />
    <asp:DataList ID="dlCheck" runat="server" OnItemDataBound="DlCheckItemDataBound"><ItemTemplate><%# Container.DataItem %></ItemTemplate></asp:DataList>
    <asp:GridView ID="gvAppList" runat="server" OnRowEditing="GvAppListRowEditing" OnRowUpdating="GvAppListRowUpdating" OnRowCancelingEdit="GvAppListRowCancelingEdit" OnRowCreated="GvAppListRowCreated" />
    <div id="divFinish" runat="server"></div>
    <asp:Label ID="lbFacttotal" runat="server" />
    <asp:Button ID="PayPlanFinish" runat="server" Text="PayPlanFinish" OnClick="PayPlanFinishClick" />
    <asp:GridView ID="GridView3" runat="server" />
    <div id="divpayadd" runat="server"></div>
    <asp:TextBox ID="tbPayDate" runat="server" />
    <asp:TextBox ID="tbPrice" runat="server" />
    <asp:Button ID="btAddPay" runat="server" Text="btAddPay" OnClick="BtAddPayClick" />
    <asp:RequiredFieldValidator ID="RequiredFieldValidator3" runat="server" ControlToValidate="tbPrice" Display="Dynamic" ErrorMessage="*" />
    <asp:Literal ID="Literal1" runat="server" />
</form>
</body>
</html>
