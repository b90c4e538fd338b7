<%@ Page Language="C#" AutoEventWireup="true" CodeBehind="ManagerReceiving.aspx.cs" Inherits="Web.m.wx.ManagerReceiving" %>
<!DOCTYPE html>
<html>
<head id="Head1" runat="server"><meta charset="utf-8" /><meta name="viewport" content="width=device-width, initial-scale=1" /><title>接单</title><link rel="stylesheet" href="/css/site.css" />
<style>.item { border-bottom: 1px solid #ccc; padding: 4px 0; }</style>
</head>
<body>
<form id="fom" runat="server">
<div>
    <asp:ImageButton ID="imgBHome" runat="server" ImageUrl="/images/blank.gif" AlternateText="主页" OnClick="ImgBHomeClick" CausesValidation="false" />
    <asp:Label ID="lbbiaoti" runat="server" />
    <asp:ImageButton ID="imgBExit" runat="server" ImageUrl="/images/blank.gif" AlternateText="退出" OnClick="ImgBExitClick" CausesValidation="false" />
</div>
<div><asp:HyperLink ID="HyperLink1" runat="server" NavigateUrl="~/m/wx/ManagerReceiving.aspx" Text="接单" /> | <asp:HyperLink ID="HyperLink2" runat="server" NavigateUrl="~/m/wx/ManagerRepair.aspx" Text="维修处理" /> | <asp:HyperLink ID="HyperLink3" runat="server" NavigateUrl="~/m/wx/ManamgerRepairQueryRepairman.aspx" Text="维修查询" /></div>
<asp:Panel ID="Panelview" runat="server">
    <p><asp:Label ID="lbInfo" runat="server" /></p>
    <asp:DataList ID="DataList1" runat="server" OnItemCommand="DataList1ItemCommand" OnItemDataBound="DataList1ItemDataBound">
        <ItemTemplate><div class="item">
            <asp:LinkButton ID="lbtView" runat="server" CommandName="view" CausesValidation="false"><asp:Label ID="Label8" runat="server" Text='<%# HttpUtility.HtmlEncode(Convert.ToString(Eval("trouble"))) %>' /></asp:LinkButton><br />
            编号 <asp:Label ID="Labela1" runat="server" Text='<%# Eval("id") %>' />
            <asp:Label ID="Label13" runat="server" Text='<%# Eval("staff") %>' />(<asp:Label ID="Label12" runat="server" Text='<%# Eval("staffid") %>' />)
            <asp:Label ID="Label7" runat="server" Text='<%# Eval("reportdate") %>' />
            <asp:Label ID="Label9" runat="server" Text='<%# Eval("repairstate") %>' />
            维修人 <%# Eval("repairman") %><asp:Label ID="Label1" runat="server" Text='<%# Eval("repairmanid") %>' Visible="false" />
            <asp:Label ID="managerid" runat="server" Text='<%# Eval("managerid") %>' Visible="false" />
            <%# Eval("最后更新") %> <asp:Label ID="lbUpdate" runat="server" Text='<%# Eval("更新时间") %>' />
            <asp:Label ID="lbNew" runat="server" Text="新" CssClass="err" Visible="false" />
            <asp:Label ID="lbupstaffid" runat="server" Text='<%# Eval("upstaffid") %>' Visible="false" />
            <asp:Label ID="folder" runat="server" Text='<%# Eval("folder") %>' Visible="false" />
            <asp:Label ID="attachment" runat="server" Text='<%# Eval("attachment") %>' Visible="false" />
        </div></ItemTemplate>
    </asp:DataList>
</asp:Panel>
<asp:Panel ID="PanelEdit" runat="server" Visible="false">
    <p>编号 <asp:Label ID="lbId" runat="server" /> 报修人 <asp:Label ID="lbStaffname" runat="server" />(<asp:Label ID="lbStaffid" runat="server" />)
       <asp:Label ID="lbDate" runat="server" /> <asp:Label ID="lbState" runat="server" /> 维修人 <asp:Label ID="lbRepairmanid" runat="server" /></p>
    <p><asp:Label ID="lbTrouble" runat="server" /></p>
    <p><asp:Image ID="Imagetitle" runat="server" Width="200" AlternateText="" /></p>
    <asp:DataList ID="DataList2" runat="server" OnItemDataBound="DataList2_ItemDataBound">
        <ItemTemplate><div class="item"><%# Eval("repairdate") %> <%# Eval("staffname") %>：<%# HttpUtility.HtmlEncode(Convert.ToString(Eval("details"))) %>
            <asp:Label ID="folder" runat="server" Text='<%# Eval("folder") %>' Visible="false" /><asp:Label ID="attachment" runat="server" Text='<%# Eval("attachment") %>' Visible="false" />
            <asp:Image ID="Image1" runat="server" Width="160" AlternateText="" /></div></ItemTemplate>
    </asp:DataList>
    <p>通知报修人：
        <asp:CheckBox ID="cbEmail" runat="server" Text="邮件" Visible="false" /> <asp:Label ID="lbEmail" runat="server" />
        <asp:CheckBox ID="cbSMS" runat="server" Text="短信" Visible="false" /> <asp:Label ID="lbSMS" runat="server" />
        <asp:CheckBox ID="cbChat" runat="server" Text="微信" Visible="false" /> <asp:Label ID="lbChat" runat="server" Visible="false" /></p>
    <asp:Button ID="btNext" runat="server" Text="接单" OnClick="BtNextClick" CausesValidation="false" />
    <asp:Button ID="btBack" runat="server" Text="返回" OnClick="BtBackClick" CausesValidation="false" />
</asp:Panel>
</form>
</body>
</html>
