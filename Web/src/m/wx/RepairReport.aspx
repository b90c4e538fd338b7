<%@ Page Language="C#" AutoEventWireup="true" CodeBehind="RepairReport.aspx.cs" Inherits="Web.m.wx.RepairReport" %>
<!DOCTYPE html>
<html>
<head id="Head1" runat="server"><meta charset="utf-8" /><meta name="viewport" content="width=device-width, initial-scale=1" /><title>网上报修</title><link rel="stylesheet" href="/css/site.css" />
<style>.item { border-bottom: 1px solid #ccc; padding: 4px 0; }</style>
</head>
<body>
<form id="fom" runat="server">
<div>
    <asp:ImageButton ID="imgBHome" runat="server" ImageUrl="/images/blank.gif" AlternateText="主页" OnClick="ImgBHomeClick" CausesValidation="false" />
    <asp:Label ID="lbbiaoti" runat="server" />
    <asp:ImageButton ID="imgBExit" runat="server" ImageUrl="/images/blank.gif" AlternateText="退出" OnClick="ImgBExitClick" CausesValidation="false" />
</div>
<asp:Panel ID="Panelview" runat="server">
    <p><asp:Label ID="lbNote" runat="server" /></p>
    <p>报修内容<br /><asp:TextBox ID="TextBox1" runat="server" TextMode="MultiLine" Rows="4" Width="95%" />
        <asp:RequiredFieldValidator ID="RequiredFieldValidator7" runat="server" ControlToValidate="TextBox1" ValidationGroup="add" Display="Dynamic" ErrorMessage="请填写报修内容" />
        <asp:RegularExpressionValidator ID="RegularExpressionValidator5" runat="server" ControlToValidate="TextBox1" ValidationExpression="^[\s\S]{1,500}$" ValidationGroup="add" Display="Dynamic" ErrorMessage="不超过500字" /></p>
    <p>图片 <asp:FileUpload ID="FileUpload1" runat="server" /></p>
    <asp:Button ID="btAddGuestbook" runat="server" Text="提交报修" OnClick="BtAddGuestbookClick" ValidationGroup="add" />
    <p><asp:Label ID="lbInfo" runat="server" /></p>
    <asp:DataList ID="DataList1" runat="server" OnItemCommand="DataList1ItemCommand" OnItemDataBound="DataList1ItemDataBound">
        <ItemTemplate><div class="item">
            <asp:LinkButton ID="lbtView" runat="server" CommandName="view" CausesValidation="false"><asp:Label ID="Label12" runat="server" Text='<%# HttpUtility.HtmlEncode(Convert.ToString(Eval("trouble"))) %>' /></asp:LinkButton><br />
            编号 <asp:Label ID="Label4" runat="server" Text='<%# Eval("id") %>' />
            <asp:Label ID="Labela1" runat="server" Text='<%# Eval("reportdate") %>' />
            <asp:Label ID="Label13" runat="server" Text='<%# Eval("repairstate") %>' />
            <%# Eval("最后更新") %> <asp:Label ID="lbUpdate" runat="server" Text='<%# Eval("更新时间") %>' />
            <asp:Label ID="lbNew" runat="server" Text="新" CssClass="err" Visible="false" />
            <asp:Label ID="lbupstaffid" runat="server" Text='<%# Eval("upstaffid") %>' Visible="false" />
            <asp:Label ID="folder" runat="server" Text='<%# Eval("folder") %>' Visible="false" />
            <asp:Label ID="attachment" runat="server" Text='<%# Eval("attachment") %>' Visible="false" />
        </div></ItemTemplate>
    </asp:DataList>
</asp:Panel>
<asp:Panel ID="PanelEdit" runat="server" Visible="false">
    <p>编号 <asp:Label ID="lbId" runat="server" /> <asp:Label ID="lbDate" runat="server" />
        <asp:Button ID="btDel" runat="server" Text="删除" OnClick="BtDelClick1" CausesValidation="false" OnClientClick="return confirm('删除该报修？');" /></p>
    <p><asp:Label ID="lbTrouble" runat="server" /></p>
    <p><asp:Image ID="Imagetitle" runat="server" Width="200" AlternateText="" /></p>
    <asp:DataList ID="DataList2" runat="server" OnItemDataBound="DataList2ItemDataBound">
        <ItemTemplate><div class="item"><%# Eval("repairdate") %> <%# Eval("staffname") %>：<%# HttpUtility.HtmlEncode(Convert.ToString(Eval("details"))) %>
            <asp:Label ID="folder" runat="server" Text='<%# Eval("folder") %>' Visible="false" /><asp:Label ID="attachment" runat="server" Text='<%# Eval("attachment") %>' Visible="false" />
            <asp:Image ID="Image1" runat="server" Width="160" AlternateText="" /></div></ItemTemplate>
    </asp:DataList>
    <asp:Panel ID="plEv" runat="server" Visible="false">
        <asp:RadioButtonList ID="rblEvaluate" runat="server" RepeatDirection="Horizontal" RepeatLayout="Flow" AutoPostBack="true" OnSelectedIndexChanged="RblEvaluateSelectedIndexChanged">
            <asp:ListItem Selected="True">好评</asp:ListItem>
            <asp:ListItem>中评</asp:ListItem>
            <asp:ListItem>差评</asp:ListItem>
        </asp:RadioButtonList>
        <asp:Button ID="btEvaluate" runat="server" Text="提交评价" OnClick="BtEvaluateClick" CausesValidation="false" />
    </asp:Panel>
    <p><asp:TextBox ID="tb_Trouble" runat="server" TextMode="MultiLine" Rows="3" Width="95%" />
        <asp:RequiredFieldValidator ID="RequiredFieldValidator12" runat="server" ControlToValidate="tb_Trouble" ValidationGroup="next" Display="Dynamic" ErrorMessage="请填写内容" /></p>
    <p>图片 <asp:FileUpload ID="FileUpload2" runat="server" /></p>
    <asp:Button ID="btNext" runat="server" Text="补充说明" OnClick="BtNextClick" ValidationGroup="next" />
    <asp:Button ID="btBack" runat="server" Text="返回" OnClick="BtBackClick" CausesValidation="false" />
</asp:Panel>
</form>
</body>
</html>
