<%@ Page Language="C#" AutoEventWireup="true" CodeBehind="Repair.aspx.cs" Inherits="Web.wx.show.Repair" %>
<!DOCTYPE html>
<html>
<head id="Head1" runat="server"><meta charset="utf-8" /><title>维修处理（维修中的报修）</title><link rel="stylesheet" href="/css/site.css" />
<style>
    #thisBG { display: none; position: fixed; left: 0; top: 0; width: 100%; height: 100%; background: #000; opacity: .3; }
    #showMask { display: none; position: absolute; left: 10%; top: 40px; width: 80%; background: #fff; border: 1px solid #889; padding: 12px; }
</style>
<script>
    function doSubmit2() { document.getElementById('thisBG').style.display = 'block'; document.getElementById('showMask').style.display = 'block'; }
    function btnclose() { document.getElementById('thisBG').style.display = 'none'; document.getElementById('showMask').style.display = 'none'; }
</script>
</head>
<body>
<form id="fom" runat="server">
<h4>维修处理（维修中的报修）</h4>
<p><asp:Label ID="lbMessage" runat="server" /></p>
<asp:GridView ID="GridView2" runat="server" AutoGenerateColumns="false" OnSelectedIndexChanging="GridView2SelectedIndexChanging" OnRowCreated="GridView2RowCreated" OnRowDataBound="GridView2RowDataBound">
    <Columns>
        <asp:BoundField DataField="id" HeaderText="id" />
        <asp:BoundField DataField="staffid" HeaderText="报修人编号" />
        <asp:BoundField DataField="staff" HeaderText="报修人" />
        <asp:BoundField DataField="department" HeaderText="机构" />
        <asp:BoundField DataField="reportdate" HeaderText="报修时间" />
        <asp:TemplateField HeaderText="问题"><ItemTemplate>
            <asp:Label ID="Label1" runat="server" Visible="false" Text='<%# HttpUtility.HtmlEncode(Convert.ToString(Eval("trouble"))) %>' />
            <asp:Label ID="Label2" runat="server" Text='<%# HttpUtility.HtmlEncode(Convert.ToString(Eval("trouble"))) %>' />
            <asp:LinkButton ID="lbtSel" runat="server" CommandName="Select" CausesValidation="false" Text="查看" />
        </ItemTemplate></asp:TemplateField>
        <asp:BoundField DataField="repairstate" HeaderText="状态" />
        <asp:BoundField DataField="managerid" HeaderText="办理人编号" />
        <asp:TemplateField HeaderText="upstaffid"><ItemTemplate><asp:Label ID="lbupstaffid" runat="server" Text='<%# Eval("upstaffid") %>' /></ItemTemplate></asp:TemplateField>
        <asp:BoundField DataField="managername" HeaderText="业务办理人" />
        <asp:BoundField DataField="repairmanid" HeaderText="维修人编号" />
        <asp:BoundField DataField="repairman" HeaderText="维修人" />
        <asp:TemplateField HeaderText="最后更新"><ItemTemplate>
            <%# Eval("最后更新") %> <asp:Label ID="lbUpdate" runat="server" Text='<%# Eval("更新时间") %>' />
            <asp:Label ID="lbNew" runat="server" Text="新" CssClass="err" Visible="false" />
        </ItemTemplate></asp:TemplateField>
        <asp:BoundField DataField="evaluate" HeaderText="评价" />
        <asp:BoundField DataField="folder" HeaderText="folder" />
        <asp:BoundField DataField="attachment" HeaderText="attachment" />
        <asp:CommandField ShowSelectButton="true" SelectText="处理" />
    </Columns>
</asp:GridView>
<div id="thisBG" runat="server"></div>
<div id="showMask" runat="server">
    <p>报修编号：<asp:Label ID="lbId" runat="server" /> 报修人：<asp:Label ID="lbStaffid" runat="server" /> <asp:Label ID="lbStaffname" runat="server" />
       报修时间：<asp:Label ID="lbDate" runat="server" /> 状态：<asp:Label ID="lbState" runat="server" /></p>
    <p>办理人：<asp:Label ID="lbManagerid" runat="server" /> 维修人：<asp:Label ID="lbRepairmanid" runat="server" /></p>
    <p>问题：<asp:Label ID="lbTrouble" runat="server" /></p>
    <p><asp:Image ID="Imagetitle" runat="server" Width="200" AlternateText="" /></p>
    <asp:DataList ID="DataList1" runat="server" OnItemDataBound="DataList1ItemDataBound">
        <ItemTemplate>
            <div><%# Eval("repairdate") %> <%# Eval("staffname") %>：<%# HttpUtility.HtmlEncode(Convert.ToString(Eval("details"))) %>
                <asp:Label ID="folder" runat="server" Text='<%# Eval("folder") %>' Visible="false" /><asp:Label ID="attachment" runat="server" Text='<%# Eval("attachment") %>' Visible="false" />
                <asp:Image ID="Image1" runat="server" Width="160" AlternateText="" /></div>
        </ItemTemplate>
    </asp:DataList>
    <p>处理状态 <asp:RadioButtonList ID="rbl2" runat="server" RepeatDirection="Horizontal" RepeatLayout="Flow">
        <asp:ListItem Selected="True">维修中</asp:ListItem>
        <asp:ListItem>维修完成</asp:ListItem>
    </asp:RadioButtonList></p>
    <p>维修说明<br /><asp:TextBox ID="tb_Trouble" runat="server" TextMode="MultiLine" Rows="3" Columns="60" /></p>
    <p>图片 <asp:FileUpload ID="FileUpload1" runat="server" /></p>
    <p>通知报修人：
        <asp:CheckBox ID="cbEmail" runat="server" Text="邮件" Visible="false" /> <asp:Label ID="lbEmail" runat="server" />
        <asp:CheckBox ID="cbSMS" runat="server" Text="短信" Visible="false" /> <asp:Label ID="lbSMS" runat="server" />
        <asp:CheckBox ID="cbChat" runat="server" Text="微信" Visible="false" /> <asp:Label ID="lbChat" runat="server" Visible="false" /></p>
    <asp:Button ID="btNext" runat="server" Text="提交" OnClick="BtNextClick" CausesValidation="false" />
    <asp:Button ID="BtC" runat="server" Text="关闭" OnClick="BtCClick" CausesValidation="false" />
</div>
<asp:Literal ID="Literal1" runat="server" />
</form>
</body>
</html>
