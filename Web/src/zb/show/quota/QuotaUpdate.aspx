<%@ Page Language="C#" AutoEventWireup="true" CodeBehind="QuotaUpdate.aspx.cs" Inherits="Web.zb.show.quota.QuotaUpdate" %>
<!DOCTYPE html>
<html>
<head id="Head1" runat="server"><meta charset="utf-8" /><title>从Excel导入指标</title><link rel="stylesheet" href="/css/site.css" />
</head>
<body>
<form id="fom" runat="server">
<h4>从Excel导入指标</h4>
<p><asp:LinkButton ID="linklist" runat="server" Text="返回指标分配" OnClick="LinkListAddClick" CausesValidation="false" /></p>
<p><asp:Label ID="LbYears" runat="server" />年 编号 <asp:Label ID="LbIouId" runat="server" /> <asp:Label ID="LbTitle" runat="server" />
   金额 <asp:Label ID="LbSum" runat="server" /> 已分配 <asp:Label ID="LbUsed" runat="server" /> 未分配 <asp:Label ID="LbRemain" runat="server" /></p>
<p>Excel 第一行为列名：预算单位代码、预算单位、金额、支付方式、经济分类、功能分类、资金性质、使用方向（代码列填代码）。</p>
<p><asp:Image ID="Image1" runat="server" ImageUrl="/images/blank.gif" AlternateText="" />
    <asp:FileUpload ID="FileUpload1" runat="server" /> <asp:Button ID="btLoad1" runat="server" Text="上传并检查" OnClick="BtLoad1Click" />
    <asp:Button ID="btLoad2" runat="server" Text="导入" OnClick="BtLoad2Click" Visible="false" /></p>
<div id="DivErr" runat="server" class="err"></div>
<p><asp:Label ID="lbRowsNum1" runat="server" /> <asp:Label ID="lbFailMessage" runat="server" CssClass="err" /></p>
<asp:GridView ID="GridView1" runat="server" AutoGenerateColumns="true" OnRowDataBound="GridView1RowDataBound" OnRowCreated="GridView1RowCreated" />
</form>
</body>
</html>
