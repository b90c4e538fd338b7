<%@ Page Language="C#" AutoEventWireup="true" CodeBehind="LRLEdit.aspx.cs" Inherits="Web.rl.admin.LRLEdit" %>
<!DOCTYPE html>
<html>
<head id="Head1" runat="server"><meta charset="utf-8" /><title>人员档案</title></head>
<body>
<form id="form1" runat="server">
<h4>人员档案</h4>
<table id="tableList" runat="server">
    <tr><td>
        在职情况 <asp:DropDownList ID="ddlZaizhi" runat="server" />
        所属机构 <asp:DropDownList ID="ddlDepartment" runat="server" />
        人员编号/姓名 <asp:TextBox ID="tbStaff" runat="server" />
        <asp:RegularExpressionValidator ID="RegularExpressionValidator6" runat="server" ControlToValidate="tbStaff" ValidationExpression="^[^&lt;&gt;']*$" Display="Dynamic" ErrorMessage="含有不允许的字符" ValidationGroup="query" />
        <asp:Button ID="btQuery1" runat="server" Text="查询" OnClick="BtnQueryClick" ValidationGroup="query" />
        <asp:Label ID="lbRowscountview" runat="server" />
    </td></tr>
    <tr><td>
        <asp:GridView ID="GridView1" runat="server" AutoGenerateColumns="false" OnRowDataBound="GridView1RowDataBound" OnRowCreated="GridView1RowCreated"
            OnSelectedIndexChanging="GridView1SelectedIndexChanging" OnRowEditing="GridView1_RowEditing">
            <Columns>
                <asp:BoundField DataField="id" HeaderText="id" />
                <asp:BoundField DataField="A1" HeaderText="人员编号" />
                <asp:BoundField DataField="A2" HeaderText="姓名" />
                <asp:BoundField DataField="A3" HeaderText="身份证号" />
                <asp:BoundField DataField="A4" HeaderText="所属机构" />
                <asp:BoundField DataField="A5" HeaderText="性别" />
                <asp:BoundField DataField="A8" HeaderText="出生日期" />
                <asp:BoundField DataField="A33" HeaderText="现任职务" />
                <asp:TemplateField HeaderText="查看"><ItemTemplate><asp:LinkButton ID="lbtView" runat="server" CommandName="Select" Text="查看" CausesValidation="false" /></ItemTemplate></asp:TemplateField>
                <asp:TemplateField HeaderText="编辑"><ItemTemplate><asp:LinkButton ID="lbtEdit" runat="server" CommandName="Edit" Text="编辑" CausesValidation="false" /></ItemTemplate></asp:TemplateField>
            </Columns>
        </asp:GridView>
    </td></tr>
</table>
<table id="table_edit" runat="server" visible="false">
<tr><td>
    <asp:LinkButton ID="lbtjiben" runat="server" Text="基本信息" OnClick="LbtJibenClick" CausesValidation="false" /> |
    <asp:LinkButton ID="lbtxueli" runat="server" Text="学历" OnClick="LbtXueliClick" CausesValidation="false" /> |
    <asp:LinkButton ID="lbtgongzuo" runat="server" Text="工作" OnClick="LbtGongzuoClick" CausesValidation="false" /> |
    <asp:LinkButton ID="lbtzhicheng" runat="server" Text="职称" OnClick="LbtZhichengClick" CausesValidation="false" /> |
    <asp:LinkButton ID="lbtkaohe" runat="server" Text="年度考核" OnClick="LbtKaoheClick" CausesValidation="false" /> |
    <asp:LinkButton ID="linkjianli" runat="server" Text="工作经历" OnClick="LbtJianliClick" CausesValidation="false" /> |
    <asp:LinkButton ID="linkqita" runat="server" Text="其他信息" OnClick="LinkQitaClick" CausesValidation="false" /> |
    <asp:LinkButton ID="linkback" runat="server" Text="返回列表" OnClick="LinkbackClick" CausesValidation="false" />
