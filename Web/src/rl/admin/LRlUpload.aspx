<%@ Page Language="C#" AutoEventWireup="true" CodeBehind="LRlUpload.aspx.cs" Inherits="Web.rl.admin.LRlUpload" %>
<!DOCTYPE html>
<html>
<head id="Head1" runat="server"><meta charset="utf-8" /><title>导入档案</title></head>
<body>
<form id="form1" runat="server">
<h4>导入档案</h4>
<div>Excel 文件 <asp:FileUpload ID="FileUpload1" runat="server" /> <asp:Button ID="btLoad1" runat="server" Text="上传" OnClick="BtLoad1Click" /></div>
<div><asp:Label ID="lbRowsNum1" runat="server" /></div>
<asp:Image ID="Image1" runat="server" ImageUrl="/images/blank.gif" AlternateText="样表" />
<div id="divview" runat="server" visible="false">
<asp:GridView ID="GridView1" runat="server" AutoGenerateColumns="true" OnRowDataBound="GridView1RowDataBound" OnRowCreated="GridView1RowCreated" />
<div>为档案的每个项目选择表中的列：</div>
<table>
    <tr><td>人员编号</td><td><asp:DropDownList ID="A1" runat="server" /></td></tr>
    <tr><td>姓名</td><td><asp:DropDownList ID="A2" runat="server" /></td></tr>
    <tr><td>身份证号</td><td><asp:DropDownList ID="A3" runat="server" /></td></tr>
    <tr><td>所属机构</td><td><asp:DropDownList ID="A4" runat="server" /></td></tr>
    <tr><td>性别</td><td><asp:DropDownList ID="A5" runat="server" /></td></tr>
    <tr><td>民族</td><td><asp:DropDownList ID="A6" runat="server" /></td></tr>
    <tr><td>籍贯</td><td><asp:DropDownList ID="A7" runat="server" /></td></tr>
    <tr><td>出生日期</td><td><asp:DropDownList ID="A8" runat="server" /></td></tr>
    <tr><td>健康状况</td><td><asp:DropDownList ID="A9" runat="server" /></td></tr>
    <tr><td>婚姻状况</td><td><asp:DropDownList ID="A10" runat="server" /></td></tr>
    <tr><td>人员性质</td><td><asp:DropDownList ID="A11" runat="server" /></td></tr>
    <tr><td>外语语种</td><td><asp:DropDownList ID="A12" runat="server" /></td></tr>
    <tr><td>外语水平</td><td><asp:DropDownList ID="A13" runat="server" /></td></tr>
    <tr><td>宗教信仰</td><td><asp:DropDownList ID="A14" runat="server" /></td></tr>
    <tr><td>住址</td><td><asp:DropDownList ID="A15" runat="server" /></td></tr>
    <tr><td>邮编</td><td><asp:DropDownList ID="A16" runat="server" /></td></tr>
    <tr><td>移动电话</td><td><asp:DropDownList ID="A18" runat="server" /></td></tr>
    <tr><td>电子信箱</td><td><asp:DropDownList ID="A19" runat="server" /></td></tr>
    <tr><td>最高学历</td><td><asp:DropDownList ID="A20" runat="server" /></td></tr>
    <tr><td>最高学历学校</td><td><asp:DropDownList ID="A21" runat="server" /></td></tr>
    <tr><td>最高学历专业</td><td><asp:DropDownList ID="A22" runat="server" /></td></tr>
    <tr><td>最高学历时间</td><td><asp:DropDownList ID="A23" runat="server" /></td></tr>
    <tr><td>最高学位</td><td><asp:DropDownList ID="A24" runat="server" /></td></tr>
    <tr><td>第一学历</td><td><asp:DropDownList ID="A25" runat="server" /></td></tr>
    <tr><td>第一学历学校</td><td><asp:DropDownList ID="A26" runat="server" /></td></tr>
    <tr><td>第一学历专业</td><td><asp:DropDownList ID="A27" runat="server" /></td></tr>
    <tr><td>第一学历时间</td><td><asp:DropDownList ID="A28" runat="server" /></td></tr>
    <tr><td>参加工作年月</td><td><asp:DropDownList ID="A29" runat="server" /></td></tr>
    <tr><td>工龄</td><td><asp:DropDownList ID="A30" runat="server" /></td></tr>
    <tr><td>进入本单位时间</td><td><asp:DropDownList ID="A31" runat="server" /></td></tr>
    <tr><td>进入方式</td><td><asp:DropDownList ID="A32" runat="server" /></td></tr>
    <tr><td>现任职务</td><td><asp:DropDownList ID="A33" runat="server" /></td></tr>
    <tr><td>在职情况</td><td><asp:DropDownList ID="A34" runat="server" /></td></tr>
    <tr><td>职业资格</td><td><asp:DropDownList ID="A35" runat="server" /></td></tr>
    <tr><td>职业资格证书编号</td><td><asp:DropDownList ID="A36" runat="server" /></td></tr>
    <tr><td>职业资格证书颁发日期</td><td><asp:DropDownList ID="A37" runat="server" /></td></tr>
    <tr><td>职业资格认定机构</td><td><asp:DropDownList ID="A38" runat="server" /></td></tr>
    <tr><td>行政职务</td><td><asp:DropDownList ID="A39" runat="server" /></td></tr>
    <tr><td>行政职务任职年月</td><td><asp:DropDownList ID="A40" runat="server" /></td></tr>
    <tr><td>行政职务任命单位</td><td><asp:DropDownList ID="A41" runat="server" /></td></tr>
    <tr><td>党派</td><td><asp:DropDownList ID="A42" runat="server" /></td></tr>
    <tr><td>参加党派时间</td><td><asp:DropDownList ID="A43" runat="server" /></td></tr>
    <tr><td>党内职务</td><td><asp:DropDownList ID="A44" runat="server" /></td></tr>
    <tr><td>党内职务任职年月</td><td><asp:DropDownList ID="A45" runat="server" /></td></tr>
    <tr><td>党内职务任命单位</td><td><asp:DropDownList ID="A46" runat="server" /></td></tr>
    <tr><td>主专业技术职称</td><td><asp:DropDownList ID="A47" runat="server" /></td></tr>
    <tr><td>主专业技术职称级别</td><td><asp:DropDownList ID="A48" runat="server" /></td></tr>
    <tr><td>主专业技术职称取得时间</td><td><asp:DropDownList ID="A49" runat="server" /></td></tr>
    <tr><td>聘任职称</td><td><asp:DropDownList ID="A50" runat="server" /></td></tr>
    <tr><td>聘任日期</td><td><asp:DropDownList ID="A51" runat="server" /></td></tr>
    <tr><td>其他专业技术职称</td><td><asp:DropDownList ID="A52" runat="server" /></td></tr>
    <tr><td>其他专业技术职称级别</td><td><asp:DropDownList ID="A53" runat="server" /></td></tr>
    <tr><td>工人技术等级</td><td><asp:DropDownList ID="A54" runat="server" /></td></tr>
    <tr><td>工人技术等级取得时间</td><td><asp:DropDownList ID="A55" runat="server" /></td></tr>
    <tr><td>工人技术等级聘任职务</td><td><asp:DropDownList ID="A56" runat="server" /></td></tr>
    <tr><td>工人技术等级聘任时间</td><td><asp:DropDownList ID="A57" runat="server" /></td></tr>
    <tr><td>照片文件名</td><td><asp:DropDownList ID="pic" runat="server" /></td></tr>
</table>
<asp:Button ID="btLoad2" runat="server" Text="导入" OnClick="BtLoad2Click" />
</div>
</form>
</body>
</html>
