<%@ Page Language="C#" AutoEventWireup="true" CodeBehind="PlanBbsDetailsView.aspx.cs" Inherits="Web.sy.show.PlanBbsDetailsView" %>
<!DOCTYPE html>
<html>
<head id="Head1" runat="server"><meta charset="utf-8" /><title>集体备课</title></head>
<body>
<form id="fom" runat="server">
<asp:Label ID="lbId" runat="server" Visible="false" />
<h4><asp:Label ID="lbBiaoti" runat="server" /></h4>
<div>学期：<asp:Label ID="lbsemester" runat="server" /> 学科：<asp:Label ID="lbCoursename" runat="server" /> 年级：<asp:Label ID="lbGrade" runat="server" /> 主备教师：<asp:Label ID="lbTeachername" runat="server" /></div>
<div id="viewneirong" runat="server"></div>
<div><asp:Label ID="lbzhunbei" runat="server" /></div>
<div>附件 <asp:BulletedList ID="BulletedList1" runat="server" DisplayMode="LinkButton" OnClick="BulletedList1Click" /></div>
<h4>评论</h4>
<asp:DataList ID="DataList1" runat="server">
    <ItemTemplate><div><b><%# Eval("teachername") %></b> <%# Eval("plandate") %><br /><%# HttpUtility.HtmlEncode(Eval("sycontents").ToString()) %></div></ItemTemplate>
</asp:DataList>
<asp:Panel ID="Panel1" runat="server" Visible="false">
    <div>我的评论<br /><asp:TextBox ID="tb_suibi" runat="server" TextMode="MultiLine" Rows="4" Columns="60" />
        <asp:RequiredFieldValidator ID="RequiredFieldValidator12" runat="server" ControlToValidate="tb_suibi" ValidationGroup="suibi" Display="Dynamic" ErrorMessage="请填写评论" />
        <asp:Button ID="bt_suibi" runat="server" Text="发表评论" OnClick="BtSuibiClick" ValidationGroup="suibi" /></div>
</asp:Panel>
</form>
</body>
</html>
