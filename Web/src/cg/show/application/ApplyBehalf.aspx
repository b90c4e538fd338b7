<%@ Page Language="C#" AutoEventWireup="true" CodeBehind="ApplyBehalf.aspx.cs" Inherits="Web.cg.show.application.ApplyBehalf" %>
<!DOCTYPE html>
<html>
<head id="Head1" runat="server"><meta charset="utf-8" /><title>代部门申请</title><link rel="stylesheet" href="/css/site.css" />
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
<div id="zong" runat="server">
    <h3>代部门申请</h3>
    <asp:Panel ID="pnApp" runat="server">
        申请部门 <asp:DropDownList ID="DdlDepartment" runat="server" />
        项目名称 <asp:TextBox ID="tbTitle" runat="server" MaxLength="100" Width="300" />
        <asp:Button ID="btAddList" runat="server" Text="下一步" OnClick="BtAddListClick" ValidationGroup="title" />
        <asp:RequiredFieldValidator ID="RequiredFieldValidator9" runat="server" ControlToValidate="tbTitle" ValidationGroup="title" Display="Dynamic" ErrorMessage="请填写项目名称" />
    </asp:Panel>
    <asp:Panel ID="pnList" runat="server" Visible="false">
        <div>申请编号：<asp:Label ID="lbIouid" runat="server" />　项目名称：<asp:Label ID="lbTitle" runat="server" /></div>
        <div>预估金额：<asp:Label ID="lbCount" runat="server" Text="0" /> 元（<asp:Label ID="lbNumChinese" runat="server" />）</div>
        <div>附件：<asp:FileUpload ID="FileUpload1" runat="server" /> <asp:Button ID="btUpload" runat="server" Text="上传" OnClick="BtUploadClick" CausesValidation="false" />
        <asp:Label ID="lbFileNameList" runat="server" Text="附件（勾选保留）：" Visible="false" />
        <asp:CheckBoxList ID="cblFileList" runat="server" RepeatDirection="Horizontal" /></div>
        <asp:GridView ID="gvList" runat="server" AutoGenerateColumns="false" OnRowDeleting="GvListRowDeleting" OnRowCreated="GvListRowCreated" EmptyDataText="请添加采购清单">
            <Columns>
                <asp:BoundField DataField="id" HeaderText="id" />
                <asp:BoundField DataField="project" HeaderText="名称及规格" />
                <asp:BoundField DataField="number" HeaderText="数量" />
                <asp:BoundField DataField="unit" HeaderText="单位" />
                <asp:BoundField DataField="price" HeaderText="单价" />
                <asp:BoundField DataField="total" HeaderText="合计" />
                <asp:BoundField DataField="user" HeaderText="使用人" />
                <asp:TemplateField HeaderText="删除"><ItemTemplate><asp:LinkButton ID="lbDel" runat="server" CommandName="Delete" Text="删除" CausesValidation="false" OnClientClick="return confirm('删除该条目？');" /></ItemTemplate></asp:TemplateField>
            </Columns>
        </asp:GridView>
        <asp:Button ID="btAdd" runat="server" Text="添加清单" OnClick="BtAddClick" CausesValidation="false" />
        <asp:Button ID="btCheck" runat="server" Text="提交申请" OnClick="BtCheckClick" CausesValidation="false" Visible="false" OnClientClick="return confirm('提交后不能修改，确定提交？');" />
    </asp:Panel>
</div>
<div id="thisBG" runat="server" class="bg"></div>
<div id="showMask" runat="server" class="mask">
    <h4>添加清单 <asp:Label ID="lbEditId" runat="server" Style="display:none" /></h4>
    <table>
        <tr><td>名称及规格</td><td><asp:TextBox ID="tbProject" runat="server" /><asp:RequiredFieldValidator ID="RequiredFieldValidator1" runat="server" ControlToValidate="tbProject" ValidationGroup="item" Display="Dynamic" ErrorMessage="请填写名称" /></td></tr>
        <tr><td>数量</td><td><asp:TextBox ID="tbNumber" runat="server" /> <asp:DropDownList ID="ddlUnit" runat="server" />
            <asp:RequiredFieldValidator ID="RequiredFieldValidator2" runat="server" ControlToValidate="tbNumber" ValidationGroup="item" Display="Dynamic" ErrorMessage="请填写数量" />
            <asp:RegularExpressionValidator ID="RegularExpressionValidator17" runat="server" ControlToValidate="tbNumber" ValidationGroup="item" ValidationExpression="^\d+(\.\d{1,2})?$" Display="Dynamic" ErrorMessage="数量为数字" /></td></tr>
        <tr><td>单价（元）</td><td><asp:TextBox ID="tbPrice" runat="server" />
            <asp:RequiredFieldValidator ID="RequiredFieldValidator4" runat="server" ControlToValidate="tbPrice" ValidationGroup="item" Display="Dynamic" ErrorMessage="请填写单价" />
            <asp:RegularExpressionValidator ID="RegularExpressionValidator1" runat="server" ControlToValidate="tbPrice" ValidationGroup="item" ValidationExpression="^\d+(\.\d{1,2})?$" Display="Dynamic" ErrorMessage="单价为数字" /></td></tr>
        <tr><td>使用人</td><td><asp:TextBox ID="tbUser" runat="server" /></td></tr>
        <tr><td></td><td><asp:Button ID="btTijiao" runat="server" Text="确定" OnClick="BtTijiaoClick" ValidationGroup="item" /> <input type="button" value="关闭" onclick="btnclose();" /></td></tr>
    </table>
</div>
<asp:Literal ID="Literal1" runat="server" />
</form>
</body>
</html>
