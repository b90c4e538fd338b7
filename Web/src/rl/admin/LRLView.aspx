<%@ Page Language="C#" AutoEventWireup="true" CodeBehind="LRLView.aspx.cs" Inherits="Web.rl.admin.LRLView" %>
<!DOCTYPE html>
<html>
<head id="Head1" runat="server"><meta charset="utf-8" /><title>人员档案</title></head>
<body>
<form id="form1" runat="server">
<h4>人员档案</h4>
<table>
    <tr><td>人员编号</td><td><asp:Label ID="A1" runat="server" /></td></tr>
    <tr><td>照片</td><td><asp:HyperLink ID="hlimg" runat="server" Target="_blank"><asp:Image ID="img" runat="server" /></asp:HyperLink></td></tr>
    <tr><td>姓名</td><td><asp:Label ID="A2" runat="server" /></td></tr>
    <tr><td>身份证号</td><td><asp:Label ID="A3" runat="server" /> <asp:HyperLink ID="hla3a" runat="server" Target="_blank" Text="扫描件" /> <asp:HyperLink ID="hla3b" runat="server" Target="_blank" Text="扫描件" /></td></tr>
    <tr><td>所属机构</td><td><asp:Label ID="A4" runat="server" /></td></tr>
    <tr><td>性别</td><td><asp:Label ID="A5" runat="server" /></td></tr>
    <tr><td>民族</td><td><asp:Label ID="A6" runat="server" /></td></tr>
    <tr><td>籍贯</td><td><asp:Label ID="A7" runat="server" /></td></tr>
    <tr><td>出生日期</td><td><asp:Label ID="A8" runat="server" /></td></tr>
    <tr><td>健康状况</td><td><asp:Label ID="A9" runat="server" /></td></tr>
    <tr><td>婚姻状况</td><td><asp:Label ID="A10" runat="server" /></td></tr>
    <tr><td>人员性质</td><td><asp:Label ID="A11" runat="server" /></td></tr>
    <tr><td>外语语种</td><td><asp:Label ID="A12" runat="server" /></td></tr>
    <tr><td>外语水平</td><td><asp:Label ID="A13" runat="server" /></td></tr>
    <tr><td>宗教信仰</td><td><asp:Label ID="A14" runat="server" /></td></tr>
    <tr><td>住址</td><td><asp:Label ID="A15" runat="server" /></td></tr>
    <tr><td>邮编</td><td><asp:Label ID="A16" runat="server" /></td></tr>
    <tr><td>移动电话</td><td><asp:Label ID="A18" runat="server" /></td></tr>
    <tr><td>电子信箱</td><td><asp:Label ID="A19" runat="server" /></td></tr>
    <tr><td>最高学历</td><td><asp:Label ID="A20_t" runat="server" /></td></tr>
    <tr><td>最高学历学校</td><td><asp:Label ID="A21" runat="server" /></td></tr>
    <tr><td>最高学历专业</td><td><asp:Label ID="A22" runat="server" /></td></tr>
    <tr><td>最高学历时间</td><td><asp:Label ID="A23" runat="server" /></td></tr>
    <tr><td>最高学历扫描件</td><td><asp:HyperLink ID="hla20" runat="server" Target="_blank" Text="扫描件" /></td></tr>
    <tr><td>最高学位</td><td><asp:Label ID="A24" runat="server" /></td></tr>
    <tr><td>第一学历</td><td><asp:Label ID="A25_t" runat="server" /></td></tr>
    <tr><td>第一学历学校</td><td><asp:Label ID="A26" runat="server" /></td></tr>
    <tr><td>第一学历专业</td><td><asp:Label ID="A27" runat="server" /></td></tr>
    <tr><td>第一学历时间</td><td><asp:Label ID="A28" runat="server" /></td></tr>
    <tr><td>第一学历扫描件</td><td><asp:HyperLink ID="hla25" runat="server" Target="_blank" Text="扫描件" /></td></tr>
    <tr><td>参加工作年月</td><td><asp:Label ID="A29" runat="server" /></td></tr>
    <tr><td>工龄</td><td><asp:Label ID="A30" runat="server" /></td></tr>
    <tr><td>进入本单位时间</td><td><asp:Label ID="A31" runat="server" /></td></tr>
    <tr><td>进入方式</td><td><asp:Label ID="A32" runat="server" /></td></tr>
    <tr><td>现任职务</td><td><asp:Label ID="A33" runat="server" /></td></tr>
    <tr><td>在职情况</td><td><asp:Label ID="A34" runat="server" /></td></tr>
    <tr><td>职业资格</td><td><asp:Label ID="A35_t" runat="server" /></td></tr>
    <tr><td>职业资格证书编号</td><td><asp:Label ID="A36" runat="server" /></td></tr>
    <tr><td>职业资格证书颁发日期</td><td><asp:Label ID="A37" runat="server" /></td></tr>
    <tr><td>职业资格认定机构</td><td><asp:Label ID="A38" runat="server" /></td></tr>
    <tr><td>职业资格扫描件</td><td><asp:HyperLink ID="hla35" runat="server" Target="_blank" Text="扫描件" /></td></tr>
    <tr><td>行政职务</td><td><asp:Label ID="A39" runat="server" /></td></tr>
    <tr><td>行政职务任职年月</td><td><asp:Label ID="A40" runat="server" /></td></tr>
    <tr><td>行政职务任命单位</td><td><asp:Label ID="A41" runat="server" /></td></tr>
    <tr><td>党派</td><td><asp:Label ID="A42" runat="server" /></td></tr>
    <tr><td>参加党派时间</td><td><asp:Label ID="A43" runat="server" /></td></tr>
    <tr><td>党内职务</td><td><asp:Label ID="A44" runat="server" /></td></tr>
    <tr><td>党内职务任职年月</td><td><asp:Label ID="A45" runat="server" /></td></tr>
    <tr><td>党内职务任命单位</td><td><asp:Label ID="A46" runat="server" /></td></tr>
    <tr><td>主专业技术职称</td><td><asp:Label ID="A47_t" runat="server" /></td></tr>
    <tr><td>主专业技术职称级别</td><td><asp:Label ID="A48" runat="server" /></td></tr>
    <tr><td>主专业技术职称取得时间</td><td><asp:Label ID="A49" runat="server" /></td></tr>
    <tr><td>聘任职称</td><td><asp:Label ID="A50" runat="server" /></td></tr>
    <tr><td>聘任日期</td><td><asp:Label ID="A51" runat="server" /></td></tr>
    <tr><td>主专业技术职称扫描件</td><td><asp:HyperLink ID="hla47" runat="server" Target="_blank" Text="扫描件" /></td></tr>
    <tr><td>其他专业技术职称</td><td><asp:Label ID="A52_t" runat="server" /></td></tr>
    <tr><td>其他专业技术职称级别</td><td><asp:Label ID="A53" runat="server" /></td></tr>
    <tr><td>其他专业技术职称扫描件</td><td><asp:HyperLink ID="hla52" runat="server" Target="_blank" Text="扫描件" /></td></tr>
    <tr><td>工人技术等级</td><td><asp:Label ID="A54_t" runat="server" /></td></tr>
    <tr><td>工人技术等级取得时间</td><td><asp:Label ID="A55" runat="server" /></td></tr>
    <tr><td>工人技术等级聘任职务</td><td><asp:Label ID="A56" runat="server" /></td></tr>
    <tr><td>工人技术等级聘任时间</td><td><asp:Label ID="A57" runat="server" /></td></tr>
    <tr><td>工人技术等级扫描件</td><td><asp:HyperLink ID="hla54" runat="server" Target="_blank" Text="扫描件" /></td></tr>
