<%@ Page Language="C#" AutoEventWireup="true" CodeBehind="Edit.aspx.cs" Inherits="Web.rl.show.Edit" %>
<!DOCTYPE html>
<html>
<head id="Head1" runat="server"><meta charset="utf-8" /><title>修改我的档案</title></head>
<body>
<form id="fom" runat="server">
<h4>修改我的档案（提交后由人事管理员审核）</h4>
<div>
    <asp:LinkButton ID="lbtjiben" runat="server" Text="基本信息" OnClick="LbtJibenClick" CausesValidation="false" /> |
    <asp:LinkButton ID="lbtxueli" runat="server" Text="学历" OnClick="LbtXueliClick" CausesValidation="false" /> |
    <asp:LinkButton ID="lbtgongzuo" runat="server" Text="工作" OnClick="LbtGongzuoClick" CausesValidation="false" /> |
    <asp:LinkButton ID="lbtzhicheng" runat="server" Text="职称" OnClick="LbtZhichengClick" CausesValidation="false" /> |
    <a href="RLView.aspx">返回我的档案</a>
</div>
<table id="tablejiben" runat="server" visible="false">
    <tr><td>人员编号</td><td><asp:Label ID="A1" runat="server" /></td></tr>
    <tr><td>照片</td><td><asp:ImageButton ID="imgBt" runat="server" ImageUrl="/images/blank.gif" OnClick="ImgBtClick" CausesValidation="false" Visible="false" /> <asp:FileUpload ID="FileUpload1" runat="server" /> 上传照片</td></tr>
    <tr><td>姓名</td><td><asp:TextBox ID="A2" runat="server" /> <span style="color:gray">原值：<asp:Label ID="lbA2" runat="server" /></span></td></tr>
    <tr><td>身份证号</td><td><asp:TextBox ID="A3" runat="server" /> <span style="color:gray">原值：<asp:Label ID="lbA3" runat="server" /></span> <asp:RegularExpressionValidator ID="RegularExpressionValidator7" runat="server" ControlToValidate="A3" ValidationExpression="^(\d{15}|\d{17}[\dXx])$" Display="Dynamic" ErrorMessage="身份证号为15或18位" ValidationGroup="edit" /></td></tr>
    <tr><td>身份证扫描件（正面/反面）</td><td><asp:FileUpload ID="upA3A" runat="server" /> <asp:LinkButton ID="pica3a" runat="server" Text="查看扫描件" OnClick="LbtClick" CausesValidation="false" Visible="false" /> <asp:FileUpload ID="upA3B" runat="server" /> <asp:LinkButton ID="pica3b" runat="server" Text="查看扫描件" OnClick="LbtClick" CausesValidation="false" Visible="false" /></td></tr>
    <tr><td>所属机构</td><td><asp:DropDownList ID="ddlA4" runat="server" /> <asp:TextBox ID="A4" runat="server" placeholder="或输入新值" /> <span style="color:gray">原值：<asp:Label ID="lbA4" runat="server" /></span></td></tr>
    <tr><td>性别</td><td><asp:DropDownList ID="ddlA5" runat="server" /> <span style="color:gray">原值：<asp:Label ID="lbA5" runat="server" /></span></td></tr>
    <tr><td>民族</td><td><asp:DropDownList ID="ddlA6" runat="server" /> <asp:TextBox ID="A6" runat="server" placeholder="或输入新值" /> <span style="color:gray">原值：<asp:Label ID="lbA6" runat="server" /></span></td></tr>
    <tr><td>籍贯</td><td><asp:TextBox ID="A7" runat="server" /> <span style="color:gray">原值：<asp:Label ID="lbA7" runat="server" /></span></td></tr>
    <tr><td>出生日期</td><td><asp:TextBox ID="A8" runat="server" /> <span style="color:gray">原值：<asp:Label ID="lbA8" runat="server" /></span> <asp:RegularExpressionValidator ID="RegularExpressionValidator20" runat="server" ControlToValidate="A8" ValidationExpression="^\d{4}(-\d{1,2}){0,2}$" Display="Dynamic" ErrorMessage="日期格式：2000-01-01" ValidationGroup="edit" /></td></tr>
    <tr><td>健康状况</td><td><asp:DropDownList ID="ddlA9" runat="server" /> <asp:TextBox ID="A9" runat="server" placeholder="或输入新值" /> <span style="color:gray">原值：<asp:Label ID="lbA9" runat="server" /></span></td></tr>
    <tr><td>婚姻状况</td><td><asp:DropDownList ID="ddlA10" runat="server" /> <asp:TextBox ID="A10" runat="server" placeholder="或输入新值" /> <span style="color:gray">原值：<asp:Label ID="lbA10" runat="server" /></span></td></tr>
    <tr><td>人员性质</td><td><asp:DropDownList ID="ddlA11" runat="server" /> <asp:TextBox ID="A11" runat="server" placeholder="或输入新值" /> <span style="color:gray">原值：<asp:Label ID="lbA11" runat="server" /></span></td></tr>
    <tr><td>外语语种</td><td><asp:DropDownList ID="ddlA12" runat="server" /> <asp:TextBox ID="A12" runat="server" placeholder="或输入新值" /> <span style="color:gray">原值：<asp:Label ID="lbA12" runat="server" /></span></td></tr>
    <tr><td>外语水平</td><td><asp:DropDownList ID="ddlA13" runat="server" /> <asp:TextBox ID="A13" runat="server" placeholder="或输入新值" /> <span style="color:gray">原值：<asp:Label ID="lbA13" runat="server" /></span></td></tr>
    <tr><td>宗教信仰</td><td><asp:DropDownList ID="ddlA14" runat="server" /> <asp:TextBox ID="A14" runat="server" placeholder="或输入新值" /> <span style="color:gray">原值：<asp:Label ID="lbA14" runat="server" /></span></td></tr>
    <tr><td>住址</td><td><asp:TextBox ID="A15" runat="server" /> <span style="color:gray">原值：<asp:Label ID="lbA15" runat="server" /></span></td></tr>
    <tr><td>邮编</td><td><asp:TextBox ID="A16" runat="server" /> <span style="color:gray">原值：<asp:Label ID="lbA16" runat="server" /></span> <asp:RegularExpressionValidator ID="RegularExpressionValidator3" runat="server" ControlToValidate="A16" ValidationExpression="^\d{6}$" Display="Dynamic" ErrorMessage="邮编为6位数字" ValidationGroup="edit" /></td></tr>
    <tr><td>移动电话</td><td><asp:TextBox ID="A18" runat="server" /> <span style="color:gray">原值：<asp:Label ID="lbA18" runat="server" /></span> <asp:RegularExpressionValidator ID="RegularExpressionValidator4" runat="server" ControlToValidate="A18" ValidationExpression="^[\d-]{7,20}$" Display="Dynamic" ErrorMessage="电话格式不正确" ValidationGroup="edit" /></td></tr>
    <tr><td>电子信箱</td><td><asp:TextBox ID="A19" runat="server" /> <span style="color:gray">原值：<asp:Label ID="lbA19" runat="server" /></span> <asp:RegularExpressionValidator ID="RegularExpressionValidator5" runat="server" ControlToValidate="A19" ValidationExpression="^[^@\s]+@[^@\s]+\.[^@\s]+$" Display="Dynamic" ErrorMessage="邮箱格式不正确" ValidationGroup="edit" /></td></tr>
    <tr><td></td><td><asp:Button ID="btsavejiben" runat="server" Text="提交修改" OnClick="BtSaveJibenClick" ValidationGroup="edit" /></td></tr>