</td></tr>
<tr><td>
<table id="tablejiben" runat="server" visible="false">
    <tr><td>人员编号</td><td><asp:Label ID="A1" runat="server" /></td></tr>
    <tr><td>照片</td><td><asp:ImageButton ID="imgBt" runat="server" ImageUrl="/images/blank.gif" OnClick="ImgBtClick" CausesValidation="false" Visible="false" /> <asp:FileUpload ID="FileUpload1" runat="server" /> 上传照片</td></tr>
    <tr><td>姓名</td><td><asp:TextBox ID="A2" runat="server" /></td></tr>
    <tr><td>身份证号</td><td><asp:TextBox ID="A3" runat="server" /> <asp:RegularExpressionValidator ID="RegularExpressionValidator7" runat="server" ControlToValidate="A3" ValidationExpression="^(\d{15}|\d{17}[\dXx])$" Display="Dynamic" ErrorMessage="身份证号为15或18位" ValidationGroup="edit" /></td></tr>
    <tr><td>身份证扫描件（正面/反面）</td><td><asp:FileUpload ID="upA3A" runat="server" /> <asp:LinkButton ID="pica3a" runat="server" Text="查看扫描件" OnClick="LbtClick" CausesValidation="false" Visible="false" /> <asp:FileUpload ID="upA3B" runat="server" /> <asp:LinkButton ID="pica3b" runat="server" Text="查看扫描件" OnClick="LbtClick" CausesValidation="false" Visible="false" /></td></tr>
    <tr><td>所属机构</td><td><asp:DropDownList ID="ddlA4" runat="server" /> <asp:TextBox ID="A4" runat="server" placeholder="或输入新值" /></td></tr>
    <tr><td>性别</td><td><asp:DropDownList ID="ddlA5" runat="server" /></td></tr>
    <tr><td>民族</td><td><asp:DropDownList ID="ddlA6" runat="server" /> <asp:TextBox ID="A6" runat="server" placeholder="或输入新值" /></td></tr>
    <tr><td>籍贯</td><td><asp:TextBox ID="A7" runat="server" /></td></tr>
    <tr><td>出生日期</td><td><asp:TextBox ID="A8" runat="server" /> <asp:RegularExpressionValidator ID="RegularExpressionValidator20" runat="server" ControlToValidate="A8" ValidationExpression="^\d{4}(-\d{1,2}){0,2}$" Display="Dynamic" ErrorMessage="日期格式：2000-01-01" ValidationGroup="edit" /></td></tr>
    <tr><td>健康状况</td><td><asp:DropDownList ID="ddlA9" runat="server" /> <asp:TextBox ID="A9" runat="server" placeholder="或输入新值" /></td></tr>
    <tr><td>婚姻状况</td><td><asp:DropDownList ID="ddlA10" runat="server" /> <asp:TextBox ID="A10" runat="server" placeholder="或输入新值" /></td></tr>
    <tr><td>人员性质</td><td><asp:DropDownList ID="ddlA11" runat="server" /> <asp:TextBox ID="A11" runat="server" placeholder="或输入新值" /></td></tr>
    <tr><td>外语语种</td><td><asp:DropDownList ID="ddlA12" runat="server" /> <asp:TextBox ID="A12" runat="server" placeholder="或输入新值" /></td></tr>
    <tr><td>外语水平</td><td><asp:DropDownList ID="ddlA13" runat="server" /> <asp:TextBox ID="A13" runat="server" placeholder="或输入新值" /></td></tr>
    <tr><td>宗教信仰</td><td><asp:DropDownList ID="ddlA14" runat="server" /> <asp:TextBox ID="A14" runat="server" placeholder="或输入新值" /></td></tr>
    <tr><td>住址</td><td><asp:TextBox ID="A15" runat="server" /></td></tr>
    <tr><td>邮编</td><td><asp:TextBox ID="A16" runat="server" /> <asp:RegularExpressionValidator ID="RegularExpressionValidator3" runat="server" ControlToValidate="A16" ValidationExpression="^\d{6}$" Display="Dynamic" ErrorMessage="邮编为6位数字" ValidationGroup="edit" /></td></tr>
    <tr><td>移动电话</td><td><asp:TextBox ID="A18" runat="server" /> <asp:RegularExpressionValidator ID="RegularExpressionValidator4" runat="server" ControlToValidate="A18" ValidationExpression="^[\d-]{7,20}$" Display="Dynamic" ErrorMessage="电话格式不正确" ValidationGroup="edit" /></td></tr>
    <tr><td>电子信箱</td><td><asp:TextBox ID="A19" runat="server" /> <asp:RegularExpressionValidator ID="RegularExpressionValidator5" runat="server" ControlToValidate="A19" ValidationExpression="^[^@\s]+@[^@\s]+\.[^@\s]+$" Display="Dynamic" ErrorMessage="邮箱格式不正确" ValidationGroup="edit" /></td></tr>
    <tr><td></td><td><asp:Button ID="btsavejiben" runat="server" Text="保存" OnClick="BtSaveJibenClick" ValidationGroup="edit" /></td></tr>
