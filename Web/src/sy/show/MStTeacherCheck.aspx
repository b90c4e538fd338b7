<%@ Page Language="C#" AutoEventWireup="true" CodeBehind="MStTeacherCheck.aspx.cs" Inherits="Web.sy.show.MStTeacherCheck" %>
<!DOCTYPE html>
<html>
<head id="Head1" runat="server"><meta charset="utf-8" /><title>社团检查</title><style>.hid { display: none; }</style></head>
<body>
<form id="fom" runat="server">
<h4>社团检查（<asp:Label ID="lbSemester" runat="server" />） <asp:HyperLink ID="HyperLink1" runat="server" NavigateUrl="MStTeacherCheckList.aspx" Text="检查记录" /></h4>
<div>社团类别 <asp:RadioButtonList ID="rblCourse" runat="server" AutoPostBack="true" RepeatDirection="Horizontal" RepeatLayout="Flow" OnSelectedIndexChanged="RblCourseSelectedIndexChanged" /></div>
<div>教师 <asp:DropDownList ID="ddlTeacher" runat="server" AutoPostBack="true" OnSelectedIndexChanged="DdlTeacherSelectedIndexChanged" /></div>

<h4><asp:LinkButton ID="lbtJiaoan" runat="server" Text="显示教案" OnClick="LbtJiaoanClick" CausesValidation="false" /></h4>
<asp:Panel ID="plJiaoan" runat="server" Visible="false">
    <asp:GridView ID="GridView4" runat="server" AutoGenerateColumns="false" OnRowDataBound="GridView4_RowDataBound">
        <Columns>
            <asp:BoundField DataField="id" HeaderText="id" ItemStyle-CssClass="hid" HeaderStyle-CssClass="hid" />
            <asp:BoundField DataField="grade" HeaderText="社团" />
            <asp:BoundField DataField="planname" HeaderText="课题" />
            <asp:TemplateField HeaderText="查看"><ItemTemplate><asp:HyperLink ID="HyperLink_select" runat="server" Text="查看" Target="_blank" /></ItemTemplate></asp:TemplateField>
        </Columns>
    </asp:GridView>
    <asp:GridView ID="gvJiaoanview" runat="server" AutoGenerateColumns="false" ShowFooter="true" OnRowCreated="GvviewRowCreated" OnRowDataBound="GvViewRowDataBound">
        <Columns>
            <asp:BoundField DataField="id" HeaderText="id" />
            <asp:TemplateField HeaderText="检查日期"><ItemTemplate><asp:Label ID="lbcheckdate" runat="server" Text='<%# Eval("checkdate") %>' /></ItemTemplate></asp:TemplateField>
            <asp:BoundField DataField="process" HeaderText="完成情况" />
            <asp:BoundField DataField="score" HeaderText="分数" />
            <asp:BoundField DataField="checknote" HeaderText="备注" />
            <asp:BoundField DataField="checkername" HeaderText="检查人" />
        </Columns>
    </asp:GridView>
    分数 <asp:TextBox ID="tbJiaoanScore" runat="server" Width="60" />
    <asp:RequiredFieldValidator ID="RequiredFieldValidator9" runat="server" ControlToValidate="tbJiaoanScore" ValidationGroup="jiaoan" Display="Dynamic" ErrorMessage="请填写分数" />
    <asp:RegularExpressionValidator ID="RegularExpressionValidator17" runat="server" ControlToValidate="tbJiaoanScore" ValidationGroup="jiaoan" Display="Dynamic" ValidationExpression="^\d+(\.\d+)?$" ErrorMessage="分数格式不正确" />
    备注 <asp:TextBox ID="tbJiaoanNote" runat="server" />
    <asp:Button ID="btAddjiaoan" runat="server" Text="评分" OnClick="BtAddJiaoanClick" ValidationGroup="jiaoan" />
    <asp:LinkButton ID="lbtJiaoan_c" runat="server" Text="收起" OnClick="LbtJiaoanCClick" CausesValidation="false" />
</asp:Panel>

<h4><asp:LinkButton ID="lbtSuibi" runat="server" Text="显示活动随笔" OnClick="LbtSuibiClick" CausesValidation="false" /></h4>
<asp:Panel ID="plSuibi" runat="server" Visible="false">
    <asp:DataList ID="DataList1" runat="server">
        <ItemTemplate><div><b><%# Eval("sytitle") %></b> <%# Eval("plandate") %><br /><%# HttpUtility.HtmlEncode(Eval("sycontents").ToString()) %></div></ItemTemplate>
    </asp:DataList>
    <asp:GridView ID="gvSuibiScore" runat="server" AutoGenerateColumns="false" ShowFooter="true" OnRowCreated="GvviewRowCreated" OnRowDataBound="GvViewRowDataBound">
        <Columns>
            <asp:BoundField DataField="id" HeaderText="id" />
            <asp:TemplateField HeaderText="检查日期"><ItemTemplate><asp:Label ID="lbcheckdate" runat="server" Text='<%# Eval("checkdate") %>' /></ItemTemplate></asp:TemplateField>
            <asp:BoundField DataField="process" HeaderText="完成情况" />
            <asp:BoundField DataField="score" HeaderText="分数" />
            <asp:BoundField DataField="checknote" HeaderText="备注" />
            <asp:BoundField DataField="checkername" HeaderText="检查人" />
        </Columns>
    </asp:GridView>
    分数 <asp:TextBox ID="tbSuibi" runat="server" Width="60" />
    <asp:RequiredFieldValidator ID="RequiredFieldValidator10" runat="server" ControlToValidate="tbSuibi" ValidationGroup="suibi" Display="Dynamic" ErrorMessage="请填写分数" />
    <asp:RegularExpressionValidator ID="RegularExpressionValidator18" runat="server" ControlToValidate="tbSuibi" ValidationGroup="suibi" Display="Dynamic" ValidationExpression="^\d+(\.\d+)?$" ErrorMessage="分数格式不正确" />
    备注 <asp:TextBox ID="tbSuibiNote" runat="server" />
    <asp:Button ID="btAddSuibi" runat="server" Text="评分" OnClick="BtAddSuibiClick" ValidationGroup="suibi" />
    <asp:LinkButton ID="lbtSuibi_c" runat="server" Text="收起" OnClick="LbtSuibiCClick" CausesValidation="false" />
