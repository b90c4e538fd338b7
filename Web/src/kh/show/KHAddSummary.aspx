<%@ Page Language="C#" AutoEventWireup="true" CodeBehind="kh_addsummary.aspx.cs" Inherits="Web.kh.show.kh_addsummary" %>
<!DOCTYPE html>
<html>
<head id="Head1" runat="server"><meta charset="utf-8" /><title>考核小结</title></head>
<body>
<form id="fom" runat="server">
<h4>考核小结</h4>
<div>考核周期 <asp:DropDownList ID="ddlDate" runat="server" AutoPostBack="true" OnSelectedIndexChanged="ddlDate_SelectedIndexChanged" /></div>
<div><asp:TextBox ID="tbAddContent" runat="server" TextMode="MultiLine" Rows="8" Columns="60" />
    <asp:RequiredFieldValidator ID="RequiredFieldValidator8" runat="server" ControlToValidate="tbAddContent" Display="Dynamic" ErrorMessage="请输入内容" ValidationGroup="add" />
    <asp:RegularExpressionValidator ID="RegularExpressionValidator6" runat="server" ControlToValidate="tbAddContent" ValidationExpression="^[\s\S]{0,2000}$" Display="Dynamic" ErrorMessage="不超过2000字" ValidationGroup="add" /></div>
<div>附件 <asp:FileUpload ID="FileUpload1" runat="server" /> <asp:Button ID="btUpload" runat="server" Text="上传附件" OnClick="btUpload_Click" />
    <asp:Label ID="lbFileNameList" runat="server" Text="已上传的附件：" Visible="false" /><asp:CheckBoxList ID="cblFileList" runat="server" /></div>
<div><asp:Button ID="btAdd" runat="server" Text="提交小结" OnClick="btAdd_Click" ValidationGroup="add" /></div>
<div id="tableViewNotice" runat="server"><table>
    <tr><td>考核周期 <asp:Label ID="lbEvaluationdate" runat="server" /> 提交时间 <asp:Label ID="lbSummarydate" runat="server" /></td></tr>
    <tr><td><asp:Label ID="lbContent" runat="server" /></td></tr>
    <tr><td>附件：<asp:BulletedList ID="BulletedList1" runat="server" DisplayMode="LinkButton" OnClick="BulletedList1_Click" /></td></tr>
    <tr><td><asp:Button ID="btViewEdit" runat="server" Text="修改小结" OnClick="btViewEdit_Click" /></td></tr>
</table></div>
</form>
</body>
</html>
