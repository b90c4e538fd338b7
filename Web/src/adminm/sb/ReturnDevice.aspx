<%@ Page Language="C#" AutoEventWireup="true" CodeBehind="ReturnDevice.aspx.cs" Inherits="Web.adminm.sb.ReturnDevice" %>
<!DOCTYPE html>
<html>
<head id="Head1" runat="server"><meta charset="utf-8" /><meta name="viewport" content="width=device-width, initial-scale=1" /><title>设备归还（按设备）</title><link rel="stylesheet" href="/css/site.css" />
<style>.item { border-bottom: 1px solid #ccc; padding: 4px 0; }</style>
</head>
<body>
<form id="fom" runat="server" defaultbutton="tijiao">
<div>
    <asp:ImageButton ID="imgBHome" runat="server" ImageUrl="/images/blank.gif" AlternateText="主页" OnClick="ImgBHomeClick" CausesValidation="false" />
    <asp:Label ID="lbbiaoti" runat="server" Text="设备归还（按设备）" />
    <asp:ImageButton ID="imgBExit" runat="server" ImageUrl="/images/blank.gif" AlternateText="退出" OnClick="ImgBExitClick" CausesValidation="false" />
    <a href="/adminm/sb/Main.aspx">设备借还菜单</a>
</div>
<div><asp:HyperLink ID="HyperLink1" runat="server" NavigateUrl="Return.aspx" Text="按人员归还" /> | <asp:HyperLink ID="HyperLink2" runat="server" NavigateUrl="ReturnDevice.aspx" Text="按设备归还" /></div>
<div>
    <asp:TextBox ID="tbStaff" runat="server" placeholder="设备编号" />
    <asp:Button ID="tijiao" runat="server" Text="查询" OnClick="TijiaoClick" ValidationGroup="sel" />
    <asp:RequiredFieldValidator ID="RequiredFieldValidator9" runat="server" ControlToValidate="tbStaff" ValidationGroup="sel" Display="Dynamic" ErrorMessage="请输入" />
    <asp:Label ID="lbMessage" runat="server" ForeColor="Red" />
</div>
<div><asp:Label ID="lbStaffnumber0" runat="server" /><asp:Label ID="lbStaffnumber" runat="server" /> <asp:Label ID="lbStaffname" runat="server" /><asp:Label ID="lbDeviceNumber" runat="server" Style="display:none" />
    <asp:LinkButton ID="lbnPreReturn" runat="server" Text="查看待还清单" OnClick="LbnPreReturnClick" Visible="false" CausesValidation="false" /></div>
<asp:DataList ID="DataList1" runat="server" OnItemCommand="DataList1ItemCommand">
    <ItemTemplate><div class="item">
        <asp:Label ID="lbDevicenumber" runat="server" Text='<%# Eval("devicenumber") %>' /> <%# Eval("devicename") %> <%# Eval("type") %><br />
        借用：<%# Eval("lendnumber") %>，已还：<%# Eval("returnnumber") %> <%# Eval("unit") %>，应还：<%# Eval("plansreturndate") %>
        <asp:LinkButton ID="lbtReturn" runat="server" CommandName="return" Text="归还一件" CausesValidation="false" />
    </div></ItemTemplate>
</asp:DataList>
<asp:Panel ID="plPreReturn" runat="server" Visible="false">
    待还清单：
    <asp:DataList ID="dlPreReturn" runat="server" OnItemCommand="DlPreReturntemCommand">
        <ItemTemplate><div class="item">
            <asp:Label ID="Label1" runat="server" Visible="false" Text='<%# Eval("lendid") %>' />
            <%# Eval("devicenumber") %> <%# Eval("devicename") %>，数量：<%# Eval("returnnumber") %> <%# Eval("unit") %>
            <asp:LinkButton ID="lbtDel" runat="server" CommandName="del" Text="删除" CausesValidation="false" />
        </div></ItemTemplate>
    </asp:DataList>
    <asp:Button ID="btRetrun" runat="server" Text="确认归还" OnClick="BtRetrunClick" CausesValidation="false" />
    <asp:Button ID="Button1" runat="server" Text="继续扫描" OnClick="BtnBackClick" CausesValidation="false" />
</asp:Panel>
<asp:Panel ID="plReturned" runat="server" Visible="false">
    <div>归还凭证：<asp:Label ID="lbIouid" runat="server" /> 借用人：<asp:Label ID="lbLenderid" runat="server" /> <asp:Label ID="lbLender" runat="server" /> 接收人：<asp:Label ID="lbManaer" runat="server" /></div>
    <asp:DataList ID="DataList2" runat="server">
        <ItemTemplate><div class="item"><%# Eval("devicenumber") %> <%# Eval("devicename") %>，归还：<%# Eval("returnnumber") %> <%# Eval("unit") %>，未还：<%# Eval("notreturnnumber") %>，时间：<%# Eval("returndate") %></div></ItemTemplate>
    </asp:DataList>
    <asp:Button ID="btnBack" runat="server" Text="返回" OnClick="BtnBackClick" CausesValidation="false" />
</asp:Panel>
</form>
</body>
</html>
