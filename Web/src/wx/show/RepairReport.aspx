<%@ Page Language="C#" AutoEventWireup="true" CodeBehind="RepairReport.aspx.cs" Inherits="Web.wx.show.RepairReport" %>
<!DOCTYPE html>
<html>
<head id="Head1" runat="server"><meta charset="utf-8" /><title>我要报修</title><link rel="stylesheet" href="/css/site.css" /></head>
<body>
<form id="fom" runat="server">
<asp:Panel ID="Panelview" runat="server">
    <h4>我要报修</h4>
    <p><asp:Label ID="lbInfo" runat="server" /></p>
    <p><asp:Label ID="lbNote" runat="server" /></p>
    <p>报修内容<br /><asp:TextBox ID="TextBox1" runat="server" TextMode="MultiLine" Rows="4" Columns="60" />
        <asp:RequiredFieldValidator ID="RequiredFieldValidator7" runat="server" ControlToValidate="TextBox1" ValidationGroup="add" Display="Dynamic" ErrorMessage="请填写报修内容" />
        <asp:RegularExpressionValidator ID="RegularExpressionValidator5" runat="server" ControlToValidate="TextBox1" ValidationExpression="^[\s\S]{1,500}$" ValidationGroup="add" Display="Dynamic" ErrorMessage="不超过500字" /></p>
    <p>图片 <asp:FileUpload ID="FileUpload1" runat="server" /></p>
    <asp:Button ID="btAddGuestbook" runat="server" Text="提交报修" OnClick="BtAddGuestbookClick" ValidationGroup="add" />
    <asp:Panel ID="Panel1" runat="server" Visible="false">
        <h4>我的报修</h4>
        <asp:GridView ID="GridView2" runat="server" AutoGenerateColumns="false" OnSelectedIndexChanging="GridView2SelectedIndexChanging" OnRowDeleting="GridView2RowDeleting" OnRowCreated="GridView2RowCreated" OnRowDataBound="GridView2RowDataBound">
            <Columns>
                <asp:BoundField DataField="id" HeaderText="id" />
                <asp:TemplateField HeaderText="问题"><ItemTemplate>
                    <asp:LinkButton ID="LinkButton_Trouble" runat="server" CommandName="Select" CausesValidation="false" Text='<%# HttpUtility.HtmlEncode(Convert.ToString(Eval("trouble"))) %>' />
                    <asp:Label ID="lb_Trouble" runat="server" Visible="false" Text='<%# HttpUtility.HtmlEncode(Convert.ToString(Eval("trouble"))) %>' />
                </ItemTemplate></asp:TemplateField>
                <asp:BoundField DataField="reportdate" HeaderText="报修时间" />
                <asp:BoundField DataField="repairstate" HeaderText="状态" />
                <asp:BoundField DataField="repairman" HeaderText="维修人" />
                <asp:TemplateField HeaderText="最后更新"><ItemTemplate>
                    <%# Eval("最后更新") %> <asp:Label ID="lbUpdate" runat="server" Text='<%# Eval("更新时间") %>' />
                    <asp:Label ID="lbNew" runat="server" Text="新" CssClass="err" Visible="false" />
                    <asp:Label ID="lbupstaffid" runat="server" Text='<%# Eval("upstaffid") %>' Visible="false" />
                </ItemTemplate></asp:TemplateField>
                <asp:TemplateField HeaderText="删除"><ItemTemplate><asp:LinkButton ID="lkbDel" runat="server" CommandName="Delete" Text="删除" CausesValidation="false" OnClientClick="return confirm('删除该报修？');" /></ItemTemplate></asp:TemplateField>
                <asp:BoundField DataField="folder" HeaderText="folder" />
                <asp:BoundField DataField="attachment" HeaderText="attachment" />
            </Columns>
        </asp:GridView>
    </asp:Panel>
</asp:Panel>
<asp:Panel ID="PanelEdit" runat="server" Visible="false">
    <h4>报修进度</h4>
    <p>报修编号：<asp:Label ID="lbId" runat="server" /> 报修时间：<asp:Label ID="lbDate" runat="server" /></p>
    <p>问题：<asp:Label ID="lbTrouble" runat="server" /></p>
    <p><asp:Image ID="Imagetitle" runat="server" Width="200" AlternateText="" /></p>
    <asp:DataList ID="DataList1" runat="server" OnItemDataBound="DataList1ItemDataBound">
        <ItemTemplate>
            <div><%# Eval("repairdate") %> <%# Eval("staffname") %>：<%# HttpUtility.HtmlEncode(Convert.ToString(Eval("details"))) %>
                <asp:Label ID="folder" runat="server" Text='<%# Eval("folder") %>' Visible="false" /><asp:Label ID="attachment" runat="server" Text='<%# Eval("attachment") %>' Visible="false" />
                <asp:Image ID="Image1" runat="server" Width="160" AlternateText="" /></div>
        </ItemTemplate>
    </asp:DataList>
    <p>补充说明<br /><asp:TextBox ID="tb_Trouble" runat="server" TextMode="MultiLine" Rows="3" Columns="60" />
        <asp:RequiredFieldValidator ID="RequiredFieldValidator12" runat="server" ControlToValidate="tb_Trouble" ValidationGroup="next" Display="Dynamic" ErrorMessage="请填写内容" /></p>
    <p>图片 <asp:FileUpload ID="FileUpload2" runat="server" /></p>
    <asp:Button ID="btNext" runat="server" Text="提交" OnClick="BtNextClick" ValidationGroup="next" />
    <asp:Button ID="btBack" runat="server" Text="返回" OnClick="BtBackClick" CausesValidation="false" />
</asp:Panel>
</form>
</body>
</html>
