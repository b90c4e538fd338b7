<%@ Page Language="C#" AutoEventWireup="true" CodeBehind="LstaffUpdate.aspx.cs" Inherits="Web.rl.admin.LStaffUpdate" %>
<!DOCTYPE html>
<html>
<head id="Head1" runat="server"><meta charset="utf-8" /><title>同步人员名单</title></head>
<body>
<form id="form1" runat="server">
<h4>同步人员名单</h4>
<div>把人员管理中的人员（人员编号、姓名、所属机构）同步到人事档案。</div>
<div><asp:Button ID="idUpdate" runat="server" Text="同步" OnClick="IdUpdateClick" /></div>
</form>
</body>
</html>
