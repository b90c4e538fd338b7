<%@ Page Language="C#" AutoEventWireup="true" CodeBehind="LStSuibi.aspx.cs" Inherits="Web.sy.admin.LStSuibi" %>
<!DOCTYPE html>
<html>
<head id="Head1" runat="server"><meta charset="utf-8" /><title>社团活动随笔</title></head>
<body>
<form id="form1" runat="server">
<h4>社团活动随笔
    <asp:Button ID="btExcel" runat="server" Text="导出" OnClick="BtExcelClick" Visible="false" />
    <asp:Button ID="btPrintView" runat="server" Text="打印" OnClick="BtPrintViewClick" Visible="false" /></h4>
<div>
    学期 <asp:DropDownList ID="ddlSemester" runat="server" />
    社团类别 <asp:DropDownList ID="ddlcourse" runat="server" AutoPostBack="true" OnSelectedIndexChanged="DdlCourseSelectedIndexChanged" />
    社团 <asp:DropDownList ID="ddlGrade" runat="server" AutoPostBack="true" OnSelectedIndexChanged="DdlGradeSelectedIndexChanged" />
    教师 <asp:DropDownList ID="ddlTeacher" runat="server" />
    <asp:Button ID="btCha" runat="server" Text="查询" OnClick="BtChaClick" />
    <asp:Label ID="lb_m" runat="server" />
</div>
<asp:DataList ID="DataList1" runat="server" OnItemCommand="DataList1ItemCommand">
    <ItemTemplate>
        <div style="border-bottom:1px solid #ccc;padding:4px;">
            <asp:Label ID="Label3" runat="server" Text='<%# Eval("id") %>' Visible="false" />
            <b><%# Eval("sytitle") %></b> （<%# Eval("grade") %>，<%# Eval("teachername") %>，<%# Eval("plandate") %>）
            <asp:LinkButton ID="lbtDel" runat="server" CommandName="dldel" Text="删除" OnClientClick="return confirm('确定删除？');" />
            <div><%# HttpUtility.HtmlEncode(Eval("sycontents").ToString()) %></div>
        </div>
    </ItemTemplate>
</asp:DataList>
</form>
</body>
</html>
