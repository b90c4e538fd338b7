<%@ Page Language="C#" AutoEventWireup="true" CodeBehind="editqita.aspx.cs" Inherits="Web.rl.show.EditQita" %>
<!DOCTYPE html>
<html>
<head id="Head1" runat="server"><meta charset="utf-8" /><title>提交其他信息</title></head>
<body>
<form id="fom" runat="server">
<h4>提交其他信息</h4>
<asp:DetailsView ID="dvOtherinfo" runat="server" AutoGenerateRows="true" />
<div>项目 <asp:DropDownList ID="ddlList" runat="server" /> 修改为 <asp:TextBox ID="tbJiben1" runat="server" />
    <asp:Button ID="btTijiao" runat="server" Text="提交" OnClick="BtTijiaoClick" /></div>
</form>
</body>
</html>
