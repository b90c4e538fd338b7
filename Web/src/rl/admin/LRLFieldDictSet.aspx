<%@ Page Language="C#" AutoEventWireup="true" CodeBehind="LRLFieldDictSet.aspx.cs" Inherits="Web.rl.admin.LRLFieldDictSet" %>
<!DOCTYPE html>
<html>
<head id="Head1" runat="server"><meta charset="utf-8" /><title>下拉字典</title></head>
<body>
<form id="form1" runat="server">
<h4>下拉字典</h4>
<table><tr><td>
    项目<br /><asp:ListBox ID="lbList" runat="server" Rows="20" AutoPostBack="true" OnSelectedIndexChanged="LbListSelectedIndexChanged"><asp:ListItem Value="A4">所属机构</asp:ListItem><asp:ListItem Value="A5">性别</asp:ListItem><asp:ListItem Value="A6">民族</asp:ListItem><asp:ListItem Value="A9">健康状况</asp:ListItem><asp:ListItem Value="A10">婚姻状况</asp:ListItem><asp:ListItem Value="A11">人员性质</asp:ListItem><asp:ListItem Value="A12">外语语种</asp:ListItem><asp:ListItem Value="A13">外语水平</asp:ListItem><asp:ListItem Value="A14">宗教信仰</asp:ListItem><asp:ListItem Value="A20">最高学历</asp:ListItem><asp:ListItem Value="A25">第一学历</asp:ListItem><asp:ListItem Value="A32">进入方式</asp:ListItem><asp:ListItem Value="A33">现任职务</asp:ListItem><asp:ListItem Value="A34">在职情况</asp:ListItem><asp:ListItem Value="A35">职业资格</asp:ListItem><asp:ListItem Value="A39">行政职务</asp:ListItem><asp:ListItem Value="A42">党派</asp:ListItem><asp:ListItem Value="A44">党内职务</asp:ListItem><asp:ListItem Value="A47">主专业技术职称</asp:ListItem><asp:ListItem Value="A48">主专业技术职称级别</asp:ListItem><asp:ListItem Value="A50">聘任职称</asp:ListItem><asp:ListItem Value="A52">其他专业技术职称</asp:ListItem><asp:ListItem Value="A53">其他专业技术职称级别</asp:ListItem><asp:ListItem Value="A54">工人技术等级</asp:ListItem><asp:ListItem Value="A56">工人技术等级聘任职务</asp:ListItem><asp:ListItem Value="assess">年度考核等级</asp:ListItem></asp:ListBox>
</td><td>
    字典项<br /><asp:ListBox ID="lbField" runat="server" Rows="20" /><br />
    <asp:Button ID="btDel" runat="server" Text="删除" OnClick="BtDelClick" CausesValidation="false" OnClientClick="return confirm('删除选中的字典项？');" />
    <asp:Button ID="btEdit" runat="server" Text="修改" OnClick="BtEditClick" CausesValidation="false" />
    <asp:Button ID="btAdd" runat="server" Text="添加" OnClick="BtAddClick" CausesValidation="false" />
    <div id="divEdit" runat="server" visible="false"><asp:TextBox ID="tbEdit" runat="server" /><asp:RequiredFieldValidator ID="RequiredFieldValidator1" runat="server" ControlToValidate="tbEdit" Display="Dynamic" ErrorMessage="必填" ValidationGroup="edit" /> <asp:Button ID="btEditSub" runat="server" Text="保存修改" OnClick="BtEditSubClick" ValidationGroup="edit" /></div>
    <div id="divAdd" runat="server" visible="false"><asp:TextBox ID="tbAdd" runat="server" /><asp:RequiredFieldValidator ID="RequiredFieldValidator2" runat="server" ControlToValidate="tbAdd" Display="Dynamic" ErrorMessage="必填" ValidationGroup="add" /> <asp:Button ID="btAddSub" runat="server" Text="保存添加" OnClick="BtAddSubClick" ValidationGroup="add" /></div>
</td></tr><tr><td id="allowpage" runat="server" colspan="2"></td></tr></table>
</form>
</body>
</html>