</table>
<table id="tablexueli" runat="server" visible="false">
    <tr><td>最高学历</td><td><asp:DropDownList ID="ddlA20" runat="server" /> <asp:TextBox ID="A20_t" runat="server" placeholder="或输入新值" /></td></tr>
    <tr><td>最高学历学校</td><td><asp:TextBox ID="A21" runat="server" /></td></tr>
    <tr><td>最高学历专业</td><td><asp:TextBox ID="A22" runat="server" /></td></tr>
    <tr><td>最高学历时间</td><td><asp:TextBox ID="A23" runat="server" /> <asp:RegularExpressionValidator ID="RegularExpressionValidator9" runat="server" ControlToValidate="A23" ValidationExpression="^\d{4}(-\d{1,2}){0,2}$" Display="Dynamic" ErrorMessage="日期格式：2000-01-01" ValidationGroup="edit" /></td></tr>
    <tr><td>最高学历</td><td><asp:FileUpload ID="upA20" runat="server" /> <asp:LinkButton ID="pica20" runat="server" Text="查看扫描件" OnClick="LbtClick" CausesValidation="false" Visible="false" /></td></tr>
    <tr><td>最高学位</td><td><asp:TextBox ID="A24" runat="server" /></td></tr>
    <tr><td>第一学历</td><td><asp:DropDownList ID="ddlA25" runat="server" /> <asp:TextBox ID="A25_t" runat="server" placeholder="或输入新值" /></td></tr>
    <tr><td>第一学历学校</td><td><asp:TextBox ID="A26" runat="server" /></td></tr>
    <tr><td>第一学历专业</td><td><asp:TextBox ID="A27" runat="server" /></td></tr>
    <tr><td>第一学历时间</td><td><asp:TextBox ID="A28" runat="server" /> <asp:RegularExpressionValidator ID="RegularExpressionValidator8" runat="server" ControlToValidate="A28" ValidationExpression="^\d{4}(-\d{1,2}){0,2}$" Display="Dynamic" ErrorMessage="日期格式：2000-01-01" ValidationGroup="edit" /></td></tr>
    <tr><td>第一学历</td><td><asp:FileUpload ID="upA25" runat="server" /> <asp:LinkButton ID="pica25" runat="server" Text="查看扫描件" OnClick="LbtClick" CausesValidation="false" Visible="false" /></td></tr>
    <tr><td></td><td><asp:Button ID="btsavexueli" runat="server" Text="保存" OnClick="BtSaveXueliClick" ValidationGroup="edit" /></td></tr>
