<%@ Page Language="C#" AutoEventWireup="true" CodeBehind="LNoticeAtt.aspx.cs" Inherits="Web.admin.LNoticeAtt" %>
<!DOCTYPE html>
<html>
<head id="Head1" runat="server"><meta charset="utf-8" /><title>公告附件</title></head>
<body>
<form id="form1" runat="server">
<asp:HyperLink ID="HyperLink2" runat="server" NavigateUrl="LNotice.aspx" Text="返回公告列表" />
<h3>附件：<asp:Label ID="LbTitle" runat="server" /><asp:Label ID="LbId" runat="server" style="display:none" /></h3>
<asp:FileUpload ID="FileUpload2" runat="server" />
<asp:Button ID="BtUpload" runat="server" Text="上传" OnClick="BtUploadClick" />
<asp:Repeater ID="RPTAttachments" runat="server" OnItemCommand="RPTAttachments_ItemCommand">
    <HeaderTemplate><ul></HeaderTemplate>
    <ItemTemplate><li><asp:LinkButton ID="LbTAtt" runat="server" CommandName="Down" Text='<%# Container.DataItem %>' />
        <asp:LinkButton ID="LbTDel" runat="server" CommandName="Delete" Text="删除" OnClientClick="return confirm('删除该附件？');" /></li></ItemTemplate>
    <FooterTemplate></ul></FooterTemplate>
</asp:Repeater>
<asp:Button ID="BtAttAdd" runat="server" Text="完成" OnClick="BtAttAddClick" />
</form>
</body>
</html>
