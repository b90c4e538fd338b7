<%@ Page Language="C#" AutoEventWireup="true" CodeBehind="LInquirePrint.aspx.cs" Inherits="Web.rl.admin.LInquireAssess" %>
<!DOCTYPE html>
<html>
<head id="Head1" runat="server"><meta charset="utf-8" /><title>考核记录查询</title></head>
<body>
<form id="form1" runat="server">
<div><asp:LinkButton ID="lbtjiben" runat="server" Text="档案查询" OnClick="LbtJibenClick" CausesValidation="false" /> |
    <asp:LinkButton ID="lbtkaohe" runat="server" Text="考核记录查询" OnClick="LbtKaoheClick" CausesValidation="false" /> |
    <asp:LinkButton ID="linkjianli" runat="server" Text="工作经历查询" OnClick="LbtJianliClick" CausesValidation="false" /> |
    <asp:LinkButton ID="linkother" runat="server" Text="其他信息查询" OnClick="LinkOtherClick" CausesValidation="false" /></div>
<h4>考核记录查询</h4>
<div>在职情况 <asp:DropDownList ID="ddlZaizhi" runat="server" AutoPostBack="true" OnSelectedIndexChanged="DdlZaizhiSelectedIndexChanged" />
    年度 <asp:DropDownList ID="ddlAssessyears" runat="server" />
    所属机构 <asp:DropDownList ID="ddlDepartment" runat="server" /> 人员编号/姓名 <asp:TextBox ID="tbStaff" runat="server" />
    <asp:RegularExpressionValidator ID="RegularExpressionValidator4" runat="server" ControlToValidate="tbStaff" ValidationExpression="^[^'&lt;&gt;]*$" Display="Dynamic" ErrorMessage="含有不允许的字符" />
    <asp:Button ID="btQuery1" runat="server" Text="查询" OnClick="BtnQueryClick" /> <asp:Label ID="lbRowscountview" runat="server" /></div>
<asp:GridView ID="GridView1" runat="server" AutoGenerateColumns="false" OnRowDataBound="GridView1RowDataBound" OnRowDeleting="GridView1RowDeleting" OnRowCreated="GridView1RowCreated">
    <Columns>
        <asp:TemplateField>
            <HeaderTemplate><asp:CheckBox ID="CheckBox2" runat="server" AutoPostBack="true" OnCheckedChanged="CheckBox2CheckedChanged" Text="全选" /></HeaderTemplate>
            <ItemTemplate><asp:CheckBox ID="CheckBox1" runat="server" /></ItemTemplate>
        </asp:TemplateField>
        <asp:BoundField DataField="人员编号" HeaderText="人员编号" />
        <asp:BoundField DataField="姓名" HeaderText="姓名" />
        <asp:BoundField DataField="所属机构" HeaderText="所属机构" />
        <asp:BoundField DataField="年度" HeaderText="年度" />
        <asp:BoundField DataField="等第" HeaderText="考核等级" />
        <asp:TemplateField HeaderText="删除"><ItemTemplate><asp:LinkButton ID="lbtDel" runat="server" CommandName="Delete" Text="删除" CausesValidation="false" OnClientClick="return confirm('删除该记录？');" /></ItemTemplate></asp:TemplateField>
        <asp:BoundField DataField="序号" HeaderText="序号" />
    </Columns>
</asp:GridView>
<asp:Button ID="btDel" runat="server" Text="删除选中记录" OnClick="BtDelClick" Visible="false" CausesValidation="false" OnClientClick="return confirm('删除选中的记录？');" />
<table><tr><td id="allowpage" runat="server"></td></tr></table>
<asp:Panel ID="plOutput" runat="server" Visible="false">
    <asp:Button ID="btPrintView" runat="server" Text="打印预览" OnClick="BtPrintViewClick" CausesValidation="false" />
    <asp:Button ID="btExcel" runat="server" Text="导出Excel" OnClick="BtExcelClick" CausesValidation="false" />
</asp:Panel>
</form>
</body>
</html>
