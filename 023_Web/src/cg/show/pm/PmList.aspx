<%@ Page Language="C#" AutoEventWireup="true" CodeBehind="PmList.aspx.cs" Inherits="Web.cg.show.pm.PmList" %>
<!DOCTYPE html>
<html>
<head id="Head1" runat="server"><meta charset="utf-8" /><title></title><link rel="stylesheet" href="/css/site.css" /></head>
<body>
<form id="fom" runat="server">
    <asp:GridView ID="gvShow" runat="server" OnRowCreated="GvShowRowCreated" OnRowDataBound="GvShowRowDataBound" OnSelectedIndexChanging="GvShowSelectedIndexChanging" />
</form>
</body>
</html>
