<%@ Page Language="C#" AutoEventWireup="true" CodeBehind="MaintenanceDetailsAtt.aspx.cs" Inherits="Web.cg.show.maintenance.MaintenanceDetailsAtt" %>
<!DOCTYPE html>
<html>
<head id="Head1" runat="server"><meta charset="utf-8" /><title>维保记录附件</title><link rel="stylesheet" href="/css/site.css" /></head>
<body>
<form id="fom" runat="server">
    <div><asp:LinkButton ID="LinkButton2" runat="server" Text="返回维保记录" OnClick="LinkButton2_Click" /></div>
    <h3><asp:Label ID="lbConname" runat="server" />（<asp:Label ID="lbConid" runat="server" />）</h3>
    <div>记录：<asp:Label ID="LbTitle" runat="server" /> <asp:Label ID="LbId" runat="server" Style="display:none" /></div>
    <div><asp:FileUpload ID="FileUpload2" runat="server" /> <asp:Button ID="BtUpload" runat="server" Text="上传" OnClick="BtUploadClick" /></div>
    <asp:Repeater ID="RPTAttachments" runat="server" OnItemCommand="RPTAttachments_ItemCommand">
        <ItemTemplate><div><asp:LinkButton ID="LbTAtt" runat="server" CommandName="Down" Text='<%# Container.DataItem %>' /> <asp:LinkButton ID="LbTDel" runat="server" CommandName="Delete" Text="删除" OnClientClick="return confirm('删除该附件？');" /></div></ItemTemplate>
    </asp:Repeater>
    <asp:Button ID="BtAttAdd" runat="server" Text="提交附件" OnClick="BtAttAddClick" />
</form>
</body>
</html>
