<%@ Page Language="C#" AutoEventWireup="true" CodeBehind="Dc.aspx.cs" Inherits="Web.m.dc.Dc" %>
<!DOCTYPE html>
<html>
<head id="Head1" runat="server"><meta charset="utf-8" /><meta name="viewport" content="width=device-width, initial-scale=1" /><title>调查问卷</title><link rel="stylesheet" href="/css/site.css" />
<style>.q { border-bottom: 1px solid #ddd; padding: 6px 0; } .remarks { color: #666; font-size: 12px; }</style>
</head>
<body>
<form id="fom" runat="server">
<div>
    <asp:ImageButton ID="imgBHome" runat="server" ImageUrl="/images/blank.gif" AlternateText="主页" OnClick="ImgBHomeClick" CausesValidation="false" />
    <asp:Label ID="lbbiaoti" runat="server" />
    <asp:ImageButton ID="imgBExit" runat="server" ImageUrl="/images/blank.gif" AlternateText="退出" OnClick="ImgBExitClick" CausesValidation="false" />
</div>
<div id="zong" runat="server">
    <p><asp:Label ID="Label12" runat="server" /><asp:DropDownList ID="ddlProject" runat="server" AutoPostBack="true" OnSelectedIndexChanged="DdlProjectSelectedIndexChanged" /></p>
    <h3><asp:Label ID="lbTitle" runat="server" /></h3>
    <div id="divRemarks" runat="server"></div>
<asp:DataList ID="DataList1" runat="server" OnItemDataBound="DataList1ItemDataBound" Width="100%">
    <ItemTemplate><div class="q">
        <p><asp:Label ID="lbOrder" runat="server" Text='<%# Eval("columnorder") %>' /><asp:Label ID="Label5" runat="server" Text='<%# Eval("projectname") %>' />
            <asp:Label ID="lbNecessary" runat="server" Text="*" CssClass="err" Visible="false" />
            <asp:Label ID="lbNecessary1" runat="server" Text='<%# Eval("necessary") %>' Visible="false" />
            <asp:Label ID="lbRepeat" runat="server" Text='<%# Eval("repeat") %>' Visible="false" />
            <asp:Label ID="Lablecolumntype" runat="server" Text='<%# Eval("columntype") %>' Visible="false" />
            <asp:Label ID="lbProjectId" runat="server" Text='<%# Eval("projectid") %>' Visible="false" /></p>
        <div class="remarks"><%# HttpUtility.HtmlEncode(Convert.ToString(Eval("remarks"))) %></div>
        <asp:TextBox ID="tbItem" runat="server" TextMode="MultiLine" Rows="3" Width="90%" Visible="false" />
        <asp:RadioButtonList ID="rbItem" runat="server" RepeatDirection="Horizontal" RepeatLayout="Flow" Visible="false" />
        <asp:CheckBoxList ID="cbItem" runat="server" ClientIDMode="AutoID" RepeatDirection="Horizontal" RepeatLayout="Flow" Visible="false" />
        <asp:DropDownList ID="ddlItem" runat="server" Visible="false" />
        <asp:Calendar ID="cldItem" runat="server" Visible="false" />
        <asp:GridView ID="gvMatrix" runat="server" AutoGenerateColumns="false" Visible="false">
            <Columns>
                <asp:TemplateField><ItemTemplate><asp:Label ID="lb1" runat="server" Text='<%# HttpUtility.HtmlEncode(Convert.ToString(Eval("项目"))) %>' /><asp:Label ID="lbProjectValue" runat="server" Text='<%# Eval("id") %>' Visible="false" /></ItemTemplate></asp:TemplateField>
                <asp:TemplateField><ItemTemplate><asp:RadioButtonList ID="RadioButtonList1" runat="server" RepeatDirection="Horizontal" RepeatLayout="Flow" Visible='<%# ((Label)((Control)Container).NamingContainer.NamingContainer.FindControl("Lablecolumntype")).Text == "矩阵单选" %>' /><asp:CheckBoxList ID="CheckBoxList1" runat="server" ClientIDMode="AutoID" RepeatDirection="Horizontal" RepeatLayout="Flow" Visible='<%# ((Label)((Control)Container).NamingContainer.NamingContainer.FindControl("Lablecolumntype")).Text == "矩阵复选" %>' /></ItemTemplate></asp:TemplateField>
            </Columns>
        </asp:GridView>
    </div></ItemTemplate>
</asp:DataList>
    <asp:Button ID="btSave" runat="server" Text="提交问卷" OnClick="BtSaveClick" />
</div>
</form>
</body>
</html>
