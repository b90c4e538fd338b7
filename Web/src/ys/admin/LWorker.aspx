<%@ Page Language="C#" AutoEventWireup="true" CodeBehind="LWorker.aspx.cs" Inherits="Web.ys.admin.LWorker" %>
<!DOCTYPE html>
<html>
<head id="Head1" runat="server"><meta charset="utf-8" /><title>文印人员</title><link rel="stylesheet" href="/css/site.css" /></head>
<body>
<form id="form1" runat="server">
<h4>文印人员</h4>
<div>
    员工（编号/姓名/智能卡）<asp:TextBox ID="tbStaff" runat="server" />
    <asp:Button ID="btsearchStaff" runat="server" Text="查询" OnClick="BtSearchStaffClick" />
    <span id="divstaff" runat="server" visible="false"><asp:Label ID="lbStaffid" runat="server" /> <asp:Label ID="lbStaff" runat="server" /></span>
    <asp:Button ID="btCheckergrade" runat="server" Text="添加为文印人员" OnClick="BtCheckerGradeClick" />
    <asp:Label ID="lbMessageManager" runat="server" CssClass="err" />
</div>
<asp:GridView ID="GridView1" runat="server" AutoGenerateColumns="false" OnRowDeleting="GridView1RowDeleting" OnRowCreated="GridView1RowCreated">
    <Columns>
        <asp:BoundField DataField="workerid" HeaderText="人员编号" />
        <asp:BoundField DataField="workername" HeaderText="姓名" />
        <asp:TemplateField HeaderText="删除"><ItemTemplate><asp:LinkButton ID="lbtDel" runat="server" CommandName="Delete" Text="删除" CausesValidation="false" OnClientClick="return confirm('确定删除？');" /></ItemTemplate></asp:TemplateField>
    </Columns>
</asp:GridView>
</form>
</body>
</html>