</table>
<table id="tablexueli" runat="server" visible="false">
    <tr><td>最高学历</td><td><asp:DropDownList ID="ddlA20" runat="server" /> <asp:TextBox ID="A20_t" runat="server" placeholder="或输入新值" /> <span style="color:gray">原值：<asp:Label ID="lbA20" runat="server" /></span></td></tr>
    <tr><td>最高学历学校</td><td><asp:TextBox ID="A21" runat="server" /> <span style="color:gray">原值：<asp:Label ID="lbA21" runat="server" /></span></td></tr>
    <tr><td>最高学历专业</td><td><asp:TextBox ID="A22" runat="server" /> <span style="color:gray">原值：<asp:Label ID="lbA22" runat="server" /></span></td></tr>
    <tr><td>最高学历时间</td><td><asp:TextBox ID="A23" runat="server" /> <span style="color:gray">原值：<asp:Label ID="lbA23" runat="server" /></span> <asp:RegularExpressionValidator ID="RegularExpressionValidator9" runat="server" ControlToValidate="A23" ValidationExpression="^\d{4}(-\d{1,2}){0,2}$" Display="Dynamic" ErrorMessage="日期格式：2000-01-01" ValidationGroup="edit" /></td></tr>
    <tr><td>最高学历</td><td><asp:FileUpload ID="upA20" runat="server" /> <asp:LinkButton ID="pica20" runat="server" Text="查看扫描件" OnClick="LbtClick" CausesValidation="false" Visible="false" /></td></tr>
    <tr><td>最高学位</td><td><asp:TextBox ID="A24" runat="server" /> <span style="color:gray">原值：<asp:Label ID="lbA24" runat="server" /></span></td></tr>
    <tr><td>第一学历</td><td><asp:DropDownList ID="ddlA25" runat="server" /> <asp:TextBox ID="A25_t" runat="server" placeholder="或输入新值" /> <span style="color:gray">原值：<asp:Label ID="lbA25" runat="server" /></span></td></tr>
    <tr><td>第一学历学校</td><td><asp:TextBox ID="A26" runat="server" /> <span style="color:gray">原值：<asp:Label ID="lbA26" runat="server" /></span></td></tr>
    <tr><td>第一学历专业</td><td><asp:TextBox ID="A27" runat="server" /> <span style="color:gray">原值：<asp:Label ID="lbA27" runat="server" /></span></td></tr>
    <tr><td>第一学历时间</td><td><asp:TextBox ID="A28" runat="server" /> <span style="color:gray">原值：<asp:Label ID="lbA28" runat="server" /></span> <asp:RegularExpressionValidator ID="RegularExpressionValidator8" runat="server" ControlToValidate="A28" ValidationExpression="^\d{4}(-\d{1,2}){0,2}$" Display="Dynamic" ErrorMessage="日期格式：2000-01-01" ValidationGroup="edit" /></td></tr>
    <tr><td>第一学历</td><td><asp:FileUpload ID="upA25" runat="server" /> <asp:LinkButton ID="pica25" runat="server" Text="查看扫描件" OnClick="LbtClick" CausesValidation="false" Visible="false" /></td></tr>
    <tr><td></td><td><asp:Button ID="btsavexueli" runat="server" Text="提交修改" OnClick="BtSaveXueliClick" ValidationGroup="edit" /></td></tr>