</table>
<table id="tablegongzuo" runat="server" visible="false">
    <tr><td>参加工作年月</td><td><asp:TextBox ID="A29" runat="server" /> <asp:RegularExpressionValidator ID="RegularExpressionValidator10" runat="server" ControlToValidate="A29" ValidationExpression="^\d{4}(-\d{1,2}){0,2}$" Display="Dynamic" ErrorMessage="日期格式：2000-01-01" ValidationGroup="edit" /></td></tr>
    <tr><td>工龄</td><td><asp:TextBox ID="A30" runat="server" /></td></tr>
    <tr><td>进入本单位时间</td><td><asp:TextBox ID="A31" runat="server" /> <asp:RegularExpressionValidator ID="RegularExpressionValidator11" runat="server" ControlToValidate="A31" ValidationExpression="^\d{4}(-\d{1,2}){0,2}$" Display="Dynamic" ErrorMessage="日期格式：2000-01-01" ValidationGroup="edit" /></td></tr>
    <tr><td>进入方式</td><td><asp:DropDownList ID="ddlA32" runat="server" /> <asp:TextBox ID="A32" runat="server" placeholder="或输入新值" /></td></tr>
    <tr><td>现任职务</td><td><asp:DropDownList ID="ddlA33" runat="server" /> <asp:TextBox ID="A33" runat="server" placeholder="或输入新值" /></td></tr>
    <tr><td>在职情况</td><td><asp:DropDownList ID="ddlA34" runat="server" /> <asp:TextBox ID="A34" runat="server" placeholder="或输入新值" /></td></tr>
    <tr><td>职业资格</td><td><asp:DropDownList ID="ddlA35" runat="server" /> <asp:TextBox ID="A35_t" runat="server" placeholder="或输入新值" /></td></tr>
    <tr><td>职业资格证书编号</td><td><asp:TextBox ID="A36" runat="server" /></td></tr>
    <tr><td>职业资格认定机构</td><td><asp:TextBox ID="A38" runat="server" /></td></tr>
    <tr><td>职业资格证书颁发日期</td><td><asp:TextBox ID="A37" runat="server" /> <asp:RegularExpressionValidator ID="RegularExpressionValidator12" runat="server" ControlToValidate="A37" ValidationExpression="^\d{4}(-\d{1,2}){0,2}$" Display="Dynamic" ErrorMessage="日期格式：2000-01-01" ValidationGroup="edit" /></td></tr>
    <tr><td>职业资格</td><td><asp:FileUpload ID="upA35" runat="server" /> <asp:LinkButton ID="pica35" runat="server" Text="查看扫描件" OnClick="LbtClick" CausesValidation="false" Visible="false" /></td></tr>
    <tr><td>行政职务</td><td><asp:DropDownList ID="ddlA39" runat="server" /> <asp:TextBox ID="A39" runat="server" placeholder="或输入新值" /></td></tr>
    <tr><td>行政职务任命单位</td><td><asp:TextBox ID="A41" runat="server" /></td></tr>
    <tr><td>行政职务任职年月</td><td><asp:TextBox ID="A40" runat="server" /> <asp:RegularExpressionValidator ID="RegularExpressionValidator15" runat="server" ControlToValidate="A40" ValidationExpression="^\d{4}(-\d{1,2}){0,2}$" Display="Dynamic" ErrorMessage="日期格式：2000-01-01" ValidationGroup="edit" /></td></tr>
    <tr><td>党派</td><td><asp:DropDownList ID="ddlA42" runat="server" /> <asp:TextBox ID="A42" runat="server" placeholder="或输入新值" /></td></tr>
    <tr><td>参加党派时间</td><td><asp:TextBox ID="A43" runat="server" /> <asp:RegularExpressionValidator ID="RegularExpressionValidator13" runat="server" ControlToValidate="A43" ValidationExpression="^\d{4}(-\d{1,2}){0,2}$" Display="Dynamic" ErrorMessage="日期格式：2000-01-01" ValidationGroup="edit" /></td></tr>
    <tr><td>党内职务</td><td><asp:DropDownList ID="ddlA44" runat="server" /> <asp:TextBox ID="A44" runat="server" placeholder="或输入新值" /></td></tr>
    <tr><td>党内职务任命单位</td><td><asp:TextBox ID="A46" runat="server" /></td></tr>
    <tr><td>党内职务任职年月</td><td><asp:TextBox ID="A45" runat="server" /> <asp:RegularExpressionValidator ID="RegularExpressionValidator14" runat="server" ControlToValidate="A45" ValidationExpression="^\d{4}(-\d{1,2}){0,2}$" Display="Dynamic" ErrorMessage="日期格式：2000-01-01" ValidationGroup="edit" /></td></tr>
    <tr><td></td><td><asp:Button ID="btsavegongzuo" runat="server" Text="保存" OnClick="BtSaveGongzuoClick" ValidationGroup="edit" /></td></tr>
