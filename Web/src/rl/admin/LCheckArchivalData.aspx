<%@ Page Language="C#" AutoEventWireup="true" CodeBehind="LCheckArchivalData.aspx.cs" Inherits="Web.rl.admin.LCheckArchivalData" %>
<!DOCTYPE html>
<html>
<head id="Head1" runat="server"><meta charset="utf-8" /><title>档案修改审核</title></head>
<body>
<form id="form1" runat="server">
<div><asp:LinkButton ID="lbtjiben" runat="server" Text="档案修改审核" OnClick="LbtJibenClick" CausesValidation="false" /> |
    <asp:LinkButton ID="lbtkaohe" runat="server" Text="考核记录审核" OnClick="LbtKaoheClick" CausesValidation="false" /> |
    <asp:LinkButton ID="linkjianli" runat="server" Text="工作经历审核" OnClick="LbtJianliClick" CausesValidation="false" /></div>
<h4>档案修改审核</h4>
<div>项目 <asp:DropDownList ID="ddlList" runat="server"><asp:ListItem Selected="True">所有</asp:ListItem><asp:ListItem>照片</asp:ListItem><asp:ListItem>姓名</asp:ListItem><asp:ListItem>身份证号</asp:ListItem><asp:ListItem>所属机构</asp:ListItem><asp:ListItem>性别</asp:ListItem><asp:ListItem>民族</asp:ListItem><asp:ListItem>籍贯</asp:ListItem><asp:ListItem>出生日期</asp:ListItem><asp:ListItem>健康状况</asp:ListItem><asp:ListItem>婚姻状况</asp:ListItem><asp:ListItem>人员性质</asp:ListItem><asp:ListItem>外语语种</asp:ListItem><asp:ListItem>外语水平</asp:ListItem><asp:ListItem>宗教信仰</asp:ListItem><asp:ListItem>住址</asp:ListItem><asp:ListItem>邮编</asp:ListItem><asp:ListItem>固定电话</asp:ListItem><asp:ListItem>移动电话</asp:ListItem><asp:ListItem>电子信箱</asp:ListItem><asp:ListItem>最高学历</asp:ListItem><asp:ListItem>最高学历学校</asp:ListItem><asp:ListItem>最高学历专业</asp:ListItem><asp:ListItem>最高学历时间</asp:ListItem><asp:ListItem>最高学位</asp:ListItem><asp:ListItem>第一学历</asp:ListItem><asp:ListItem>第一学历学校</asp:ListItem><asp:ListItem>第一学历专业</asp:ListItem><asp:ListItem>第一学历时间</asp:ListItem><asp:ListItem>参加工作年月</asp:ListItem><asp:ListItem>工龄</asp:ListItem><asp:ListItem>进入本单位时间</asp:ListItem><asp:ListItem>进入方式</asp:ListItem><asp:ListItem>现任职务</asp:ListItem><asp:ListItem>在职情况</asp:ListItem><asp:ListItem>职业资格</asp:ListItem><asp:ListItem>职业资格证书编号</asp:ListItem><asp:ListItem>职业资格证书颁发日期</asp:ListItem><asp:ListItem>职业资格认定机构</asp:ListItem><asp:ListItem>行政职务</asp:ListItem><asp:ListItem>行政职务任职年月</asp:ListItem><asp:ListItem>行政职务任命单位</asp:ListItem><asp:ListItem>党派</asp:ListItem><asp:ListItem>参加党派时间</asp:ListItem><asp:ListItem>党内职务</asp:ListItem><asp:ListItem>党内职务任职年月</asp:ListItem><asp:ListItem>党内职务任命单位</asp:ListItem><asp:ListItem>主专业技术职称</asp:ListItem><asp:ListItem>主专业技术职称级别</asp:ListItem><asp:ListItem>主专业技术职称取得时间</asp:ListItem><asp:ListItem>聘任职称</asp:ListItem><asp:ListItem>聘任日期</asp:ListItem><asp:ListItem>其他专业技术职称</asp:ListItem><asp:ListItem>其他专业技术职称级别</asp:ListItem><asp:ListItem>工人技术等级</asp:ListItem><asp:ListItem>工人技术等级取得时间</asp:ListItem><asp:ListItem>工人技术等级聘任职务</asp:ListItem><asp:ListItem>工人技术等级聘任时间</asp:ListItem></asp:DropDownList> 所属机构 <asp:DropDownList ID="ddlDepartment" runat="server" /> 人员编号/姓名 <asp:TextBox ID="tbStaff" runat="server" /><asp:RegularExpressionValidator ID="RegularExpressionValidator4" runat="server" ControlToValidate="tbStaff" ValidationExpression="^[^&lt;&gt;']*$" Display="Dynamic" ErrorMessage="含有不允许的字符" ValidationGroup="q1" /> <asp:Button ID="btQuery1" runat="server" Text="查询未审核" OnClick="BtnQueryClick" ValidationGroup="q1" /> <asp:Label ID="lbRowscountview" runat="server" /></div>
<div id="divstaff" runat="server" visible="false">
    <table>
        <tr><td>人员编号</td><td><asp:Label ID="lbStaffnumber" runat="server" /></td><td>姓名</td><td><asp:Label ID="lbStaffName" runat="server" /></td><td>所属机构</td><td><asp:Label ID="lbDepartment" runat="server" /></td></tr>
        <tr><td>项目</td><td><asp:Label ID="lbProject" runat="server" /></td><td>修改为</td><td colspan="3"><asp:Label ID="lbprojectcontent" runat="server" /><asp:HyperLink ID="HyperLink3" runat="server" Target="_blank" Text="查看原图" Visible="false"><asp:Image ID="Image1" runat="server" /></asp:HyperLink></td></tr>
    </table>
    <span style="display:none"><asp:Label ID="lbId" runat="server" /><asp:Label ID="lbprojetid" runat="server" /><asp:Label ID="lbprojectcontentid" runat="server" /><asp:Label ID="lbPicurl" runat="server" /></span>
    <asp:Button ID="btChecked" runat="server" Text="审核通过" OnClick="BtCheckedClick" CausesValidation="false" />
    未通过原因 <asp:TextBox ID="tbNotChecked" runat="server" /> <asp:Button ID="btNotChecked" runat="server" Text="审核未通过" OnClick="BtNotCheckedClick" CausesValidation="false" />
