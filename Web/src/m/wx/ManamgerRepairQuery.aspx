<%@ Page Language="C#" AutoEventWireup="true" CodeBehind="ManamgerRepairQuery.aspx.cs" Inherits="Web.m.wx.ManamgerRepairQuery" %>
<!DOCTYPE html>
<html>
<head id="Head1" runat="server"><meta charset="utf-8" /><meta name="viewport" content="width=device-width, initial-scale=1" /><title>报修查询</title><link rel="stylesheet" href="/css/site.css" />
<style>.item { border-bottom: 1px solid #ccc; padding: 4px 0; }</style>
</head>
<body>
<form id="fom" runat="server">
<div>
    <asp:ImageButton ID="imgBHome" runat="server" ImageUrl="/images/blank.gif" AlternateText="主页" OnClick="ImgBHomeClick" CausesValidation="false" />
    <asp:Label ID="lbbiaoti" runat="server" />
    <asp:ImageButton ID="imgBExit" runat="server" ImageUrl="/images/blank.gif" AlternateText="退出" OnClick="ImgBExitClick" CausesValidation="false" />
</div>
<div><asp:HyperLink ID="HyperLink1" runat="server" NavigateUrl="~/m/wx/ManagerProcessing.aspx" Text="报修处理" /> | <asp:HyperLink ID="HyperLink2" runat="server" NavigateUrl="~/m/wx/ManagerRepairReportStaff.aspx" Text="代报修" /> | <asp:HyperLink ID="HyperLink3" runat="server" NavigateUrl="~/m/wx/ManamgerRepairQuery.aspx" Text="报修查询" /></div>
<asp:Panel ID="Panelview" runat="server">
    <div>
        维修人员 <asp:DropDownList ID="ddlRepairman" runat="server" />
        报修人 <asp:TextBox ID="tbStaff" runat="server" Width="80" />
        <asp:RegularExpressionValidator ID="RegularExpressionValidator3" runat="server" ControlToValidate="tbStaff" ValidationExpression="^[^'&lt;&gt;]{0,50}$" ValidationGroup="q" Display="Dynamic" ErrorMessage="含非法字符" />
        <asp:Button ID="btQuery2" runat="server" Text="查询" OnClick="BtnQuery2Click" ValidationGroup="q" />
    </div>
    <p>近一个月的报修：<asp:Label ID="lbInfo" runat="server" /></p>
    <asp:DataList ID="DataList1" runat="server" OnItemCommand="DataList1ItemCommand">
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
    <asp:Button ID="btBack" runat="server" Text="返回" OnClick="BtBackClick" CausesValidation="false" />
</asp:Panel>
</form>
</body>
</html>
