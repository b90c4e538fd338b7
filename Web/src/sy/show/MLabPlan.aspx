<%@ Page Language="C#" AutoEventWireup="true" CodeBehind="MLabPlan.aspx.cs" Inherits="Web.sy.show.MLabPlan" %>
<!DOCTYPE html>
<html>
<head id="Head1" runat="server"><meta charset="utf-8" /><title>实验安排</title></head>
<body>
<form id="fom" runat="server">
<h4>实验安排 <asp:Label ID="lbDay" runat="server" /></h4>
<div>实验室 <asp:CheckBoxList ID="cblLab" runat="server" AutoPostBack="true" RepeatDirection="Horizontal" RepeatLayout="Flow" OnSelectedIndexChanged="CblLabSelectedIndexChanged" /></div>
<div>
    <asp:RadioButtonList ID="rblDate" runat="server" AutoPostBack="true" RepeatDirection="Horizontal" RepeatLayout="Flow" OnSelectedIndexChanged="CblLabSelectedIndexChanged">
        <asp:ListItem Value="今天" Selected="True">今天</asp:ListItem>
        <asp:ListItem Value="明天">明天</asp:ListItem>
        <asp:ListItem Value="指定日期">指定日期</asp:ListItem>
    </asp:RadioButtonList>
    <asp:TextBox ID="tbDate" runat="server" placeholder="yyyy-MM-dd" Width="100" />
    <asp:Button ID="btCha" runat="server" Text="查询" OnClick="BtChaClick" />
</div>
<asp:GridView ID="GridView1" runat="server" AutoGenerateColumns="false" OnRowCreated="GridView1RowCreated" OnRowDataBound="GridView1RowDataBound" OnSelectedIndexChanging="GridView1SelectedIndexChanging">
    <Columns>
        <asp:BoundField DataField="id" HeaderText="id" />
        <asp:BoundField DataField="planid" HeaderText="planid" />
        <asp:BoundField DataField="classid" HeaderText="节次" />
        <asp:BoundField DataField="labname" HeaderText="实验室" />
        <asp:BoundField DataField="coursename" HeaderText="学科" />
        <asp:BoundField DataField="grade" HeaderText="年级" />
        <asp:TemplateField HeaderText="班级"><ItemTemplate><asp:Label ID="Label1" runat="server" Text='<%# Eval("classname") %>' /></ItemTemplate></asp:TemplateField>
        <asp:BoundField DataField="teachername" HeaderText="教师" />
        <asp:BoundField DataField="planname" HeaderText="课题" />
        <asp:BoundField DataField="syzhunbei" HeaderText="实验器材" />
        <asp:BoundField DataField="state" HeaderText="状态" />
        <asp:BoundField DataField="coursename" HeaderText="coursename" />
        <asp:CommandField ShowSelectButton="true" SelectText="处理" />
    </Columns>
</asp:GridView>
<table id="tbdetails" runat="server" visible="false">
    <tr><td>实验室</td><td><asp:Label ID="lbLab" runat="server" /> 第<asp:Label ID="lbPlanclassid" runat="server" />节</td></tr>
    <tr><td>班级</td><td><asp:Label ID="lbCourse" runat="server" /> <asp:Label ID="lbGrade" runat="server" />年级<asp:Label ID="lbClassid" runat="server" />班
        <asp:Label ID="lbCoursecode" runat="server" Visible="false" /><asp:Label ID="lbId" runat="server" Visible="false" /><asp:Label ID="lbPlanid" runat="server" Visible="false" /></td></tr>
    <tr><td>教师</td><td><asp:Label ID="lbTeachername" runat="server" /></td></tr>
    <tr><td>课题</td><td><asp:Label ID="lbPlanname" runat="server" /></td></tr>
    <tr><td>器材</td><td><asp:Label ID="lbSyzhunbei" runat="server" /></td></tr>
    <tr><td colspan="2">
        <table id="tbPingjia" runat="server" visible="false">
            <tr><td>准时实验</td><td><asp:RadioButtonList ID="rblZhun" runat="server" RepeatDirection="Horizontal" RepeatLayout="Flow"><asp:ListItem Selected="True">是</asp:ListItem><asp:ListItem>否</asp:ListItem></asp:RadioButtonList></td></tr>
            <tr><td>准备充分</td><td><asp:RadioButtonList ID="rblBei" runat="server" RepeatDirection="Horizontal" RepeatLayout="Flow"><asp:ListItem Selected="True">是</asp:ListItem><asp:ListItem>否</asp:ListItem></asp:RadioButtonList></td></tr>
            <tr><td>仪器完好</td><td><asp:RadioButtonList ID="rblHao" runat="server" RepeatDirection="Horizontal" RepeatLayout="Flow"><asp:ListItem Selected="True">是</asp:ListItem><asp:ListItem>否</asp:ListItem></asp:RadioButtonList></td></tr>
            <tr><td>缺勤学生</td><td><asp:TextBox ID="tbAtt" runat="server" MaxLength="200" /></td></tr>
            <tr><td colspan="2"><asp:Button ID="btpingjia" runat="server" Text="评价并完成" OnClick="BtPingjiaClick" /></td></tr>
        </table>
    </td></tr>
    <tr><td colspan="2"><asp:Button ID="btQuxiao" runat="server" Text="实验取消" OnClick="BtQuxiaoClick" />
        <asp:Panel ID="plQuxiao" runat="server" Visible="false">
            原因 <asp:DropDownList ID="ddlCourse" runat="server"><asp:ListItem>教师原因</asp:ListItem><asp:ListItem>实验室原因</asp:ListItem><asp:ListItem>其他</asp:ListItem></asp:DropDownList>
            说明 <asp:TextBox ID="tbQiaoxiaoCourse" runat="server" MaxLength="200" />
            <asp:Button ID="btQuerenquxiao" runat="server" Text="确认取消" OnClick="BtQuerenquxiaoClick" OnClientClick="return confirm('确定取消该实验？');" />
        </asp:Panel>
    </td></tr>
</table>
</form>
</body>
</html>
