<%@ Page Language="C#" AutoEventWireup="true" CodeBehind="StSemesterPlan.aspx.cs" Inherits="Web.sy.show.StSemesterPlan" %>
<!DOCTYPE html>
<html>
<head id="Head1" runat="server"><meta charset="utf-8" /><title>社团活动计划</title>
<script type="text/javascript" src="/js/editor.js"></script>
<style>#editor{border:1px solid #999;min-height:240px;padding:4px}</style></head>
<body>
<form id="fom" runat="server">
<h4>社团活动计划（<asp:Label ID="lbSemester" runat="server" />） <asp:Button ID="bt_sum" runat="server" Text="社团活动总结" OnClick="BtSumClick" /></h4>
<asp:Label ID="lbId" runat="server" Visible="false" />
<div><asp:RadioButtonList ID="rblCourse" runat="server" AutoPostBack="true" RepeatDirection="Horizontal" RepeatLayout="Flow" OnSelectedIndexChanged="RblCourseSelectedIndexChanged" /></div>
<asp:Panel ID="pl" runat="server" Visible="false">
    <asp:Panel ID="plEDit" runat="server">
        <div id="editor" contenteditable="true"></div><asp:HiddenField ID="HiddenField1" runat="server" />
        <asp:Button ID="btAddNotice" runat="server" Text="保存" OnClick="BtAddNoticeClick" />
        <asp:Button ID="btCheck" runat="server" Text="提交审核" OnClick="BtCheckClick" OnClientClick="return confirm('提交后不能修改，确定提交？');" />
        <script type="text/javascript">LsEditor.init('editor', 'HiddenField1', '<%= System.Web.HttpUtility.JavaScriptStringEncode(InitialContent) %>', 'sy');</script>
    </asp:Panel>
    <asp:Panel ID="plView" runat="server" Visible="false">
        <h4><asp:Label ID="lbBiaoti" runat="server" /></h4>
        <div><asp:Label ID="lbInfo" runat="server" /></div>
        <div id="viewneirong" runat="server"></div>
    </asp:Panel>
</asp:Panel>
<asp:GridView ID="GridView1" runat="server" AutoGenerateColumns="false" OnRowCreated="GridView1RowCreated">
    <Columns>
        <asp:BoundField DataField="checked" HeaderText="审核结果" />
        <asp:BoundField DataField="checknote" HeaderText="审核意见" />
        <asp:BoundField DataField="managername" HeaderText="审核人" />
        <asp:BoundField DataField="checkdate" HeaderText="审核时间" />
    </Columns>
</asp:GridView>
</form>
</body>
</html>
