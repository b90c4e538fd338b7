<%@ Page Language="C#" AutoEventWireup="true" CodeBehind="LRlUploadOther.aspx.cs" Inherits="Web.rl.admin.LRlUploadOther" %>
<!DOCTYPE html>
<html>
<head id="Head1" runat="server"><meta charset="utf-8" /><title>导入其他信息</title></head>
<body>
<form id="form1" runat="server">
<h4>导入其他信息</h4>
<div>Excel 文件 <asp:FileUpload ID="FileUpload1" runat="server" /> <asp:Button ID="btLoad1" runat="server" Text="上传" OnClick="BtLoad1Click" /></div>
<div><asp:Label ID="lbRowsNum1" runat="server" /></div>
<div><asp:ImageButton ID="ImageButton1" runat="server" ImageUrl="/images/blank.gif" AlternateText="下载样表" OnClick="ImageButton1Click" />下载样表</div>
<div id="divview" runat="server" visible="false">
<asp:GridView ID="GridView1" runat="server" AutoGenerateColumns="true" OnRowDataBound="GridView1RowDataBound" OnRowCreated="GridView1RowCreated" />
<div>为每个项目选择表中的列：</div>
<asp:DataList ID="DataList1" runat="server" RepeatColumns="3">
    <ItemTemplate><asp:Label ID="lbXiangmu_t" runat="server" Text='<%# Eval("project") %>' /> <asp:DropDownList ID="ddlXiangmu" runat="server" /><span style="display:none"><asp:Label ID="lbXiangmu_v" runat="server" Text='<%# Eval("columnname") %>' /></span></ItemTemplate>
</asp:DataList>
<asp:Button ID="btLoad2" runat="server" Text="导入" OnClick="BtLoad2Click" />
</div>
</form>
</body>
</html>
