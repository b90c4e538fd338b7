<%@ Page Language="C#" AutoEventWireup="true" CodeBehind="CGEnterprise.aspx.cs" Inherits="Web.cg.admin.CGEnterprise" %>
<!DOCTYPE html>
<html>
<head id="Head1" runat="server"><meta charset="utf-8" /><title>供应商</title><link rel="stylesheet" href="/css/site.css" /></head>
<body>
<form id="form1" runat="server">
    <div>部门 <asp:DropDownList ID="DdlDepartment" runat="server" AutoPostBack="true" OnSelectedIndexChanged="DdlDepartment_SelectedIndexChanged" /></div>
    <asp:DataList ID="DataList1" runat="server" OnItemCommand="DataList1ItemCommand">
        <HeaderTemplate><b>供应商</b></HeaderTemplate>
        <ItemTemplate>
            <div>
                <asp:Label ID="lbId" runat="server" Text='<%# Eval("id") %>' Visible="false" />
                <b><%# Eval("company") %></b>（<%# Eval("department") %>）
                信用代码：<%# Eval("companyid") %>　授权签字人：<%# Eval("signatory") %>　联系人：<%# Eval("contacts") %>　电话：<%# Eval("tel") %>　邮箱：<%# Eval("email") %>　地址：<%# Eval("address") %>　开户银行：<%# Eval("bank") %>　账号：<%# Eval("bankid") %>
                <asp:LinkButton ID="lbDel" runat="server" CommandName="delete" Text="删除" CausesValidation="false" OnClientClick="return confirm('确定删除？');" />
            </div>
        </ItemTemplate>
    </asp:DataList>
</form>
</body>
</html>
