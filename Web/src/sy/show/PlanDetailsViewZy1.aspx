<%@ Page Language="C#" AutoEventWireup="true" CodeBehind="PlanDetailsViewZy1.aspx.cs" Inherits="Web.sy.show.PlanDetailsViewZy1" %>
<!DOCTYPE html>
<html>
<head id="Head1" runat="server"><meta charset="utf-8" /><title>专业课次</title></head>
<body>
<form id="fom" runat="server">
<asp:Label ID="lbId" runat="server" Visible="false" />
<h4><asp:Label ID="lbBiaoti" runat="server" /></h4>
<div>学期：<asp:Label ID="lbsemester" runat="server" /> 学科：<asp:Label ID="lbCoursename" runat="server" /> 年级：<asp:Label ID="lbGrade" runat="server" /> 班级：<asp:Label ID="lbClassname" runat="server" /> 教师：<asp:Label ID="lbTeachername" runat="server" /></div>
<div id="viewneirong" runat="server"></div>
<div><asp:Label ID="lbzhunbei" runat="server" /></div>
<div>附件 <asp:BulletedList ID="BulletedList1" runat="server" DisplayMode="LinkButton" OnClick="BulletedList1Click" /></div>
<div>备课组附件 <asp:BulletedList ID="BulletedList_bbs" runat="server" DisplayMode="LinkButton" OnClick="BulletedListBbsClick" /></div>
<div id="divwancheng" runat="server" visible="false">
    缺勤学生 <asp:TextBox ID="tbAtt" runat="server" MaxLength="200" />
    <asp:Button ID="tbWancheng" runat="server" Text="完成" OnClick="TbWanchengClick" CausesValidation="false" />
</div>
<asp:Panel ID="Panel1" runat="server" Visible="false">
    <h4>教学随笔</h4>
    <asp:DataList ID="DataList1" runat="server">
        <ItemTemplate><div><b><%# Eval("teachername") %></b> <%# Eval("plandate") %><br /><%# HttpUtility.HtmlEncode(Eval("sycontents").ToString()) %></div></ItemTemplate>
    </asp:DataList>
    <div>我的随笔<br /><asp:TextBox ID="tb_suibi" runat="server" TextMode="MultiLine" Rows="4" Columns="60" />
        <asp:RequiredFieldValidator ID="RequiredFieldValidator12" runat="server" ControlToValidate="tb_suibi" ValidationGroup="suibi" Display="Dynamic" ErrorMessage="请填写随笔" />
        <asp:Button ID="bt_suibi" runat="server" Text="保存随笔" OnClick="BtSuibiClick" ValidationGroup="suibi" /></div>
</asp:Panel>
</form>
</body>
</html>