</asp:Panel>

<h4><asp:LinkButton ID="lbtJihua" runat="server" Text="显示活动计划" OnClick="LbtJihuaClick" CausesValidation="false" /></h4>
<asp:Panel ID="plJihua" runat="server" Visible="false">
    <asp:GridView ID="GridView1" runat="server" AutoGenerateColumns="false" OnRowCreated="GridView1RowCreated" OnRowDataBound="GridView1RowDataBound">
        <Columns>
            <asp:BoundField DataField="id" HeaderText="id" />
            <asp:BoundField DataField="sytitle" HeaderText="标题" />
            <asp:BoundField DataField="state" HeaderText="状态" />
            <asp:TemplateField HeaderText="查看"><ItemTemplate><asp:HyperLink ID="HyperLink_select" runat="server" Text="查看" Target="_blank" /></ItemTemplate></asp:TemplateField>
        </Columns>
    </asp:GridView>
    <div id="divJihuaScore_view" runat="server" visible="false">分数：<asp:Label ID="lbJihuaScore" runat="server" /> <asp:Label ID="lbJihuaNote" runat="server" /> 检查日期：<asp:Label ID="lbJihuaDate" runat="server" /><asp:Label ID="lbJihuaid" runat="server" Visible="false" /></div>
    <div id="divJihuaScore" runat="server">
        分数 <asp:TextBox ID="tbJihuaScore" runat="server" Width="60" />
        <asp:RequiredFieldValidator ID="RequiredFieldValidator11" runat="server" ControlToValidate="tbJihuaScore" ValidationGroup="jihua" Display="Dynamic" ErrorMessage="请填写分数" />
        <asp:RegularExpressionValidator ID="RegularExpressionValidator19" runat="server" ControlToValidate="tbJihuaScore" ValidationGroup="jihua" Display="Dynamic" ValidationExpression="^\d+(\.\d+)?$" ErrorMessage="分数格式不正确" />
        备注 <asp:TextBox ID="tbJihuaNote" runat="server" />
        <asp:Button ID="btAddjihua" runat="server" Text="评分" OnClick="BtAddjihuaClick" ValidationGroup="jihua" />
    </div>
    <asp:LinkButton ID="lbtJihua_c" runat="server" Text="收起" OnClick="LbtJihuaCClick" CausesValidation="false" />
</asp:Panel>

<h4><asp:LinkButton ID="lbtZongji" runat="server" Text="显示活动总结" OnClick="LbtZongjiClick" CausesValidation="false" /></h4>
<asp:Panel ID="plZongjie" runat="server" Visible="false">
    <asp:GridView ID="GridView2" runat="server" AutoGenerateColumns="false" OnRowCreated="GridView1RowCreated" OnRowDataBound="GridView1RowDataBound">
        <Columns>
            <asp:BoundField DataField="id" HeaderText="id" />
            <asp:BoundField DataField="sytitle" HeaderText="标题" />
            <asp:BoundField DataField="state" HeaderText="状态" />
            <asp:TemplateField HeaderText="查看"><ItemTemplate><asp:HyperLink ID="HyperLink_select" runat="server" Text="查看" Target="_blank" /></ItemTemplate></asp:TemplateField>
        </Columns>
    </asp:GridView>
    <div id="divZongjie_view" runat="server" visible="false">分数：<asp:Label ID="lbZongjieScore" runat="server" /> <asp:Label ID="lbZongjieNote" runat="server" /> 检查日期：<asp:Label ID="lbZongjieDate" runat="server" /><asp:Label ID="lbZongjieid" runat="server" Visible="false" /></div>
    <div id="divZongjie" runat="server">
        分数 <asp:TextBox ID="tbZongjieScore" runat="server" Width="60" />
        <asp:RequiredFieldValidator ID="RequiredFieldValidator12" runat="server" ControlToValidate="tbZongjieScore" ValidationGroup="zongjie" Display="Dynamic" ErrorMessage="请填写分数" />
        <asp:RegularExpressionValidator ID="RegularExpressionValidator20" runat="server" ControlToValidate="tbZongjieScore" ValidationGroup="zongjie" Display="Dynamic" ValidationExpression="^\d+(\.\d+)?$" ErrorMessage="分数格式不正确" />
        备注 <asp:TextBox ID="tbZongjieNote" runat="server" />
        <asp:Button ID="btAddzongfen" runat="server" Text="评分" OnClick="BtAddZongfenClick" ValidationGroup="zongjie" />
    </div>
    <asp:LinkButton ID="lbtZongjie_c" runat="server" Text="收起" OnClick="LbtZongjieCClick" CausesValidation="false" />
</asp:Panel>
</form>
</body>
</html>
