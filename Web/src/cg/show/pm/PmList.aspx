<%@ Page Language="C#" AutoEventWireup="true" CodeBehind="PmList.aspx.cs" Inherits="Web.cg.show.pm.PmList" %>
<!DOCTYPE html>
<html>
<head id="Head1" runat="server"><meta charset="utf-8" /><title>项目实施</title><link rel="stylesheet" href="/css/site.css" /></head>
<body>
<form id="fom" runat="server">
    <h3>项目实施</h3>
    <asp:GridView ID="gvShow" runat="server" AutoGenerateColumns="false" OnRowCreated="GvShowRowCreated" OnRowDataBound="GvShowRowDataBound" OnSelectedIndexChanging="GvShowSelectedIndexChanging" EmptyDataText="没有实施中的项目">
        <Columns>
            <asp:BoundField DataField="conid" HeaderText="编号" />
            <asp:BoundField DataField="conname" HeaderText="项目名称" />
            <asp:BoundField DataField="state" HeaderText="状态" />
            <asp:BoundField DataField="managerdate" HeaderText="开始时间" />
            <asp:BoundField DataField="managerid" HeaderText="采购人编号" />
            <asp:BoundField DataField="managername" HeaderText="采购人" />
            <asp:BoundField DataField="checkstate" HeaderText="需验收" />
            <asp:HyperLinkField DataNavigateUrlFields="conid" DataNavigateUrlFormatString="Pm.aspx?iouid={0}" Text="实施记录" />
            <asp:TemplateField HeaderText="操作"><ItemTemplate><asp:Button ID="BtWancheng" runat="server" CommandName="Select" Text="实施完成" CausesValidation="false" OnClientClick="return confirm('确认项目实施完成？');" /></ItemTemplate></asp:TemplateField>
        </Columns>
    </asp:GridView>
</form>
</body>
</html>
