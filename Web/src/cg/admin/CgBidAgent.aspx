<%@ Page Language="C#" AutoEventWireup="true" CodeBehind="CgBidAgent.aspx.cs" Inherits="Web.cg.admin.CgBidAgent" %>
<!DOCTYPE html>
<html>
<head id="Head1" runat="server"><meta charset="utf-8" /><title>招标代理</title><link rel="stylesheet" href="/css/site.css" />
<style>
    #showMask { display: none; position: absolute; top: 40px; left: 40px; background: #fff; border: 1px solid #999; padding: 10px; z-index: 10; }
    #thisBG { display: none; position: fixed; top: 0; left: 0; width: 100%; height: 100%; background: #000; opacity: .3; z-index: 9; }
</style>
<script type="text/javascript">
    function doSubmit2() { document.getElementById('thisBG').style.display = 'block'; document.getElementById('showMask').style.display = 'block'; }
    function btnclose() { document.getElementById('thisBG').style.display = 'none'; document.getElementById('showMask').style.display = 'none'; }
</script>
</head>
<body>
<form id="form1" runat="server">
    <div class="nav">
        <asp:HyperLink ID="HyperLink1" runat="server" NavigateUrl="/cg/admin/CgBidAgent.aspx" Text="招标代理" />
        <asp:HyperLink ID="HyperLink2" runat="server" NavigateUrl="/cg/admin/CgBidAgentDep.aspx" Text="部门招标代理" />
    </div>
    <div>
        <asp:RadioButtonList ID="RadioButtonList1" runat="server" RepeatDirection="Horizontal" AutoPostBack="true" OnSelectedIndexChanged="RadioButtonList1_SelectedIndexChanged">
            <asp:ListItem Text="所有" Selected="True" />
            <asp:ListItem Text="审核通过" />
            <asp:ListItem Text="待审核" />
        </asp:RadioButtonList>
    </div>
    <asp:GridView ID="gvBidagent" runat="server" AutoGenerateColumns="false" OnRowDeleting="GvBidagentRowDeleting" OnRowDataBound="GvRowDataBound" OnRowCreated="GvBidAgentRowCreated" OnSelectedIndexChanging="GvBidAgentSelectedIndexChanging" EmptyDataText="暂无招标代理">
        <Columns>
            <asp:BoundField DataField="id" HeaderText="id" />
            <asp:BoundField DataField="company" HeaderText="机构名称" />
            <asp:BoundField DataField="companyid" HeaderText="信用代码" />
            <asp:BoundField DataField="legalrepresentative" HeaderText="法人代表" />
            <asp:BoundField DataField="contacts" HeaderText="联系人" />
            <asp:BoundField DataField="tel" HeaderText="电话" />
            <asp:BoundField DataField="email" HeaderText="邮箱" />
            <asp:BoundField DataField="state" HeaderText="状态" />
            <asp:TemplateField HeaderText="编辑"><ItemTemplate><asp:LinkButton ID="lbSelect" runat="server" CommandName="Select" Text="编辑" CausesValidation="false" /></ItemTemplate></asp:TemplateField>
            <asp:TemplateField HeaderText="删除"><ItemTemplate><asp:LinkButton ID="lbDel" runat="server" CommandName="Delete" Text="删除" CausesValidation="false" OnClientClick="return confirm('删除该代理机构？');" /></ItemTemplate></asp:TemplateField>
        </Columns>
    </asp:GridView>
    <h4>新增招标代理</h4>
    <table>
        <tr><td>机构名称</td><td><asp:TextBox ID="tbCompany" runat="server" /><asp:RequiredFieldValidator ID="RequiredFieldValidator1" runat="server" ControlToValidate="tbCompany" ValidationGroup="add" Display="Dynamic" ErrorMessage="请输入机构名称" /></td></tr>
        <tr><td>信用代码</td><td><asp:TextBox ID="tbCompanyid" runat="server" /><asp:RequiredFieldValidator ID="RequiredFieldValidator3" runat="server" ControlToValidate="tbCompanyid" ValidationGroup="add" Display="Dynamic" ErrorMessage="请输入信用代码" /></td></tr>
        <tr><td>法人代表</td><td><asp:TextBox ID="tbLegalrepresentative" runat="server" /></td></tr>
        <tr><td>联系人</td><td><asp:TextBox ID="tbContacts" runat="server" /></td></tr>
        <tr><td>地址</td><td><asp:TextBox ID="tbAddress" runat="server" /></td></tr>
        <tr><td>电话</td><td><asp:TextBox ID="tbTel" runat="server" /><asp:RegularExpressionValidator ID="RegularExpressionValidator2" runat="server" ControlToValidate="tbTel" ValidationGroup="add" ValidationExpression="^[0-9\-+() ]{5,20}$" Display="Dynamic" ErrorMessage="电话格式有误" /></td></tr>
        <tr><td>邮箱</td><td><asp:TextBox ID="tbEmail" runat="server" /><asp:RegularExpressionValidator ID="RegularExpressionValidator3" runat="server" ControlToValidate="tbEmail" ValidationGroup="add" ValidationExpression="^[\w.\-]+@[\w\-]+(\.[\w\-]+)+$" Display="Dynamic" ErrorMessage="邮箱格式有误" /></td></tr>
        <tr><td>开户银行</td><td><asp:TextBox ID="tbBank" runat="server" /></td></tr>
        <tr><td>银行账号</td><td><asp:TextBox ID="tbBankid" runat="server" /></td></tr>
        <tr><td></td><td><asp:Button ID="btAddBidagent" runat="server" Text="添加" OnClick="BtAddBidagentClick" ValidationGroup="add" /></td></tr>
    </table>
    <div id="thisBG" runat="server" clientidmode="Static"></div>
    <div id="showMask" runat="server" clientidmode="Static">
        <h4>修改招标代理 <asp:Label ID="lbEditId" runat="server" Style="display:none" /></h4>
        <table>
            <tr><td>机构名称</td><td><asp:TextBox ID="tbCompanyEdit" runat="server" /><asp:RequiredFieldValidator ID="RequiredFieldValidator2" runat="server" ControlToValidate="tbCompanyEdit" ValidationGroup="edit" Display="Dynamic" ErrorMessage="请输入机构名称" /></td></tr>
            <tr><td>信用代码</td><td><asp:TextBox ID="tbCompanyidEdit" runat="server" /></td></tr>
            <tr><td>法人代表</td><td><asp:TextBox ID="tbLegalrepresentativeEdit" runat="server" /></td></tr>
            <tr><td>联系人</td><td><asp:TextBox ID="tbContactsEdit" runat="server" /></td></tr>
            <tr><td>地址</td><td><asp:TextBox ID="tbAddressEdit" runat="server" /></td></tr>
            <tr><td>电话</td><td><asp:TextBox ID="tbTelEdit" runat="server" /><asp:RegularExpressionValidator ID="RegularExpressionValidator9" runat="server" ControlToValidate="tbTelEdit" ValidationGroup="edit" ValidationExpression="^[0-9\-+() ]{5,20}$" Display="Dynamic" ErrorMessage="电话格式有误" /></td></tr>
            <tr><td>邮箱</td><td><asp:TextBox ID="tbEmailEdit" runat="server" /><asp:RegularExpressionValidator ID="RegularExpressionValidator10" runat="server" ControlToValidate="tbEmailEdit" ValidationGroup="edit" ValidationExpression="^[\w.\-]+@[\w\-]+(\.[\w\-]+)+$" Display="Dynamic" ErrorMessage="邮箱格式有误" /></td></tr>
            <tr><td>开户银行</td><td><asp:TextBox ID="tbBankEdit" runat="server" /></td></tr>
            <tr><td>银行账号</td><td><asp:TextBox ID="tbBankidEdit" runat="server" /></td></tr>
            <tr><td></td><td><asp:Button ID="btEdit" runat="server" Text="保存" OnClick="BtEditClick" ValidationGroup="edit" /> <input type="button" value="关闭" onclick="btnclose();" /></td></tr>
        </table>
    </div>
    <asp:Literal ID="Literal1" runat="server" />
</form>
</body>
</html>