</table>
<table id="tablegongzuo" runat="server" visible="false">
    <tr><td>参加工作年月</td><td><asp:TextBox ID="A29" runat="server" /> <span style="color:gray">原值：<asp:Label ID="lbA29" runat="server" /></span> <asp:RegularExpressionValidator ID="RegularExpressionValidator10" runat="server" ControlToValidate="A29" ValidationExpression="^\d{4}(-\d{1,2}){0,2}$" Display="Dynamic" ErrorMessage="日期格式：2000-01-01" ValidationGroup="edit" /></td></tr>
    <tr><td>工龄</td><td><asp:TextBox ID="A30" runat="server" /> <span style="color:gray">原值：<asp:Label ID="lbA30" runat="server" /></span></td></tr>
    <tr><td>进入本单位时间</td><td><asp:TextBox ID="A31" runat="server" /> <span style="color:gray">原值：<asp:Label ID="lbA31" runat="server" /></span> <asp:RegularExpressionValidator ID="RegularExpressionValidator11" runat="server" ControlToValidate="A31" ValidationExpression="^\d{4}(-\d{1,2}){0,2}$" Display="Dynamic" ErrorMessage="日期格式：2000-01-01" ValidationGroup="edit" /></td></tr>
    <tr><td>进入方式</td><td><asp:DropDownList ID="ddlA32" runat="server" /> <asp:TextBox ID="A32" runat="server" placeholder="或输入新值" /> <span style="color:gray">原值：<asp:Label ID="lbA32" runat="server" /></span></td></tr>
    <tr><td>现任职务</td><td><asp:DropDownList ID="ddlA33" runat="server" /> <asp:TextBox ID="A33" runat="server" placeholder="或输入新值" /> <span style="color:gray">原值：<asp:Label ID="lbA33" runat="server" /></span></td></tr>
    <tr><td>在职情况</td><td><asp:DropDownList ID="ddlA34" runat="server" /> <asp:TextBox ID="A34" runat="server" placeholder="或输入新值" /> <span style="color:gray">原值：<asp:Label ID="lbA34" runat="server" /></span></td></tr>
    <tr><td>职业资格</td><td><asp:DropDownList ID="ddlA35" runat="server" /> <asp:TextBox ID="A35_t" runat="server" placeholder="或输入新值" /> <span style="color:gray">原值：<asp:Label ID="lbA35" runat="server" /></span></td></tr>
    <tr><td>职业资格证书编号</td><td><asp:TextBox ID="A36" runat="server" /> <span style="color:gray">原值：<asp:Label ID="lbA36" runat="server" /></span></td></tr>
    <tr><td>职业资格认定机构</td><td><asp:TextBox ID="A38" runat="server" /> <span style="color:gray">原值：<asp:Label ID="lbA38" runat="server" /></span></td></tr>
    <tr><td>职业资格证书颁发日期</td><td><asp:TextBox ID="A37" runat="server" /> <span style="color:gray">原值：<asp:Label ID="lbA37" runat="server" /></span> <asp:RegularExpressionValidator ID="RegularExpressionValidator12" runat="server" ControlToValidate="A37" ValidationExpression="^\d{4}(-\d{1,2}){0,2}$" Display="Dynamic" ErrorMessage="日期格式：2000-01-01" ValidationGroup="edit" /></td></tr>
    <tr><td>职业资格</td><td><asp:FileUpload ID="upA35" runat="server" /> <asp:LinkButton ID="pica35" runat="server" Text="查看扫描件" OnClick="LbtClick" CausesValidation="false" Visible="false" /></td></tr>
    <tr><td>行政职务</td><td><asp:DropDownList ID="ddlA39" runat="server" /> <asp:TextBox ID="A39" runat="server" placeholder="或输入新值" /> <span style="color:gray">原值：<asp:Label ID="lbA39" runat="server" /></span></td></tr>
    <tr><td>行政职务任命单位</td><td><asp:TextBox ID="A41" runat="server" /> <span style="color:gray">原值：<asp:Label ID="lbA41" runat="server" /></span></td></tr>
    <tr><td>行政职务任职年月</td><td><asp:TextBox ID="A40" runat="server" /> <span style="color:gray">原值：<asp:Label ID="lbA40" runat="server" /></span> <asp:RegularExpressionValidator ID="RegularExpressionValidator15" runat="server" ControlToValidate="A40" ValidationExpression="^\d{4}(-\d{1,2}){0,2}$" Display="Dynamic" ErrorMessage="日期格式：2000-01-01" ValidationGroup="edit" /></td></tr>
    <tr><td>党派</td><td><asp:DropDownList ID="ddlA42" runat="server" /> <asp:TextBox ID="A42" runat="server" placeholder="或输入新值" /> <span style="color:gray">原值：<asp:Label ID="lbA42" runat="server" /></span></td></tr>
    <tr><td>参加党派时间</td><td><asp:TextBox ID="A43" runat="server" /> <span style="color:gray">原值：<asp:Label ID="lbA43" runat="server" /></span> <asp:RegularExpressionValidator ID="RegularExpressionValidator13" runat="server" ControlToValidate="A43" ValidationExpression="^\d{4}(-\d{1,2}){0,2}$" Display="Dynamic" ErrorMessage="日期格式：2000-01-01" ValidationGroup="edit" /></td></tr>
    <tr><td>党内职务</td><td><asp:DropDownList ID="ddlA44" runat="server" /> <asp:TextBox ID="A44" runat="server" placeholder="或输入新值" /> <span style="color:gray">原值：<asp:Label ID="lbA44" runat="server" /></span></td></tr>
    <tr><td>党内职务任命单位</td><td><asp:TextBox ID="A46" runat="server" /> <span style="color:gray">原值：<asp:Label ID="lbA46" runat="server" /></span></td></tr>
    <tr><td>党内职务任职年月</td><td><asp:TextBox ID="A45" runat="server" /> <span style="color:gray">原值：<asp:Label ID="lbA45" runat="server" /></span> <asp:RegularExpressionValidator ID="RegularExpressionValidator14" runat="server" ControlToValidate="A45" ValidationExpression="^\d{4}(-\d{1,2}){0,2}$" Display="Dynamic" ErrorMessage="日期格式：2000-01-01" ValidationGroup="edit" /></td></tr>
    <tr><td></td><td><asp:Button ID="btsavegongzuo" runat="server" Text="提交修改" OnClick="BtSaveGongzuoClick" ValidationGroup="edit" /></td></tr>
