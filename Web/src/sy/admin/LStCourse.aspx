<%@ Page Language="C#" AutoEventWireup="true" CodeBehind="LStCourse.aspx.cs" Inherits="Web.sy.admin.LStCourse" %>
<!DOCTYPE html>
<html>
<head id="Head1" runat="server"><meta charset="utf-8" /><title>社团类别学期设置</title></head>
<body>
<form id="form1" runat="server">
<asp:Panel ID="plZong" runat="server">
    <h4>社团类别（当前学期：<asp:Label ID="lbSemester" runat="server" />） <a href="LStCourseAdd.aspx">社团类别设置</a> <a href="LCourseStAdd.aspx">社团设置</a></h4>
    <div>
        社团类别 <asp:DropDownList ID="ddlCourse" runat="server" />
        <asp:Button ID="btCoursegrade" runat="server" Text="添加" OnClick="BtCourseGradeClick" />
    </div>
    <asp:GridView ID="GridView2" runat="server" AutoGenerateColumns="false" OnRowCreated="GridView2RowCreated" OnRowDeleting="GridView2RowDeleting"
        OnSelectedIndexChanging="GridView2SelectedIndexChanging" OnRowDataBound="GridView2RowDataBound">
        <Columns>
            <asp:BoundField DataField="id" HeaderText="id" />
            <asp:BoundField DataField="coursecode" HeaderText="类别编码" />
            <asp:BoundField DataField="coursename" HeaderText="社团类别" />
            <asp:BoundField DataField="managerid" HeaderText="负责人编号" />
            <asp:BoundField DataField="managername" HeaderText="负责人" />
            <asp:BoundField DataField="labname" HeaderText="活动室" />
            <asp:CommandField ShowSelectButton="true" SelectText="设置" />
            <asp:TemplateField HeaderText="删除">
                <ItemTemplate><asp:LinkButton ID="lbtDel" runat="server" CommandName="Delete" Text="删除" OnClientClick="return confirm('确定删除？');" /></ItemTemplate>
            </asp:TemplateField>
        </Columns>
    </asp:GridView>
</asp:Panel>
<asp:Panel ID="plEditCourse" runat="server" Visible="false">
    <h4>设置社团类别：<asp:Label ID="lbEditCourse" runat="server" /><asp:Label ID="lbEditId" runat="server" Visible="false" /></h4>
    <div>负责人 <asp:TextBox ID="tbEditTeacher" runat="server" /> （人员编号）</div>
    <div>活动室 <asp:CheckBoxList ID="cblEditLab" runat="server" RepeatDirection="Horizontal" RepeatLayout="Flow" /></div>
    <asp:Button ID="btEDit" runat="server" Text="保存" OnClick="BtEDitClick" />
</asp:Panel>
</form>
</body>
</html>