</table>
<table id="tablezhicheng" runat="server" visible="false">
    <tr><td>主专业技术职称</td><td><asp:DropDownList ID="ddlA47" runat="server" /> <asp:TextBox ID="A47_t" runat="server" placeholder="或输入新值" /></td></tr>
    <tr><td>主专业技术职称级别</td><td><asp:DropDownList ID="ddlA48" runat="server" /> <asp:TextBox ID="A48" runat="server" placeholder="或输入新值" /></td></tr>
    <tr><td>主专业技术职称取得时间</td><td><asp:TextBox ID="A49" runat="server" /> <asp:RegularExpressionValidator ID="RegularExpressionValidator19" runat="server" ControlToValidate="A49" ValidationExpression="^\d{4}(-\d{1,2}){0,2}$" Display="Dynamic" ErrorMessage="日期格式：2000-01-01" ValidationGroup="edit" /></td></tr>
    <tr><td>聘任职称</td><td><asp:DropDownList ID="ddlA50" runat="server" /> <asp:TextBox ID="A50" runat="server" placeholder="或输入新值" /></td></tr>
    <tr><td>聘任日期</td><td><asp:TextBox ID="A51" runat="server" /> <asp:RegularExpressionValidator ID="RegularExpressionValidator16" runat="server" ControlToValidate="A51" ValidationExpression="^\d{4}(-\d{1,2}){0,2}$" Display="Dynamic" ErrorMessage="日期格式：2000-01-01" ValidationGroup="edit" /></td></tr>
    <tr><td>主专业技术职称</td><td><asp:FileUpload ID="upA47" runat="server" /> <asp:LinkButton ID="pica47" runat="server" Text="查看扫描件" OnClick="LbtClick" CausesValidation="false" Visible="false" /></td></tr>
    <tr><td>其他专业技术职称</td><td><asp:DropDownList ID="ddlA52" runat="server" /> <asp:TextBox ID="A52_t" runat="server" placeholder="或输入新值" /></td></tr>
    <tr><td>其他专业技术职称级别</td><td><asp:DropDownList ID="ddlA53" runat="server" /> <asp:TextBox ID="A53" runat="server" placeholder="或输入新值" /></td></tr>
    <tr><td>其他专业技术职称</td><td><asp:FileUpload ID="upA52" runat="server" /> <asp:LinkButton ID="pica52" runat="server" Text="查看扫描件" OnClick="LbtClick" CausesValidation="false" Visible="false" /></td></tr>
    <tr><td>工人技术等级</td><td><asp:DropDownList ID="ddlA54" runat="server" /> <asp:TextBox ID="A54_t" runat="server" placeholder="或输入新值" /></td></tr>
    <tr><td>工人技术等级取得时间</td><td><asp:TextBox ID="A55" runat="server" /> <asp:RegularExpressionValidator ID="RegularExpressionValidator17" runat="server" ControlToValidate="A55" ValidationExpression="^\d{4}(-\d{1,2}){0,2}$" Display="Dynamic" ErrorMessage="日期格式：2000-01-01" ValidationGroup="edit" /></td></tr>
    <tr><td>工人技术等级聘任职务</td><td><asp:DropDownList ID="ddlA56" runat="server" /> <asp:TextBox ID="A56" runat="server" placeholder="或输入新值" /></td></tr>
    <tr><td>工人技术等级聘任时间</td><td><asp:TextBox ID="A57" runat="server" /> <asp:RegularExpressionValidator ID="RegularExpressionValidator18" runat="server" ControlToValidate="A57" ValidationExpression="^\d{4}(-\d{1,2}){0,2}$" Display="Dynamic" ErrorMessage="日期格式：2000-01-01" ValidationGroup="edit" /></td></tr>
    <tr><td>工人技术等级</td><td><asp:FileUpload ID="upA54" runat="server" /> <asp:LinkButton ID="pica54" runat="server" Text="查看扫描件" OnClick="LbtClick" CausesValidation="false" Visible="false" /></td></tr>
    <tr><td></td><td><asp:Button ID="btsavezhicheng" runat="server" Text="保存" OnClick="BtSaveZhichengClick" ValidationGroup="edit" /></td></tr>
