<%@ Page Language="C#" AutoEventWireup="true" CodeBehind="LCourse.aspx.cs" Inherits="Web.sy.admin.LCourse" %>
<!DOCTYPE html>
<html>
<head id="Head1" runat="server"><meta charset="utf-8" /><title>学科年级设置</title></head>
<body>
<form id="form1" runat="server">
<asp:Panel ID="plZong" runat="server">
    <h4>学科年级设置（当前学期：<asp:Label ID="lbSemester" runat="server" />） <asp:HyperLink ID="HyperLink1" runat="server" NavigateUrl="LCourseAdd.aspx" Text="学科设置" /></h4>
    <div>
        学科 <asp:DropDownList ID="ddlCourse" runat="server" />
        年级 <asp:CheckBoxList ID="cblGrade" runat="server" RepeatDirection="Horizontal" RepeatLayout="Flow" />
        <asp:Button ID="btCoursegrade" runat="server" Text="添加" OnClick="BtCourseGradeClick" />
    </div>
    <asp:GridView ID="GridView2" runat="server" AutoGenerateColumns="false" OnRowCreated="GridView2RowCreated" OnRowDeleting="GridView2RowDeleting"
        OnSelectedIndexChanging="GridView2SelectedIndexChanging" OnRowDataBound="GridView2RowDataBound">
        <Columns>
            <asp:BoundField DataField="id" HeaderText="id" />
            <asp:BoundField DataField="coursecode" HeaderText="学科编码" />
            <asp:BoundField DataField="coursename" HeaderText="学科" />
            <asp:BoundField DataField="grade" HeaderText="年级" />
            <asp:BoundField DataField="managerid" HeaderText="负责人编号" />
            <asp:BoundField DataField="managername" HeaderText="负责人" />
            <asp:BoundField DataField="labname" HeaderText="实验室" />
            <asp:CommandField ShowSelectButton="true" SelectText="设置" />
            <asp:TemplateField HeaderText="删除">
                <ItemTemplate><asp:LinkButton ID="lbtDel" runat="server" CommandName="Delete" Text="删除" OnClientClick="return confirm('确定删除？');" /></ItemTemplate>
            </asp:TemplateField>
        </Columns>
    </asp:GridView>
    <h4>教师任课班级</h4>
    <div><asp:Button ID="Button2" runat="server" Text="生成教师班级" OnClick="Button2Click" /></div>
    <div>学科 <asp:RadioButtonList ID="rblCourse" runat="server" AutoPostBack="true" RepeatDirection="Horizontal" RepeatLayout="Flow" OnSelectedIndexChanged="RblCourseSelectedIndexChanged" /></div>
    <div>年级 <asp:RadioButtonList ID="rblGrade" runat="server" AutoPostBack="true" RepeatDirection="Horizontal" RepeatLayout="Flow" OnSelectedIndexChanged="RblGradeSelectedIndexChanged" /></div>
    <asp:GridView ID="GridView3" runat="server" AutoGenerateColumns="false" OnRowEditing="GridView3_RowEditing" OnRowUpdating="GridView3_RowUpdating"
        OnRowCancelingEdit="GridView3_RowCancelingEdit">
        <Columns>
            <asp:BoundField DataField="id" HeaderText="id" ReadOnly="true" />
            <asp:BoundField DataField="class" HeaderText="班级" ReadOnly="true" />
            <asp:TemplateField HeaderText="教师">
                <ItemTemplate><asp:Label ID="lbviewTeacher" runat="server" Text='<%# Eval("teachername") %>' /></ItemTemplate>
                <EditItemTemplate><asp:TextBox ID="tbEditTeachd" runat="server" Text='<%# Eval("teacherid") %>' /> （人员编号或姓名）</EditItemTemplate>
            </asp:TemplateField>
            <asp:BoundField DataField="checked" HeaderText="审核" ReadOnly="true" />
            <asp:CommandField ShowEditButton="true" EditText="修改" UpdateText="更新" CancelText="取消" />
        </Columns>
    </asp:GridView>
    <asp:Button ID="btChecked" runat="server" Text="审核" Visible="false" OnClick="BtCheckedClick" />
</asp:Panel>
<asp:Panel ID="plEditCourse" runat="server" Visible="false">
    <h4>设置学科：<asp:Label ID="lbEditCourse" runat="server" /><asp:Label ID="lbEditId" runat="server" Visible="false" /></h4>
    <div>年级 <asp:CheckBoxList ID="cblEditGrade" runat="server" RepeatDirection="Horizontal" RepeatLayout="Flow" /></div>
    <div>负责人 <asp:TextBox ID="tbEditTeacher" runat="server" /> （人员编号）</div>
    <div>实验室 <asp:CheckBoxList ID="cblEditLab" runat="server" RepeatDirection="Horizontal" RepeatLayout="Flow" /></div>
    <asp:Button ID="btEDit" runat="server" Text="保存" OnClick="BtEDitClick" />
</asp:Panel>
</form>
</body>
</html>
