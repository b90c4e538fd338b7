<%@ Page Language="C#" AutoEventWireup="true" CodeBehind="LCode.aspx.cs" Inherits="Web.admin.LCode" %>
<!DOCTYPE html>
<html>
<head id="Head1" runat="server"><meta charset="utf-8" /><title>条码设置</title></head>
<body>
<form id="form1" runat="server">
<asp:GridView ID="GridView1" runat="server" AutoGenerateColumns="false" OnRowDeleting="GridView1RowDeleting" OnSelectedIndexChanging="GridView1SelectedIndexChanging" OnRowCreated="GridView1RowCreated">
    <Columns>
        <asp:BoundField DataField="codeorder" HeaderText="顺序" />
        <asp:BoundField DataField="codetype" HeaderText="类型" />
        <asp:BoundField DataField="codewidth" HeaderText="宽度" />
        <asp:BoundField DataField="fontsize" HeaderText="字号" />
        <asp:BoundField DataField="space" HeaderText="间距" />
        <asp:CommandField ShowSelectButton="true" SelectText="选择" ShowDeleteButton="true" DeleteText="删除" CausesValidation="false" />
    </Columns>
</asp:GridView>
<table>
    <tr><td>类型</td><td><asp:DropDownList ID="ddlCodeMod" runat="server"><asp:ListItem>条形码</asp:ListItem><asp:ListItem>二维码</asp:ListItem><asp:ListItem>信息标签</asp:ListItem></asp:DropDownList></td></tr>
    <tr><td>宽度</td><td><asp:TextBox ID="tbWidth" runat="server" />
        <asp:RegularExpressionValidator ID="RegularExpressionValidator2" runat="server" ControlToValidate="tbWidth" ValidationExpression="^[0-9]{1,4}$" Display="Dynamic" ErrorMessage="请填整数" />
        <asp:RequiredFieldValidator ID="RequiredFieldValidator10" runat="server" ControlToValidate="tbWidth" Display="Dynamic" ErrorMessage="必填" /></td></tr>
    <tr><td>字号</td><td><asp:TextBox ID="tbFontSize" runat="server" />
        <asp:RegularExpressionValidator ID="RegularExpressionValidator15" runat="server" ControlToValidate="tbFontSize" ValidationExpression="^[0-9]{1,3}$" Display="Dynamic" ErrorMessage="请填整数" />
        <asp:RequiredFieldValidator ID="RequiredFieldValidator11" runat="server" ControlToValidate="tbFontSize" Display="Dynamic" ErrorMessage="必填" /></td></tr>
    <tr><td>间距</td><td><asp:TextBox ID="tbSpace" runat="server" />
        <asp:RegularExpressionValidator ID="RegularExpressionValidator16" runat="server" ControlToValidate="tbSpace" ValidationExpression="^-?[0-9]{1,3}$" Display="Dynamic" ErrorMessage="请填整数" />
        <asp:RequiredFieldValidator ID="RequiredFieldValidator12" runat="server" ControlToValidate="tbSpace" Display="Dynamic" ErrorMessage="必填" /></td></tr>
    <tr><td>顺序</td><td><asp:TextBox ID="tbCodeorder" runat="server" />
        <asp:RegularExpressionValidator ID="RegularExpressionValidator1" runat="server" ControlToValidate="tbCodeorder" ValidationExpression="^[0-9]{1,3}$" Display="Dynamic" ErrorMessage="请填整数" />
        <asp:RequiredFieldValidator ID="RequiredFieldValidator1" runat="server" ControlToValidate="tbCodeorder" Display="Dynamic" ErrorMessage="必填" /></td></tr>
    <tr><td></td><td><asp:Button ID="BtCode" runat="server" Text="保存" OnClick="BtCodeClick" />
        <asp:Button ID="BtCodeView" runat="server" Text="打印预览" OnClick="BtCodeViewClick" CausesValidation="false" /></td></tr>
</table>
</form>
</body>
</html>