</div>
<asp:GridView ID="GridView1" runat="server" AutoGenerateColumns="false" OnRowDeleting="GridView1RowDeleting" OnSelectedIndexChanging="GridView1SelectedIndexChanging" OnRowCreated="GridView1RowCreated" OnRowDataBound="GridView1RowDataBound" OnRowUpdating="GridView1RowUpdating">
    <Columns>
        <asp:TemplateField>
            <HeaderTemplate><asp:CheckBox ID="CheckBox2" runat="server" AutoPostBack="true" OnCheckedChanged="CheckBox2CheckedChanged" Text="全选" /></HeaderTemplate>
            <ItemTemplate><asp:CheckBox ID="CheckBox1" runat="server" /></ItemTemplate>
        </asp:TemplateField>
        <asp:TemplateField HeaderText="审核"><ItemTemplate><asp:LinkButton ID="lbtSelect" runat="server" CommandName="Select" Text="审核" CausesValidation="false" /></ItemTemplate></asp:TemplateField>
        <asp:BoundField DataField="staffnumber" HeaderText="人员编号" />
        <asp:BoundField DataField="staffname" HeaderText="姓名" />
        <asp:BoundField DataField="department" HeaderText="所属机构" />
        <asp:BoundField DataField="project" HeaderText="项目" />
        <asp:TemplateField HeaderText="修改为"><ItemTemplate><asp:Label ID="Label1" runat="server" Text='<%# Eval("projectcontent") %>' /><asp:HyperLink ID="HyperLink1" runat="server" Target="_blank" Text='<%# Eval("picname") %>' /></ItemTemplate></asp:TemplateField>
        <asp:BoundField DataField="edittime" HeaderText="提交时间" />
        <asp:BoundField DataField="checked" HeaderText="状态" />
        <asp:TemplateField HeaderText="删除"><ItemTemplate><asp:LinkButton ID="lbtDel" runat="server" CommandName="Delete" Text="删除" CausesValidation="false" OnClientClick="return confirm('删除该记录？');" /></ItemTemplate></asp:TemplateField>
        <asp:BoundField DataField="id" HeaderText="id" />
        <asp:BoundField DataField="projetid" HeaderText="项目编号" />
        <asp:BoundField DataField="projectcontentid" HeaderText="内容编号" />
    </Columns>
