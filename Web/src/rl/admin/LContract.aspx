<%@ Page Language="C#" AutoEventWireup="true" CodeBehind="LContract.aspx.cs" Inherits="Web.rl.admin.LContract" %>
<!DOCTYPE html>
<html>
<head id="Head1" runat="server"><meta charset="utf-8" /><title>劳动合同</title></head>
<body>
<form id="form1" runat="server">
<h4>劳动合同</h4>
<div><asp:Label ID="lbMessage" runat="server" ForeColor="Red" /></div>
<div>合同状态 <asp:RadioButtonList ID="rblState" runat="server" RepeatDirection="Horizontal" RepeatLayout="Flow"><asp:ListItem Selected="True">所有</asp:ListItem><asp:ListItem>有效</asp:ListItem><asp:ListItem>失效</asp:ListItem></asp:RadioButtonList>
    人员编号/姓名 <asp:TextBox ID="tbStaff" runat="server" />
    <asp:Button ID="btSelect0" runat="server" Text="查询" OnClick="BtSelectClick" CausesValidation="false" />
    <asp:LinkButton ID="lbtViewTiaojian" runat="server" Text="更多条件" OnClick="LbtViewTiaojianClick" CausesValidation="false" /></div>
<asp:Panel ID="Panel2" runat="server" Visible="false">
    合同号 <asp:TextBox ID="tbContractid" runat="server" /> 合同单位 <asp:TextBox ID="tbContractname" runat="server" />
    生效时间 <asp:TextBox ID="tbStar1" runat="server" Width="90" /> 至 <asp:TextBox ID="tbStar2" runat="server" Width="90" />
    终止时间 <asp:TextBox ID="tbEnd1" runat="server" Width="90" /> 至 <asp:TextBox ID="tbEnd2" runat="server" Width="90" />
    <asp:Button ID="btSelect" runat="server" Text="查询" OnClick="BtSelectClick" CausesValidation="false" />
</asp:Panel>
<asp:GridView ID="GridView1" runat="server" AutoGenerateColumns="false" OnRowCreated="GridView1RowCreated" OnRowDataBound="GridView1RowDataBound" OnSelectedIndexChanging="GridView1SelectedIndexChanging">
    <Columns>
        <asp:TemplateField>
            <HeaderTemplate><asp:CheckBox ID="CheckBox2" runat="server" AutoPostBack="true" OnCheckedChanged="CheckBox2CheckedChanged" Text="全选" /></HeaderTemplate>
            <ItemTemplate><asp:CheckBox ID="CheckBox1" runat="server" /></ItemTemplate>
        </asp:TemplateField>
        <asp:BoundField DataField="id" HeaderText="id" />
        <asp:BoundField DataField="staffid" HeaderText="人员编号" />
        <asp:BoundField DataField="staffname" HeaderText="姓名" />
        <asp:BoundField DataField="contractname" HeaderText="合同单位" />
        <asp:BoundField DataField="contractid" HeaderText="合同号" />
        <asp:BoundField DataField="stardate" HeaderText="生效时间" DataFormatString="{0:yyyy-MM-dd}" />
        <asp:BoundField DataField="enddate" HeaderText="终止时间" DataFormatString="{0:yyyy-MM-dd}" />
        <asp:BoundField DataField="note" HeaderText="备注" />
        <asp:TemplateField HeaderText="合同文件"><ItemTemplate><asp:LinkButton ID="LinkButton1" runat="server" CommandName="Select" CausesValidation="false" Text='<%# Eval("filename") %>' ToolTip='<%# Eval("year") %>' /><asp:BulletedList ID="BulletedList1" runat="server" /></ItemTemplate></asp:TemplateField>
    </Columns>
</asp:GridView>
<div id="div2" runat="server" visible="false">
    <asp:Button ID="btDelAll" runat="server" Text="删除选中合同" OnClick="BtDelAllClick" CausesValidation="false" OnClientClick="return confirm('删除选中的合同？');" />
    <asp:Button ID="btPrintView" runat="server" Text="打印预览" OnClick="BtPrintViewClick" CausesValidation="false" />
    <asp:Button ID="btExcel" runat="server" Text="导出Excel" OnClick="BtExcelClick" CausesValidation="false" />
</div>
<h4>添加合同</h4>
<div>人员编号/姓名 <asp:TextBox ID="tbAddStaff" runat="server" /> <asp:Button ID="btChaStaff" runat="server" Text="查找人员" OnClick="BtChaStaffClick" CausesValidation="false" />
    <asp:RadioButtonList ID="rblStaff" runat="server" RepeatDirection="Horizontal" RepeatLayout="Flow" /></div>
<div>合同号 <asp:TextBox ID="tbAddContractid" runat="server" /><asp:RequiredFieldValidator ID="RequiredFieldValidator14" runat="server" ControlToValidate="tbAddContractid" Display="Dynamic" ErrorMessage="请输入合同号" ValidationGroup="add" /><asp:RegularExpressionValidator ID="RegularExpressionValidator5" runat="server" ControlToValidate="tbAddContractid" ValidationExpression="^[^&lt;&gt;\'\\\\/]{1,50}$" Display="Dynamic" ErrorMessage="合同号不能含特殊字符" ValidationGroup="add" />
    合同单位 <asp:TextBox ID="tbAddContractname" runat="server" /><asp:RequiredFieldValidator ID="RequiredFieldValidator11" runat="server" ControlToValidate="tbAddContractname" Display="Dynamic" ErrorMessage="请输入合同单位" ValidationGroup="add" /><asp:RegularExpressionValidator ID="RegularExpressionValidator4" runat="server" ControlToValidate="tbAddContractname" ValidationExpression="^[^&lt;&gt;\']{1,50}$" Display="Dynamic" ErrorMessage="不能含特殊字符" ValidationGroup="add" /></div>
<div>生效时间 <asp:TextBox ID="tbAddstar" runat="server" Width="90" /><asp:RequiredFieldValidator ID="RequiredFieldValidator12" runat="server" ControlToValidate="tbAddstar" Display="Dynamic" ErrorMessage="请输入生效时间" ValidationGroup="add" />
    终止时间 <asp:TextBox ID="tbAddEnd" runat="server" Width="90" /><asp:RequiredFieldValidator ID="RequiredFieldValidator13" runat="server" ControlToValidate="tbAddEnd" Display="Dynamic" ErrorMessage="请输入终止时间" ValidationGroup="add" />
    备注 <asp:TextBox ID="strAddNote" runat="server" /></div>
<div>合同文件（PDF） <asp:FileUpload ID="FileUpload1" runat="server" /> <asp:Button ID="btAddContract" runat="server" Text="添加合同" OnClick="BtAddContractClick" ValidationGroup="add" /></div>
</form>
</body>
</html>
