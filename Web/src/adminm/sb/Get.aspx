<%@ Page Language="C#" AutoEventWireup="true" CodeBehind="Get.aspx.cs" Inherits="Web.adminm.sb.Get" %>
<!DOCTYPE html>
<html>
<head id="Head1" runat="server"><meta charset="utf-8" /><meta name="viewport" content="width=device-width, initial-scale=1" /><title>耗材领用</title><link rel="stylesheet" href="/css/site.css" />
<style>.item { border-bottom: 1px solid #ccc; padding: 4px 0; }</style>
</head>
<body>
<form id="fom" runat="server" defaultbutton="tijiao">
<div>
    <asp:ImageButton ID="imgBHome" runat="server" ImageUrl="/images/blank.gif" AlternateText="主页" OnClick="ImgBHomeClick" CausesValidation="false" />
    <asp:Label ID="lbbiaoti" runat="server" Text="耗材领用" />
    <asp:ImageButton ID="imgBExit" runat="server" ImageUrl="/images/blank.gif" AlternateText="退出" OnClick="ImgBExitClick" CausesValidation="false" />
    <a href="/adminm/sb/Main.aspx">设备借还菜单</a>
</div>
<div>
    <asp:TextBox ID="tbStaff" runat="server" placeholder="人员编号/电话/智能卡/邮箱" />
    <asp:Button ID="tijiao" runat="server" Text="确定" OnClick="TijiaoClick" ValidationGroup="sel" />
    <asp:RequiredFieldValidator ID="RequiredFieldValidator9" runat="server" ControlToValidate="tbStaff" ValidationGroup="sel" Display="Dynamic" ErrorMessage="请输入" />
    <asp:Label ID="lbMessage" runat="server" ForeColor="Red" />
</div>
<div><asp:Label ID="lbStaffnumber0" runat="server" /><asp:Label ID="lbStaffnumber" runat="server" /> <asp:Label ID="lbStaffname" runat="server" /><asp:Label ID="lbDeviceNumber" runat="server" Style="display:none" /></div>
<asp:Panel ID="Panel1" runat="server" Visible="false">
    <asp:DataList ID="DataList1" runat="server" OnItemCommand="DataList1ItemCommand">
        <ItemTemplate><div class="item"><asp:Label ID="lbId" runat="server" Visible="false" Text='<%# Eval("id") %>' />
            <%# Eval("devicenumber") %> <%# Eval("devicename") %> <%# Eval("type") %>，数量：<%# Eval("getnumber") %> <%# Eval("unit") %>
            <asp:LinkButton ID="lbtDel" runat="server" CommandName="del" Text="取消" CausesValidation="false" />
        </div></ItemTemplate>
    </asp:DataList>
    <asp:Button ID="btLend" runat="server" Text="领用" OnClick="BtLendClick" CausesValidation="false" />
</asp:Panel>
<asp:Panel ID="Panel2" runat="server" Visible="false">
    <div>凭证：<asp:Label ID="lbIouid" runat="server" /> 领用人：<asp:Label ID="lbLenderid" runat="server" /> <asp:Label ID="lbLender" runat="server" /> 办理人：<asp:Label ID="lbManaer" runat="server" /></div>
    <asp:DataList ID="DataList2" runat="server">
        <ItemTemplate><div class="item"><%# Eval("devicenumber") %> <%# Eval("devicename") %> <%# Eval("type") %>，数量：<%# Eval("getnumber") %> <%# Eval("unit") %>，时间：<%# Eval("getdate") %></div></ItemTemplate>
    </asp:DataList>
    <asp:Button ID="btnBack" runat="server" Text="完成" OnClick="BtnBackClick" CausesValidation="false" />
</asp:Panel>
</form>
</body>
</html>
