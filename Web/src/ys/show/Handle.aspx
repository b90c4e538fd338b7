<%@ Page Language="C#" AutoEventWireup="true" CodeBehind="Handle.aspx.cs" Inherits="Web.ys.show.Handle" %>
<!DOCTYPE html>
<html>
<head id="Head1" runat="server"><meta charset="utf-8" /><title>印刷处理</title><link rel="stylesheet" href="/css/site.css" /></head>
<body>
<form id="fom" runat="server">
<h4>待印刷的文印申请 <asp:Button ID="Button1" runat="server" Text="刷新" OnClick="Button1Click" CausesValidation="false" /></h4>
<asp:GridView ID="GridView2" runat="server" AutoGenerateColumns="false" OnSelectedIndexChanging="GridView2SelectedIndexChanging" OnRowDataBound="GridView2RowDataBound" OnRowCreated="GridView2RowCreated">
    <Columns>
        <asp:BoundField DataField="id" HeaderText="编号" />
        <asp:BoundField DataField="applicationtime" HeaderText="申请时间" />
        <asp:BoundField DataField="staffname" HeaderText="申请人" />
        <asp:BoundField DataField="department" HeaderText="机构" />
        <asp:BoundField DataField="name" HeaderText="文件名称" />
        <asp:BoundField DataField="categories" HeaderText="类别" />
        <asp:BoundField DataField="pagetype" HeaderText="纸张" />
        <asp:BoundField DataField="pagedouble" HeaderText="单双面" />
        <asp:BoundField DataField="pagenumber" HeaderText="总页数" />
        <asp:BoundField DataField="state" HeaderText="状态" />
        <asp:CommandField ShowSelectButton="true" SelectText="处理" />
    </Columns>
</asp:GridView>
<asp:Panel ID="PanelEdit" runat="server" Visible="false">
<h4>印刷处理</h4>
    <table class="form">
        <tr><td>编号</td><td><asp:Label ID="lbId" runat="server" /></td><td>状态</td><td><asp:Label ID="lbState" runat="server" /></td></tr>
        <tr><td>文件名称</td><td colspan="3"><asp:Label ID="lbName" runat="server" /></td></tr>
        <tr><td>文件</td><td colspan="3"><asp:BulletedList ID="BulletedList1" runat="server" DisplayMode="LinkButton" OnClick="BulletedList1Click" /></td></tr>
        <tr><td>纸张</td><td><asp:Label ID="lbPagetype" runat="server" /> <asp:Label ID="lbPagedouble" runat="server" /></td>
            <td>每份页数 × 份数</td><td><asp:Label ID="lbEachnumber" runat="server" /> × <asp:Label ID="lbCopyiesnumber" runat="server" /> = <asp:Label ID="lbPagenumber" runat="server" /></td></tr>
    </table>
    <asp:DataList ID="DataList1" runat="server">
        <ItemTemplate><div><%# Eval("operationtime") %> <%# Eval("staffname") %> <%# Eval("operation") %> <%# HttpUtility.HtmlEncode(Convert.ToString(Eval("remarks"))) %></div></ItemTemplate>
    </asp:DataList>
    <p><asp:Button ID="btEdit" runat="server" Text="修改纸张与数量" OnClick="BtEditClick" CausesValidation="false" /></p>
    <div id="divEditPaper" runat="server" visible="false">
        纸张 <asp:RadioButtonList ID="rblPagetype" runat="server" RepeatDirection="Horizontal" RepeatLayout="Flow">
            <asp:ListItem>A4</asp:ListItem>
            <asp:ListItem>A3</asp:ListItem>
            <asp:ListItem>B5</asp:ListItem>
            <asp:ListItem>B4</asp:ListItem>
        </asp:RadioButtonList>
        <asp:RadioButtonList ID="rblPagedouble" runat="server" RepeatDirection="Horizontal" RepeatLayout="Flow">
            <asp:ListItem>单面</asp:ListItem>
            <asp:ListItem>双面</asp:ListItem>
        </asp:RadioButtonList>
        每份页数 <asp:TextBox ID="tbEachnumber" runat="server" Width="60" />
        <asp:RequiredFieldValidator ID="RequiredFieldValidator11" runat="server" ControlToValidate="tbEachnumber" ValidationGroup="paper" Display="Dynamic" ErrorMessage="*" />
        <asp:RegularExpressionValidator ID="RegularExpressionValidator2" runat="server" ControlToValidate="tbEachnumber" ValidationExpression="^[1-9]\d{0,4}$" ValidationGroup="paper" Display="Dynamic" ErrorMessage="正整数" />
        份数 <asp:TextBox ID="tbCopyiesnumber" runat="server" Width="60" />
        <asp:RequiredFieldValidator ID="RequiredFieldValidator10" runat="server" ControlToValidate="tbCopyiesnumber" ValidationGroup="paper" Display="Dynamic" ErrorMessage="*" />
        <asp:RegularExpressionValidator ID="RegularExpressionValidator1" runat="server" ControlToValidate="tbCopyiesnumber" ValidationExpression="^[1-9]\d{0,4}$" ValidationGroup="paper" Display="Dynamic" ErrorMessage="正整数" />
        <asp:Button ID="btEditpaper" runat="server" Text="保存" OnClick="BtEditPaperClick" ValidationGroup="paper" />
    </div>
    <p>处理结果 <asp:RadioButtonList ID="rblState" runat="server" RepeatDirection="Horizontal" RepeatLayout="Flow">
        <asp:ListItem Selected="True">印刷完成</asp:ListItem>
        <asp:ListItem>退回</asp:ListItem>
    </asp:RadioButtonList>
    取件地点 <asp:DropDownList ID="ddlPlace" runat="server" /></p>
    <p>说明（退回时必填）<br /><asp:TextBox ID="tbRemarks" runat="server" TextMode="MultiLine" Rows="3" Columns="50" /></p>
    <p>通知申请人：<asp:Label ID="lbStaffname" runat="server" />（<asp:Label ID="lbStaffid" runat="server" />）
        <asp:CheckBox ID="cbEmail" runat="server" Text="邮件" Visible="false" /> <asp:Label ID="lbEmail" runat="server" />
        <asp:CheckBox ID="cbSMS" runat="server" Text="短信" Visible="false" /> <asp:Label ID="lbSMS" runat="server" />
        <asp:CheckBox ID="cbChat" runat="server" Text="微信" Visible="false" /> <asp:Label ID="lbChat" runat="server" Visible="false" /></p>
    <asp:Button ID="btCheck" runat="server" Text="提交" OnClick="BtCheckClick" CausesValidation="false" />
    <asp:Button ID="btBack" runat="server" Text="返回" OnClick="BtBackClick" CausesValidation="false" />
</asp:Panel>
</form>
</body>
</html>
