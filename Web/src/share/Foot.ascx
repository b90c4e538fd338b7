<%@ Control Language="C#" AutoEventWireup="true" CodeBehind="Foot.ascx.cs" Inherits="Web.share.Foot" %>
<div class="foot">
    <asp:Label ID="footinfo1" runat="server" />
    <asp:Label ID="beian" runat="server" />
</div>
