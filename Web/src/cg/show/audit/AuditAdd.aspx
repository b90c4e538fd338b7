<%@ Page Language="C#" AutoEventWireup="true" CodeBehind="AuditAdd.aspx.cs" Inherits="Web.cg.show.audit.AuditAdd" %>
<!DOCTYPE html>
<html>
<head id="Head1" runat="server"><meta charset="utf-8" /><title>审计</title><link rel="stylesheet" href="/css/site.css" />
<style>
    .mask { display: none; position: absolute; top: 40px; left: 40px; background: #fff; border: 1px solid #999; padding: 10px; z-index: 10; }
    .bg { display: none; position: fixed; top: 0; left: 0; width: 100%; height: 100%; background: #000; opacity: .3; z-index: 9; }
</style>
<script type="text/javascript">
    function doSubmit2() { document.getElementById('thisBG').style.display = 'block'; document.getElementById('showMask').style.display = 'block'; }
    function btnclose() { document.getElementById('thisBG').style.display = 'none'; document.getElementById('showMask').style.display = 'none'; }
</script></head>
<body>
<form id="fom" runat="server">
    <h3>待登记审计结果的合同</h3>
    <asp:GridView ID="gvShow" runat="server" AutoGenerateColumns="false" OnRowDataBound="GvShowRowDataBound" OnRowCreated="GvShowRowCreated" OnSelectedIndexChanging="GvShowSelectedIndexChanging">
        <Columns>
            <asp:BoundField DataField="conid" HeaderText="编号" />
            <asp:BoundField DataField="conname" HeaderText="合同名称" />
            <asp:BoundField DataField="price" HeaderText="合同金额" />
            <asp:BoundField DataField="state" HeaderText="状态" />
            <asp:BoundField DataField="company" HeaderText="供应商" />
            <asp:ButtonField CommandName="Select" Text="登记审计" />
        </Columns>
    </asp:GridView>
<div id="thisBG" runat="server" class="bg"></div>
<div id="showMask" runat="server" class="mask">
    <table id="tablelist" runat="server" visible="false">
        <tr><td>项目</td><td><asp:Label ID="lbTitle" runat="server" />（<asp:Label ID="LbAppIouid" runat="server" />） <asp:Label ID="lbEditId" runat="server" Style="display:none" /></td></tr>
        <tr><td>状态</td><td><asp:Label ID="LbState" runat="server" /></td></tr>
        <tr><td>合同金额</td><td><asp:Label ID="LbConPrice" runat="server" />　结算金额：<asp:Label ID="LbFinalprice" runat="server" /></td></tr>
        <tr><td>审计金额</td><td><asp:TextBox ID="TbAuditprice" runat="server" /></td></tr>
        <tr><td>审计报告</td><td><asp:FileUpload ID="FileUpload1" runat="server" /> <asp:Button ID="btUpload" runat="server" Text="上传" OnClick="BtUploadClick" CausesValidation="false" />
            <asp:Label ID="lbFileNameList" runat="server" /><asp:LinkButton ID="LinkButton1" runat="server" OnClick="LinkButton1Click" CausesValidation="false" />
            <asp:Button ID="btDel" runat="server" Text="删除" OnClick="BtDelClick" Visible="false" CausesValidation="false" /></td></tr>
        <tr><td>审计日期</td><td><asp:TextBox ID="TbAuditDate" runat="server" /><asp:RegularExpressionValidator ID="RegularExpressionValidator35" runat="server" ControlToValidate="TbAuditDate" ValidationGroup="audit" ValidationExpression="^\d{4}-\d{1,2}-\d{1,2}$" Display="Dynamic" ErrorMessage="日期格式为 2024-01-31" /></td></tr>
        <tr><td></td><td><asp:Button ID="btAddNotice" runat="server" Text="保存" OnClick="BtAddNoticeClick" ValidationGroup="audit" /> <input type="button" value="关闭" onclick="btnclose();" /></td></tr>
    </table>
</div>
<asp:Literal ID="Literal1" runat="server" />
</form>
</body>
</html>
