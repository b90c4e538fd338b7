<%@ Page Language="C#" AutoEventWireup="true" CodeBehind="Quota.aspx.cs" Inherits="Web.cg.show.quota.Quota" %>
<!DOCTYPE html>
<html>
<head id="Head1" runat="server"><meta charset="utf-8" /><title>额度管理</title><link rel="stylesheet" href="/css/site.css" />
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
    <h3>额度管理　当前余额：<asp:Label ID="LbBalance" runat="server" /> 元</h3>
    <div>类型 <asp:DropDownList ID="ddlType" runat="server"><asp:ListItem Value="所有" /><asp:ListItem Value="额度增加" /><asp:ListItem Value="额度减少" /></asp:DropDownList>
        状态 <asp:DropDownList ID="ddlState" runat="server"><asp:ListItem Value="所有" /><asp:ListItem Value="已分配" /><asp:ListItem Value="完成" /></asp:DropDownList>
        部门 <asp:DropDownList ID="DdlDepartment" runat="server" />
        期间 <asp:DropDownList ID="ddlDate" runat="server"><asp:ListItem Value="近一个月" /><asp:ListItem Value="近三个月" /><asp:ListItem Value="近半年" /><asp:ListItem Value="近一年" /><asp:ListItem Value="所有" Selected="True" /></asp:DropDownList>
        或 <asp:TextBox ID="date1" runat="server" Width="90" /> 至 <asp:TextBox ID="date2" runat="server" Width="90" />
        项目 <asp:TextBox ID="tbApp" runat="server" />
        <asp:Button ID="btCha" runat="server" Text="查询" OnClick="BtChaClick" CausesValidation="false" />
        <input type="button" value="增加额度" onclick="doSubmit2();" /></div>
    <asp:GridView ID="GridView1" runat="server" AutoGenerateColumns="false" OnSelectedIndexChanging="GridView1SelectedIndexChanging" OnRowDataBound="GridView1RowDataBound" OnRowDeleting="GridView1RowDeleting" OnRowCreated="GridView1RowCreated">
        <Columns>
            <asp:BoundField DataField="id" HeaderText="id" />
            <asp:BoundField DataField="quotadate" HeaderText="日期" />
            <asp:BoundField DataField="money" HeaderText="金额" />
            <asp:BoundField DataField="department" HeaderText="部门" />
            <asp:BoundField DataField="appid" HeaderText="项目编号" />
            <asp:BoundField DataField="appname" HeaderText="项目名称" />
            <asp:BoundField DataField="note" HeaderText="备注" />
            <asp:TemplateField HeaderText="附件"><ItemTemplate><asp:LinkButton ID="LinkButton2" runat="server" CommandName="Delete" Text='<%# Eval("annex") %>' CausesValidation="false" /></ItemTemplate></asp:TemplateField>
            <asp:BoundField DataField="balance" HeaderText="余额" />
            <asp:BoundField DataField="state" HeaderText="状态" />
            <asp:BoundField DataField="manager" HeaderText="经办人" />
            <asp:TemplateField HeaderText="操作"><ItemTemplate><asp:LinkButton ID="LinkButton1" runat="server" CommandName="Select" Text="收回额度" Visible="false" CausesValidation="false" OnClientClick="return confirm('收回该笔已分配额度？');" /></ItemTemplate></asp:TemplateField>
        </Columns>
    </asp:GridView>
<div id="thisBG" runat="server" class="bg"></div>
<div id="showMask" runat="server" class="mask">
    <h4>增加额度</h4>
    <div>部门 <asp:DropDownList ID="DdlAddDepartment" runat="server" /></div>
    <div>金额 <asp:TextBox ID="TbMoney" runat="server" /><asp:RegularExpressionValidator ID="RegularExpressionValidator20" runat="server" ControlToValidate="TbMoney" ValidationGroup="add" ValidationExpression="^-?\d+(\.\d{1,2})?$" Display="Dynamic" ErrorMessage="金额为数字" /></div>
    <div>备注 <asp:TextBox ID="tbNote" runat="server" /><asp:RegularExpressionValidator ID="RegularExpressionValidator28" runat="server" ControlToValidate="tbNote" ValidationGroup="add" ValidationExpression="^[\s\S]{0,100}$" Display="Dynamic" ErrorMessage="不超过100字" /></div>
    <div>附件 <asp:FileUpload ID="FileUpload1" runat="server" /> <asp:Button ID="btUpload" runat="server" Text="上传" OnClick="BtUploadClick" CausesValidation="false" />
        <asp:Label ID="lbFileNameList" runat="server" Text="已上传：" Visible="false" /><asp:LinkButton ID="LinkButton1" runat="server" OnClick="LinkButton1Click" CausesValidation="false" />
        <asp:Button ID="btDel" runat="server" Text="删除附件" OnClick="BtDelClick" Visible="false" CausesValidation="false" /></div>
    <div><asp:Button ID="btAdd" runat="server" Text="确定" OnClick="BtAddClick" ValidationGroup="add" /> <input type="button" value="关闭" onclick="btnclose();" /></div>
</div>
<asp:Literal ID="Literal1" runat="server" />
</form>
</body>
</html>