</table>
<table id="tablekaohe" runat="server" visible="false">
    <tr><td>
        <asp:GridView ID="gvAssess" runat="server" AutoGenerateColumns="false" OnRowDeleting="GvAssessRowDeleting" OnRowCreated="GvAssessRowCreated">
            <Columns>
                <asp:BoundField DataField="years" HeaderText="年度" />
                <asp:BoundField DataField="assess" HeaderText="考核等级" />
                <asp:TemplateField HeaderText="删除"><ItemTemplate><asp:LinkButton ID="lbtDel" runat="server" CommandName="Delete" Text="删除" CausesValidation="false" /></ItemTemplate></asp:TemplateField>
            </Columns>
        </asp:GridView>
    </td></tr>
    <tr><td>年度 <asp:DropDownList ID="ddlAssessyears" runat="server" /> 等级 <asp:DropDownList ID="ddlasse" runat="server" />
        <asp:Button ID="btAssess" runat="server" Text="添加/修改" OnClick="BtAssessClick" CausesValidation="false" /></td></tr>
</table>
<table id="tablejianli" runat="server" visible="false">
    <tr><td>
        <asp:GridView ID="gvjianli" runat="server" AutoGenerateColumns="false" OnRowDeleting="GvJianliRowDeleting">
            <Columns>
                <asp:BoundField DataField="datestar" HeaderText="开始年月" />
                <asp:BoundField DataField="dateend" HeaderText="结束年月" />
                <asp:BoundField DataField="workplace" HeaderText="工作单位" />
                <asp:BoundField DataField="post" HeaderText="职务" />
                <asp:BoundField DataField="remark" HeaderText="备注" />
                <asp:TemplateField HeaderText="删除"><ItemTemplate><asp:LinkButton ID="lbtDel" runat="server" CommandName="Delete" Text="删除" CausesValidation="false" /></ItemTemplate></asp:TemplateField>
            </Columns>
        </asp:GridView>
    </td></tr>
    <tr><td>开始年月 <asp:TextBox ID="tbDateStar" runat="server" Width="70" />
        <asp:RequiredFieldValidator ID="RequiredFieldValidator1" runat="server" ControlToValidate="tbDateStar" Display="Dynamic" ErrorMessage="请输入开始年月" ValidationGroup="jianli" />
        <asp:RegularExpressionValidator ID="RegularExpressionValidator1" runat="server" ControlToValidate="tbDateStar" ValidationExpression="^\d{6}$" Display="Dynamic" ErrorMessage="格式：200109" ValidationGroup="jianli" />
        结束年月 <asp:TextBox ID="tbDateEnd" runat="server" Width="70" />
        <asp:RegularExpressionValidator ID="RegularExpressionValidator2" runat="server" ControlToValidate="tbDateEnd" ValidationExpression="^\d{6}$" Display="Dynamic" ErrorMessage="格式：200507" ValidationGroup="jianli" />
        工作单位 <asp:TextBox ID="tbWorkplace" runat="server" /> 职务 <asp:TextBox ID="tbPost" runat="server" /> 备注 <asp:TextBox ID="tbRemark" runat="server" />
        <asp:Button ID="btjianli" runat="server" Text="添加/修改" OnClick="BtJianliClick" ValidationGroup="jianli" /></td></tr>
</table>
<table id="tbOtherinfo" runat="server" visible="false">
    <tr><td>
        <asp:DetailsView ID="dvOtherinfo" runat="server" AutoGenerateRows="true" AutoGenerateEditButton="true" OnItemUpdating="GvOtherInfoItemUpdating" OnModeChanging="GvOtherInfoModeChanging" OnDataBound="GvOtherInfoDataBound" />
        <span style="display:none"><asp:Label ID="lbColumns" runat="server" /></span>
    </td></tr>
</table>
</td></tr>
</table>
<table><tr><td id="allowpage" runat="server"></td></tr></table>
</form>
</body>
</html>
