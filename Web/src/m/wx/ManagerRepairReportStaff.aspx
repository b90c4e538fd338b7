<%@ Page Language="C#" AutoEventWireup="true" CodeBehind="ManagerRepairReportStaff.aspx.cs" Inherits="Web.m.wx.ManagerRepairReportStaff" %>
<!DOCTYPE html>
<html>
<head id="Head1" runat="server"><meta charset="utf-8" /><meta name="viewport" content="width=device-width, initial-scale=1" /><title>代报修</title><link rel="stylesheet" href="/css/site.css" />
<style>.item { border-bottom: 1px solid #ccc; padding: 4px 0; }</style>
</head>
<body>
<form id="fom" runat="server">
<div>
    <asp:ImageButton ID="imgBHome" runat="server" ImageUrl="/images/blank.gif" AlternateText="主页" OnClick="ImgBHomeClick" CausesValidation="false" />
    <asp:Label ID="lbbiaoti" runat="server" />
    <asp:ImageButton ID="imgBExit" runat="server" ImageUrl="/images/blank.gif" AlternateText="退出" OnClick="ImgBExitClick" CausesValidation="false" />
</div>
<div><asp:HyperLink ID="HyperLink1" runat="server" NavigateUrl="~/m/wx/ManagerProcessing.aspx" Text="报修处理" /> | <asp:HyperLink ID="HyperLink2" runat="server" NavigateUrl="~/m/wx/ManagerRepairReportStaff.aspx" Text="代报修" /> | <asp:HyperLink ID="HyperLink3" runat="server" NavigateUrl="~/m/wx/ManamgerRepairQuery.aspx" Text="报修查询" /></div>
<asp:Panel ID="Panelview" runat="server">
    <div>
        报修人（编号/姓名/智能卡）<asp:TextBox ID="tbStaff" runat="server" Width="100" />
        <asp:RequiredFieldValidator ID="RequiredFieldValidator9" runat="server" ControlToValidate="tbStaff" ValidationGroup="staff" Display="Dynamic" ErrorMessage="请输入报修人" />
        <asp:Button ID="btStaff" runat="server" Text="查询" OnClick="BtStaffClick" ValidationGroup="staff" />
    </div>
    <asp:Panel ID="PlEdit" runat="server" Visible="false">
        <p><asp:Label ID="lbZhengjian" runat="server" /> <asp:Label ID="lbName" runat="server" /> <asp:Label ID="lbDepartment" runat="server" /></p>
        <p><asp:TextBox ID="TextBox1" runat="server" TextMode="MultiLine" Rows="4" Width="95%" />
            <asp:RequiredFieldValidator ID="RequiredFieldValidator1" runat="server" ControlToValidate="TextBox1" ValidationGroup="add" Display="Dynamic" ErrorMessage="请填写报修内容" />
            <asp:RegularExpressionValidator ID="RegularExpressionValidator2" runat="server" ControlToValidate="TextBox1" ValidationExpression="^[\s\S]{1,500}$" ValidationGroup="add" Display="Dynamic" ErrorMessage="不超过500字" /></p>
        <asp:Button ID="btAddGuestbook" runat="server" Text="提交报修" OnClick="BtAddGuestbookClick" ValidationGroup="add" />
    </asp:Panel>
    <p><asp:Label ID="lbMessage" runat="server" /></p>
    <asp:DataList ID="DataList1" runat="server">
        <ItemTemplate><div class="item"><%# HttpUtility.HtmlEncode(Convert.ToString(Eval("trouble"))) %><br />编号 <%# Eval("id") %> <%# Eval("staff") %> <%# Eval("reportdate") %> <%# Eval("repairstate") %></div></ItemTemplate>
    </asp:DataList>
</asp:Panel>
</form>
</body>
</html>
