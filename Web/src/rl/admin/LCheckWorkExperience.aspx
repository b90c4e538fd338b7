<%@ Page Language="C#" AutoEventWireup="true" CodeBehind="LCheckWorkExperience.aspx.cs" Inherits="Web.rl.admin.LCheckWorkExperience" %>
<!DOCTYPE html>
<html>
<head id="Head1" runat="server"><meta charset="utf-8" /><title>工作经历审核</title></head>
<body>
<form id="form1" runat="server">
<div><asp:LinkButton ID="lbtjiben" runat="server" Text="档案修改审核" OnClick="LbtJibenClick" CausesValidation="false" /> |
    <asp:LinkButton ID="lbtkaohe" runat="server" Text="考核记录审核" OnClick="LbtKaoheClick" CausesValidation="false" /> |
    <asp:LinkButton ID="linkjianli" runat="server" Text="工作经历审核" OnClick="LbtJianliClick" CausesValidation="false" /></div>
<h4>工作经历审核</h4>
<div> 所属机构 <asp:DropDownList ID="ddlDepartment" runat="server" /> 人员编号/姓名 <asp:TextBox ID="tbStaff" runat="server" /><asp:RegularExpressionValidator ID="RegularExpressionValidator4" runat="server" ControlToValidate="tbStaff" ValidationExpression="^[^&lt;&gt;']*$" Display="Dynamic" ErrorMessage="含有不允许的字符" ValidationGroup="q1" /> <asp:Button ID="btQuery1" runat="server" Text="查询未审核" OnClick="BtnQueryClick" ValidationGroup="q1" /> <asp:Label ID="lbRowscountview" runat="server" /></div>
<div id="divstaff" runat="server" visible="false">
<asp:GridView ID="GridView3" runat="server" AutoGenerateColumns="false" OnRowCreated="GridView3_RowCreated">
    <Columns>
        <asp:BoundField DataField="staffnumber" HeaderText="人员编号" />
        <asp:BoundField DataField="staffname" HeaderText="姓名" />
        <asp:BoundField DataField="datestar" HeaderText="开始年月" />
        <asp:BoundField DataField="dateend" HeaderText="结束年月" />
        <asp:BoundField DataField="workplace" HeaderText="工作单位" />
        <asp:BoundField DataField="post" HeaderText="职务" />
        <asp:BoundField DataField="remark" HeaderText="备注" />
        <asp:BoundField DataField="edittime" HeaderText="提交时间" />
    </Columns>
</asp:GridView>
    <asp:Button ID="btChecked" runat="server" Text="审核通过" OnClick="BtCheckedClick" CausesValidation="false" />
    未通过原因 <asp:TextBox ID="tbNotChecked" runat="server" /> <asp:Button ID="btNotChecked" runat="server" Text="审核未通过" OnClick="BtNotCheckedClick" CausesValidation="false" />
</div>
<table id="table1" runat="server"><tr><td>
<asp:GridView ID="GridView1" runat="server" AutoGenerateColumns="false" OnRowDeleting="GridView1RowDeleting" OnSelectedIndexChanging="GridView1SelectedIndexChanging">
    <Columns>
        <asp:TemplateField>
            <HeaderTemplate><asp:CheckBox ID="CheckBox2" runat="server" AutoPostBack="true" OnCheckedChanged="CheckBox2CheckedChanged" Text="全选" /></HeaderTemplate>
            <ItemTemplate><asp:CheckBox ID="CheckBox1" runat="server" /></ItemTemplate>
        </asp:TemplateField>
        <asp:TemplateField HeaderText="审核"><ItemTemplate><asp:LinkButton ID="lbtSelect" runat="server" CommandName="Select" Text="审核" CausesValidation="false" /></ItemTemplate></asp:TemplateField>
        <asp:BoundField DataField="staffnumber" HeaderText="人员编号" />
        <asp:BoundField DataField="staffname" HeaderText="姓名" />
        <asp:BoundField DataField="department" HeaderText="所属机构" />
        <asp:BoundField DataField="edittime" HeaderText="提交时间" />
        <asp:BoundField DataField="checked" HeaderText="状态" />
        <asp:TemplateField HeaderText="删除"><ItemTemplate><asp:LinkButton ID="lbtDel" runat="server" CommandName="Delete" Text="删除" CausesValidation="false" OnClientClick="return confirm('删除该记录？');" /></ItemTemplate></asp:TemplateField>
    </Columns>
</asp:GridView>
<asp:Button ID="btChecded" runat="server" Text="选中人员审核通过" OnClick="BtChecdedClick" Visible="false" CausesValidation="false" /> <asp:Button ID="btDel" runat="server" Text="删除选中人员的申请" OnClick="BtDelClick" Visible="false" CausesValidation="false" OnClientClick="return confirm('删除选中的记录？');" />
</td></tr></table>
<table id="table3" runat="server"><tr><td>
<h4>已审核记录</h4>
<div>所属机构 <asp:DropDownList ID="ddlDepartment2" runat="server" /> 人员编号/姓名 <asp:TextBox ID="tbStaff2" runat="server" /><asp:RegularExpressionValidator ID="RegularExpressionValidator3" runat="server" ControlToValidate="tbStaff2" ValidationExpression="^[^&lt;&gt;']*$" Display="Dynamic" ErrorMessage="含有不允许的字符" ValidationGroup="q2" />
    <asp:RadioButtonList ID="rbl1" runat="server" RepeatDirection="Horizontal" RepeatLayout="Flow"><asp:ListItem Selected="True">审核通过</asp:ListItem><asp:ListItem>审核未通过</asp:ListItem></asp:RadioButtonList> <asp:Button ID="btQuery2" runat="server" Text="查询" OnClick="BtnQuery2Click" ValidationGroup="q2" /> <asp:Label ID="lbRowscountview2" runat="server" /></div>
<asp:GridView ID="GridView2" runat="server" AutoGenerateColumns="false" OnRowDeleting="GridView2RowDeleting" OnRowCreated="GridView2RowCreated">
    <Columns>
        <asp:TemplateField>
            <HeaderTemplate><asp:CheckBox ID="CheckBox4" runat="server" AutoPostBack="true" OnCheckedChanged="CheckBox4_CheckedChanged" Text="全选" /></HeaderTemplate>
            <ItemTemplate><asp:CheckBox ID="CheckBox3" runat="server" /></ItemTemplate>
        </asp:TemplateField>
        <asp:BoundField DataField="staffnumber" HeaderText="人员编号" />
        <asp:BoundField DataField="staffname" HeaderText="姓名" />
        <asp:BoundField DataField="department" HeaderText="所属机构" />
        <asp:BoundField DataField="datestar" HeaderText="开始年月" />
        <asp:BoundField DataField="dateend" HeaderText="结束年月" />
        <asp:BoundField DataField="workplace" HeaderText="工作单位" />
        <asp:BoundField DataField="post" HeaderText="职务" />
        <asp:BoundField DataField="checked" HeaderText="审核结果" />
        <asp:BoundField DataField="id" HeaderText="id" />
        <asp:TemplateField HeaderText="删除"><ItemTemplate><asp:LinkButton ID="lbtDel" runat="server" CommandName="Delete" Text="删除" CausesValidation="false" OnClientClick="return confirm('删除该记录？');" /></ItemTemplate></asp:TemplateField>
    </Columns>
</asp:GridView>
<asp:Button ID="btDel2" runat="server" Text="删除选中记录" OnClick="BtDel2Click" Visible="false" CausesValidation="false" OnClientClick="return confirm('删除选中的记录？');" />
</td></tr></table>
</form>
</body>
</html>
