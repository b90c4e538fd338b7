<%@ Page Language="C#" AutoEventWireup="true" CodeBehind="DepartmentWageUpdate.aspx.cs" Inherits="Web.gz.show.DepartmentWageUpdate" %>
<!DOCTYPE html>
<html>
<head id="Head1" runat="server"><meta charset="utf-8" /><title>导入部门工资</title></head>
<body>
<form id="fom" runat="server">
<h4>导入部门工资</h4>
<asp:Label ID="lbMessage" runat="server" />
<asp:Panel ID="Panel1" runat="server">
<div>工资类别：<asp:RadioButtonList ID="rblProjectA" runat="server" RepeatDirection="Horizontal" AutoPostBack="true" OnSelectedIndexChanged="RblProjectASelectedIndexChanged" CausesValidation="false" /></div>
<div>所属机构 <asp:DropDownList ID="ddlDepartment" runat="server" AutoPostBack="true" OnSelectedIndexChanged="DdlDepartmentSelectedIndexChanged" CausesValidation="false" /></div>
<div>工资日期 <asp:TextBox ID="date1" runat="server" Width="90" /><asp:RequiredFieldValidator ID="RequiredFieldValidator1" runat="server" ControlToValidate="date1" Display="Dynamic" ErrorMessage="请输入日期" ValidationGroup="load" /><asp:RegularExpressionValidator ID="RegularExpressionValidator1" runat="server" ControlToValidate="date1" ValidationExpression="^\d{4}-\d{2}-\d{2}$" Display="Dynamic" ErrorMessage="日期格式：2024-01-31" ValidationGroup="load" /></div>
<div>Excel 文件 <asp:FileUpload ID="FileUpload1" runat="server" />
    <asp:Button ID="btLoad1" runat="server" Text="上传" OnClick="BtLoad1Click" ValidationGroup="load" />
    <asp:ImageButton ID="ImageButton1" runat="server" ImageUrl="/images/blank.gif" AlternateText="下载样表" OnClick="ImageButton1Click" CausesValidation="false" />下载样表</div>
</asp:Panel>
<asp:Label ID="lbRowsNum1" runat="server" />
<asp:GridView ID="GridView1" runat="server" AutoGenerateColumns="true" OnRowDataBound="GridView1RowDataBound" OnRowCreated="GridView1RowCreated" />
<asp:Button ID="btExcel" runat="server" Text="导出错误行" OnClick="BtExcelClick" Visible="false" CausesValidation="false" />
<span style="display:none"><asp:Label ID="lbsql" runat="server" /><asp:Label ID="lbexcel" runat="server" /></span>
<div id="divloadt" runat="server" visible="false">
    表中的列与工资项目一致。<asp:Button ID="btLoadt" runat="server" Text="导入" OnClick="BtLoadtClick" CausesValidation="false" />
</div>
<div id="divloadf" runat="server" visible="false">
    表中的列与工资项目不一致：
    <asp:Button ID="btLoadf1" runat="server" Text="按表中的列修改工资项目并导入" OnClick="BtLoadf1Click" CausesValidation="false" />
    <div>或者为每个工资项目选择表中的列：</div>
    <asp:GridView ID="GridView2" runat="server" AutoGenerateColumns="false" OnRowDataBound="GridView2RowDataBound">
        <Columns>
            <asp:TemplateField HeaderText="工资项目"><ItemTemplate> <asp:Label ID="lbField" runat="server" Text='<%# Container.DataItem %>' /></ItemTemplate></asp:TemplateField>
            <asp:TemplateField HeaderText="表中的列"><ItemTemplate><asp:DropDownList ID="ddl1" runat="server" /></ItemTemplate></asp:TemplateField>
        </Columns>
    </asp:GridView>
    <asp:Button ID="btLoadf2" runat="server" Text="按选择的对应关系导入" OnClick="BtLoadf2Click" CausesValidation="false" />
</div>
</form>
</body>
</html>
