<%@ Page Language="C#" AutoEventWireup="true" CodeBehind="Quota.aspx.cs" Inherits="Web.zb.show.quota.Quota" %>
<!DOCTYPE html>
<html>
<head id="Head1" runat="server"><meta charset="utf-8" /><title>指标文件</title><link rel="stylesheet" href="/css/site.css" />
<style>
    #thisBG { display: none; position: fixed; left: 0; top: 0; width: 100%; height: 100%; background: #000; opacity: .3; }
    #showMask { display: none; position: absolute; left: 10%; top: 40px; width: 80%; background: #fff; border: 1px solid #889; padding: 12px; }
</style>
<script>
    function doSubmit2() { document.getElementById('thisBG').style.display = 'block'; document.getElementById('showMask').style.display = 'block'; }
    function btnclose() { document.getElementById('thisBG').style.display = 'none'; document.getElementById('showMask').style.display = 'none'; }
</script>
</head>
<body>
<form id="fom" runat="server">
<h4>指标文件</h4>
<div>
    <asp:LinkButton ID="linklist" runat="server" Text="新建指标文件" OnClick="LinkListAddClick" CausesValidation="false" />
    年度 <asp:DropDownList ID="ddlYears" runat="server" AutoPostBack="true" OnSelectedIndexChanged="DdlYearsSelectedIndexChanged" />
    <asp:Button ID="btExcel" runat="server" Text="导出Excel" OnClick="BtExcelClick" CausesValidation="false" />
</div>
<div id="divSearch" runat="server" visible="false">在结果中查找 <asp:TextBox ID="tbSearch" runat="server" /> <asp:Button ID="btSearch" runat="server" Text="查找" OnClick="BtSearchClick" CausesValidation="false" /></div>
<asp:GridView ID="GridView1" runat="server" AutoGenerateColumns="false" OnRowDataBound="GridView1RowDataBound" OnRowCreated="GridView1RowCreated" OnRowCommand="GridView1RowCommand">
    <Columns>
        <asp:TemplateField HeaderText="操作"><ItemTemplate>
            <asp:LinkButton ID="lbtEdit" runat="server" CommandName="xiugai" CommandArgument='<%# Eval("编号") %>' Text="修改" CausesValidation="false" />
            <asp:LinkButton ID="lbtSet" runat="server" CommandName="fenpei" CommandArgument='<%# Eval("编号") %>' Text="分配" CausesValidation="false" />
        </ItemTemplate></asp:TemplateField>
        <asp:BoundField DataField="编号" HeaderText="编号" />
        <asp:BoundField DataField="项目名称" HeaderText="项目名称" />
        <asp:BoundField DataField="金额" HeaderText="金额" />
        <asp:BoundField DataField="备注" HeaderText="备注" />
        <asp:BoundField DataField="管理员" HeaderText="管理员" />
        <asp:BoundField DataField="时间" HeaderText="时间" />
    </Columns>
</asp:GridView>
<div id="thisBG" runat="server"></div>
<div id="showMask" runat="server">
    <p>编号 <asp:Label ID="LbIouId" runat="server" /> 已分配 <asp:Label ID="LbMoney" runat="server" /> 元</p>
    <p>项目名称 <asp:TextBox ID="tbTitle" runat="server" Width="300" />
        <asp:RequiredFieldValidator ID="RequiredFieldValidator2" runat="server" ControlToValidate="tbTitle" ValidationGroup="edit" Display="Dynamic" ErrorMessage="*" /></p>
    <p>金额 <asp:TextBox ID="TbMoney" runat="server" />
        <asp:RequiredFieldValidator ID="RequiredFieldValidator1" runat="server" ControlToValidate="TbMoney" ValidationGroup="edit" Display="Dynamic" ErrorMessage="*" />
        <asp:RegularExpressionValidator ID="RegularExpressionValidator1" runat="server" ControlToValidate="TbMoney" ValidationExpression="^\d+(\.\d{1,2})?$" ValidationGroup="edit" Display="Dynamic" ErrorMessage="请填写数字" /></p>
    <p>备注 <asp:TextBox ID="TbNote" runat="server" TextMode="MultiLine" Rows="3" Columns="50" /></p>
    <asp:Button ID="BtEdit" runat="server" Text="保存" OnClick="BtEditClick" ValidationGroup="edit" />
    <asp:Button ID="btDel" runat="server" Text="删除" OnClick="BtDelClick" CausesValidation="false" OnClientClick="return confirm('删除该指标文件？');" />
    <asp:Button ID="BtC" runat="server" Text="关闭" OnClick="BtCClick" CausesValidation="false" />
</div>
<asp:Literal ID="Literal1" runat="server" />
</form>
</body>
</html>
