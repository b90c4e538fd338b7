<%@ Page Language="C#" AutoEventWireup="true" CodeBehind="Notice.aspx.cs" Inherits="Web.yw.Notice" %>
<!DOCTYPE html>
<html>
<head id="Head1" runat="server"><meta charset="utf-8" /><title>通知公告</title>
<link rel="stylesheet" href="/css/site.css" />
<style>.mask{display:none;position:fixed;left:0;top:0;width:100%;height:100%;background:#000;opacity:.3}.dlg{display:none;position:absolute;left:10%;top:30px;width:75%;background:#fff;border:1px solid #888;padding:10px}</style>
<script type="text/javascript">
function doSubmit2(){document.getElementById('thisBG').style.display='block';document.getElementById('showMask').style.display='block';}
function btnclose(){document.getElementById('thisBG').style.display='none';document.getElementById('showMask').style.display='none';}
</script>
</head>
<body>
<form id="fom" runat="server">
<asp:GridView ID="GridView1" runat="server" AutoGenerateColumns="false" Width="100%" OnRowDataBound="GridView1RowDataBound" OnRowCreated="GridView1RowCreated" OnSelectedIndexChanging="GridView1SelectedIndexChanging">
    <Columns>
        <asp:BoundField DataField="id" HeaderText="id" />
        <asp:BoundField DataField="noticetitle" HeaderText="标题" />
        <asp:BoundField DataField="department" HeaderText="发布范围" />
        <asp:BoundField DataField="noticedate" HeaderText="日期" />
        <asp:BoundField DataField="noticemanages" HeaderText="发布人" />
        <asp:CommandField ShowSelectButton="true" SelectText="查看" HeaderText="查看" />
    </Columns>
</asp:GridView>
<div>每页 <asp:DropDownList ID="DdlNum" runat="server" AutoPostBack="true" OnSelectedIndexChanged="BtnQueryClick">
    <asp:ListItem Selected="True">20</asp:ListItem><asp:ListItem>50</asp:ListItem><asp:ListItem>100</asp:ListItem></asp:DropDownList> 行</div>
<table><tr><td id="allowpage" runat="server"></td></tr></table>
<div id="thisBG" runat="server" class="mask"></div>
<div id="showMask" runat="server" class="dlg">
    <h3 id="viewbiaoti" runat="server"></h3>
    <div id="viewneirong" runat="server"></div>
    <asp:Label ID="lbFujian" runat="server" Text="附件：" />
    <asp:BulletedList ID="BulletedList1" runat="server" DisplayMode="LinkButton" OnClick="BulletedList1Click" />
    <p>发布人：<asp:Label ID="lbNoticemanages" runat="server" /> 日期：<asp:Label ID="lbNoticedate" runat="server" /> 发布范围：<asp:Label ID="lbDepartment" runat="server" /></p>
    <input type="button" value="关闭" onclick="btnclose()" />
</div>
<asp:Literal ID="Literal1" runat="server" EnableViewState="false" />
</form>
</body>
</html>
