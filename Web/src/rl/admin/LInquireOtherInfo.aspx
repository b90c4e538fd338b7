<%@ Page Language="C#" AutoEventWireup="true" CodeBehind="LInquireOtherInfo.aspx.cs" Inherits="Web.rl.admin.LInquireOtherInfo" %>
<!DOCTYPE html>
<html>
<head id="Head1" runat="server"><meta charset="utf-8" /><title>其他信息查询</title></head>
<body>
<form id="form1" runat="server">
<div><asp:LinkButton ID="lbtjiben" runat="server" Text="档案查询" OnClick="LbtJibenClick" CausesValidation="false" /> |
    <asp:LinkButton ID="lbtkaohe" runat="server" Text="考核记录查询" OnClick="LbtKaoheClick" CausesValidation="false" /> |
    <asp:LinkButton ID="linkjianli" runat="server" Text="工作经历查询" OnClick="LbtJianliClick" CausesValidation="false" /> |
    <asp:LinkButton ID="linkother" runat="server" Text="其他信息查询" OnClick="LinkOtherClick" CausesValidation="false" /></div>
<h4>其他信息查询</h4>
<div>在职情况 <asp:DropDownList ID="ddlZaizhi" runat="server" AutoPostBack="true" OnSelectedIndexChanged="DdlZaizhiSelectedIndexChanged" />
</div>
<div>项目 <asp:DropDownList ID="ddlList" runat="server" /> = <asp:TextBox ID="TextBox1" runat="server" />
    <asp:RequiredFieldValidator ID="RequiredFieldValidator1" runat="server" ControlToValidate="TextBox1" Display="Dynamic" ErrorMessage="请填入项目对应的值" ValidationGroup="add" />
    <asp:Button ID="btAddField" runat="server" Text="加入条件" OnClick="BtAddFieldClick" ValidationGroup="add" /></div>
<div>已选条件<br /><asp:ListBox ID="lbFieldView" runat="server" Rows="6" Width="300" />
    <asp:Button ID="Button1" runat="server" Text="删除选中条件" OnClick="Button1Click" CausesValidation="false" />
    <asp:Button ID="btClear" runat="server" Text="清空条件" OnClick="BtClearClick" CausesValidation="false" /></div>
<div>显示项目 <asp:CheckBoxList ID="CheckBoxList1" runat="server" RepeatDirection="Horizontal" RepeatColumns="8" /></div>
<div><asp:Button ID="btQuery1" runat="server" Text="查询" OnClick="BtnQueryClick" CausesValidation="false" /> <asp:Label ID="lbRowscountview" runat="server" />
    <span style="display:none"><asp:Label ID="lbTiaojian" runat="server" /><asp:Label ID="lbXiangmu" runat="server" /></span></div>
<asp:GridView ID="GridView1" runat="server" AutoGenerateColumns="true" OnRowDataBound="GridView1RowDataBound" OnRowCreated="GridView1RowCreated" />
<asp:Button ID="btPrintView" runat="server" Text="打印预览" OnClick="BtPrintViewClick" CausesValidation="false" Visible="false" />
<asp:Button ID="btExcel" runat="server" Text="导出Excel" OnClick="BtExcelClick" CausesValidation="false" Visible="false" />
</form>
</body>
</html>