</table>
<table id="tablezhicheng" runat="server" visible="false">
    <tr><td>主专业技术职称</td><td><asp:DropDownList ID="ddlA47" runat="server" /> <asp:TextBox ID="A47_t" runat="server" placeholder="或输入新值" /> <span style="color:gray">原值：<asp:Label ID="lbA47" runat="server" /></span></td></tr>
    <tr><td>主专业技术职称级别</td><td><asp:DropDownList ID="ddlA48" runat="server" /> <asp:TextBox ID="A48" runat="server" placeholder="或输入新值" /> <span style="color:gray">原值：<asp:Label ID="lbA48" runat="server" /></span></td></tr>
    <tr><td>主专业技术职称取得时间</td><td><asp:TextBox ID="A49" runat="server" /> <span style="color:gray">原值：<asp:Label ID="lbA49" runat="server" /></span> <asp:RegularExpressionValidator ID="RegularExpressionValidator19" runat="server" ControlToValidate="A49" ValidationExpression="^\d{4}(-\d{1,2}){0,2}$" Display="Dynamic" ErrorMessage="日期格式：2000-01-01" ValidationGroup="edit" /></td></tr>
    <tr><td>聘任职称</td><td><asp:DropDownList ID="ddlA50" runat="server" /> <asp:TextBox ID="A50" runat="server" placeholder="或输入新值" /> <span style="color:gray">原值：<asp:Label ID="lbA50" runat="server" /></span></td></tr>
    <tr><td>聘任日期</td><td><asp:TextBox ID="A51" runat="server" /> <span style="color:gray">原值：<asp:Label ID="lbA51" runat="server" /></span> <asp:RegularExpressionValidator ID="RegularExpressionValidator16" runat="server" ControlToValidate="A51" ValidationExpression="^\d{4}(-\d{1,2}){0,2}$" Display="Dynamic" ErrorMessage="日期格式：2000-01-01" ValidationGroup="edit" /></td></tr>
    <tr><td>主专业技术职称</td><td><asp:FileUpload ID="upA47" runat="server" /> <asp:LinkButton ID="pica47" runat="server" Text="查看扫描件" OnClick="LbtClick" CausesValidation="false" Visible="false" /></td></tr>
    <tr><td>其他专业技术职称</td><td><asp:DropDownList ID="ddlA52" runat="server" /> <asp:TextBox ID="A52_t" runat="server" placeholder="或输入新值" /> <span style="color:gray">原值：<asp:Label ID="lbA52" runat="server" /></span></td></tr>
    <tr><td>其他专业技术职称级别</td><td><asp:DropDownList ID="ddlA53" runat="server" /> <asp:TextBox ID="A53" runat="server" placeholder="或输入新值" /> <span style="color:gray">原值：<asp:Label ID="lbA53" runat="server" /></span></td></tr>
    <tr><td>其他专业技术职称</td><td><asp:FileUpload ID="upA52" runat="server" /> <asp:LinkButton ID="pica52" runat="server" Text="查看扫描件" OnClick="LbtClick" CausesValidation="false" Visible="false" /></td></tr>
    <tr><td>工人技术等级</td><td><asp:DropDownList ID="ddlA54" runat="server" /> <asp:TextBox ID="A54_t" runat="server" placeholder="或输入新值" /> <span style="color:gray">原值：<asp:Label ID="lbA54" runat="server" /></span></td></tr>
    <tr><td>工人技术等级取得时间</td><td><asp:TextBox ID="A55" runat="server" /> <span style="color:gray">原值：<asp:Label ID="lbA55" runat="server" /></span> <asp:RegularExpressionValidator ID="RegularExpressionValidator17" runat="server" ControlToValidate="A55" ValidationExpression="^\d{4}(-\d{1,2}){0,2}$" Display="Dynamic" ErrorMessage="日期格式：2000-01-01" ValidationGroup="edit" /></td></tr>
    <tr><td>工人技术等级聘任职务</td><td><asp:DropDownList ID="ddlA56" runat="server" /> <asp:TextBox ID="A56" runat="server" placeholder="或输入新值" /> <span style="color:gray">原值：<asp:Label ID="lbA56" runat="server" /></span></td></tr>
    <tr><td>工人技术等级聘任时间</td><td><asp:TextBox ID="A57" runat="server" /> <span style="color:gray">原值：<asp:Label ID="lbA57" runat="server" /></span> <asp:RegularExpressionValidator ID="RegularExpressionValidator18" runat="server" ControlToValidate="A57" ValidationExpression="^\d{4}(-\d{1,2}){0,2}$" Display="Dynamic" ErrorMessage="日期格式：2000-01-01" ValidationGroup="edit" /></td></tr>
    <tr><td>工人技术等级</td><td><asp:FileUpload ID="upA54" runat="server" /> <asp:LinkButton ID="pica54" runat="server" Text="查看扫描件" OnClick="LbtClick" CausesValidation="false" Visible="false" /></td></tr>
    <tr><td></td><td><asp:Button ID="btsavezhicheng" runat="server" Text="提交修改" OnClick="BtSaveZhichengClick" ValidationGroup="edit" /></td></tr>
</table>
</form>
</body>
</html>