</table>
<table id="tablekaohe" runat="server"><tr><td><h4>年度考核</h4> </td></tr><tr><td><asp:GridView ID="gvAssess" runat="server" AutoGenerateColumns="false" OnRowCreated="GvAssessRowCreated"><Columns><asp:BoundField DataField="years" HeaderText="年度" /><asp:BoundField DataField="assess" HeaderText="考核等级" /></Columns></asp:GridView></td></tr></table>
<table id="table1" runat="server"><tr><td><h4>工作经历</h4> </td></tr><tr><td><asp:GridView ID="gvJianli" runat="server" AutoGenerateColumns="false"><Columns><asp:BoundField DataField="datestar" HeaderText="开始年月" /><asp:BoundField DataField="dateend" HeaderText="结束年月" /><asp:BoundField DataField="workplace" HeaderText="工作单位" /><asp:BoundField DataField="post" HeaderText="职务" /><asp:BoundField DataField="remark" HeaderText="备注" /></Columns></asp:GridView></td></tr></table>
<table id="table3" runat="server"><tr><td><h4>其他信息</h4> </td></tr><tr><td><asp:DetailsView ID="dvOtherinfo" runat="server" AutoGenerateRows="true" /></td></tr></table>
<table id="table4" runat="server"><tr><td><h4>劳动合同</h4> </td></tr><tr><td><asp:GridView ID="gvcontract" runat="server" AutoGenerateColumns="false" OnRowDataBound="GvContractRowDataBound" OnSelectedIndexChanging="GvContractSelectedIndexChanging"><Columns><asp:BoundField DataField="contractname" HeaderText="合同单位" /><asp:BoundField DataField="contractid" HeaderText="合同号" /><asp:BoundField DataField="stardate" HeaderText="生效时间" DataFormatString="{0:yyyy-MM-dd}" /><asp:BoundField DataField="enddate" HeaderText="终止时间" DataFormatString="{0:yyyy-MM-dd}" /><asp:BoundField DataField="note" HeaderText="备注" /><asp:TemplateField HeaderText="合同文件"><ItemTemplate><asp:LinkButton ID="LinkButton1" runat="server" CommandName="Select" CausesValidation="false" Text='<%# Eval("filename") %>' ToolTip='<%# Eval("year") %>' /></ItemTemplate></asp:TemplateField></Columns></asp:GridView></td></tr></table>
<asp:Button ID="btPrintView" runat="server" Text="打印预览" OnClick="BtPrintViewClick" />
</form>
</body>
</html>