</asp:GridView>
<asp:Panel ID="plOutput" runat="server" Visible="false"><asp:Button ID="btChecded" runat="server" Text="选中记录审核通过" OnClick="BtChecdedClick" CausesValidation="false" /> <asp:Button ID="btDel" runat="server" Text="删除选中记录" OnClick="BtDelClick" CausesValidation="false" OnClientClick="return confirm('删除选中的记录？');" /></asp:Panel>
<h4>已审核记录</h4>
<div>所属机构 <asp:DropDownList ID="ddlDepartment2" runat="server" /> 人员编号/姓名 <asp:TextBox ID="tbStaff2" runat="server" /><asp:RegularExpressionValidator ID="RegularExpressionValidator3" runat="server" ControlToValidate="tbStaff2" ValidationExpression="^[^&lt;&gt;']*$" Display="Dynamic" ErrorMessage="含有不允许的字符" ValidationGroup="q2" />
    <asp:RadioButtonList ID="rbl1" runat="server" RepeatDirection="Horizontal" RepeatLayout="Flow"><asp:ListItem Selected="True">审核通过</asp:ListItem><asp:ListItem>审核未通过</asp:ListItem></asp:RadioButtonList> <asp:Button ID="btQuery2" runat="server" Text="查询" OnClick="BtnQuery2Click" ValidationGroup="q2" /> <asp:Label ID="lbRowscountview2" runat="server" /></div>
<asp:GridView ID="GridView2" runat="server" AutoGenerateColumns="false" OnRowDeleting="GridView2RowDeleting" OnRowCreated="GridView2RowCreated" OnRowDataBound="GridView2RowDataBound">
    <Columns>
        <asp:TemplateField>
            <HeaderTemplate><asp:CheckBox ID="CheckBox4" runat="server" AutoPostBack="true" OnCheckedChanged="CheckBox4_CheckedChanged" Text="全选" /></HeaderTemplate>
            <ItemTemplate><asp:CheckBox ID="CheckBox3" runat="server" /></ItemTemplate>
        </asp:TemplateField>
        <asp:BoundField DataField="staffnumber" HeaderText="人员编号" />
        <asp:BoundField DataField="staffname" HeaderText="姓名" />
        <asp:BoundField DataField="department" HeaderText="所属机构" />
        <asp:BoundField DataField="project" HeaderText="项目" />
        <asp:BoundField DataField="projectcontent" HeaderText="修改为" />
        <asp:BoundField DataField="edittime" HeaderText="提交时间" />
        <asp:BoundField DataField="checked" HeaderText="审核结果" />
        <asp:BoundField DataField="manager" HeaderText="审核人" />
        <asp:BoundField DataField="managetime" HeaderText="审核时间" />
        <asp:TemplateField HeaderText="删除"><ItemTemplate><asp:LinkButton ID="lbtDel" runat="server" CommandName="Delete" Text="删除" CausesValidation="false" OnClientClick="return confirm('删除该记录？');" /></ItemTemplate></asp:TemplateField>
        <asp:BoundField DataField="id" HeaderText="id" />
        <asp:BoundField DataField="projetid" HeaderText="项目编号" />
    </Columns>
</asp:GridView>
<asp:Panel ID="plOutput2" runat="server" Visible="false"><asp:Button ID="btDel2" runat="server" Text="删除选中记录" OnClick="BtDel2Click" Visible="false" CausesValidation="false" OnClientClick="return confirm('删除选中的记录？');" />
</asp:Panel>
</form>
</body>
</html>
