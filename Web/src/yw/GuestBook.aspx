<%@ Page Language="C#" AutoEventWireup="true" CodeBehind="GuestBook.aspx.cs" Inherits="Web.yw.GuestBook" %>
<!DOCTYPE html>
<html>
<head id="Head1" runat="server"><meta charset="utf-8" /><title>留言</title>
<link rel="stylesheet" href="/css/site.css" />
<style>.mask{display:none;position:fixed;left:0;top:0;width:100%;height:100%;background:#000;opacity:.3}.dlg{display:none;position:absolute;left:15%;top:30px;width:65%;background:#fff;border:1px solid #888;padding:10px}</style>
<script type="text/javascript">
function doSubmit2(){document.getElementById('thisBG').style.display='block';document.getElementById('showMask').style.display='block';}
function btnclose(){document.getElementById('thisBG').style.display='none';document.getElementById('showMask').style.display='none';}
</script>
</head>
<body>
<form id="fom" runat="server">
<asp:LinkButton ID="LbAdd" runat="server" Text="我要留言" OnClick="LbAddClick" CausesValidation="false" />
<asp:GridView ID="GridView1" runat="server" AutoGenerateColumns="false" Width="100%" OnRowDataBound="GridView1RowDataBound" OnRowCreated="GridView1RowCreated" OnRowDeleting="GridView1RowDeleting">
    <Columns>
        <asp:BoundField DataField="id" HeaderText="id" />
        <asp:BoundField DataField="留言人" HeaderText="留言人" />
        <asp:BoundField DataField="留言时间" HeaderText="留言时间" />
        <asp:BoundField DataField="留言内容" HeaderText="留言内容" HtmlEncode="false" />
        <asp:BoundField DataField="回复内容" HeaderText="回复内容" HtmlEncode="false" />
        <asp:BoundField DataField="回复时间" HeaderText="回复时间" />
        <asp:BoundField DataField="回复人" HeaderText="回复人" />
        <asp:TemplateField HeaderText="删除"><ItemTemplate><asp:LinkButton ID="LinkButton1" runat="server" CommandName="Delete" Text="删除" CausesValidation="false" OnClientClick="return confirm('删除该留言？');" /></ItemTemplate></asp:TemplateField>
    </Columns>
</asp:GridView>
<table><tr><td id="allowpage" runat="server"></td></tr></table>
<div id="thisBG" runat="server" class="mask"></div>
<div id="showMask" runat="server" class="dlg">
    <p><asp:TextBox ID="TextBox1" runat="server" TextMode="MultiLine" Rows="5" Width="95%" />
        <asp:RequiredFieldValidator ID="RequiredFieldValidator7" runat="server" ControlToValidate="TextBox1" Display="Dynamic" ErrorMessage="请填写留言内容" />
        <asp:RegularExpressionValidator ID="RegularExpressionValidator5" runat="server" ControlToValidate="TextBox1" ValidationExpression="^[\s\S]{1,500}$" Display="Dynamic" ErrorMessage="500字以内" /></p>
    <asp:Button ID="btAddGuestbook" runat="server" Text="提交" OnClick="BtAddGuestbookClick" />
    <input type="button" value="关闭" onclick="btnclose()" />
</div>
<asp:Literal ID="Literal1" runat="server" EnableViewState="false" />
</form>
</body>
</html>
