<%@ Page Language="C#" AutoEventWireup="true" CodeBehind="QuotaContentPrint.aspx.cs" Inherits="Web.zb.show.quota.QuotaContentPrint" %>
<!DOCTYPE html>
<html>
<head id="Head1" runat="server"><meta charset="utf-8" /><title>指标通知</title><link rel="stylesheet" href="/css/site.css" /></head>
<body>
<form id="form1" runat="server">
<asp:DataList ID="DataList1" runat="server" OnItemCreated="DataList1ItemCreated" Width="100%">
    <ItemTemplate><div style="page-break-after:always">
    <asp:Literal ID="Lt" runat="server" />
    <h3 style="text-align:center"><%# Eval("years") %>年度资金指标通知</h3>
    <p><%# HttpUtility.HtmlEncode(Convert.ToString(Eval("agency"))) %>（<%# Eval("agencycode") %>）：</p>
    <p>根据指标文件 <%# Eval("iouid") %> <%# HttpUtility.HtmlEncode(Convert.ToString(Eval("title"))) %>，下达你单位资金指标 <b><%# Eval("money") %></b> 元。</p>
    <p>支付方式：<%# Eval("disbursetypecode") %> <%# Eval("disbursetype") %>；经济分类：<%# Eval("economiccategorycode") %> <%# Eval("economiccategory") %>；
       功能分类：<%# Eval("functionalcategorycode") %> <%# Eval("functionalcategory") %>；资金性质：<%# Eval("fundcategorycode") %> <%# Eval("fundcategory") %></p>
    <p>使用方向：<%# HttpUtility.HtmlEncode(Convert.ToString(Eval("note"))) %></p>
    <p style="text-align:right"><asp:Image ID="Image1" runat="server" ImageUrl="/images/blank.gif" AlternateText="" /> <%# Eval("apptime", "{0:yyyy-MM-dd}") %></p>
</div></ItemTemplate>
</asp:DataList>
<p><input type="button" value="打印" onclick="window.print()" /></p>
</form>
</body>
</html>
