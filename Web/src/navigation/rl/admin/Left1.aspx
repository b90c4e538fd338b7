<%@ Page Language="C#" AutoEventWireup="true" CodeBehind="Left1.aspx.cs" Inherits="Web.navigation.rl.admin.Left1" %>
<!DOCTYPE html>
<html>
<head id="Head1" runat="server"><meta charset="utf-8" /><title>人力资源管理</title>
<style>
    body { font-size: 13px; margin: 4px; }
    ul { list-style: none; padding-left: 8px; margin: 2px 0 8px 0; }
    h4 { margin: 6px 0 2px 0; }
</style>
</head>
<body>
<form id="form1" runat="server">
    <div id="back" runat="server" visible="false"><a href="/navigation/admin/Main.aspx" target="_parent">返回</a></div>
    <div><a href="/rl/admin/Desk.aspx" target="main">人力资源首页</a></div>
    <div id="divset1" runat="server" visible="false">
        <h4>档案管理</h4>
        <ul>
            <li><a href="/rl/admin/LRLEdit.aspx" target="main">人员档案</a></li>
            <li><a href="/rl/admin/LstaffUpdate.aspx" target="main">同步人员名单</a></li>
            <li><a href="/rl/admin/LContract.aspx" target="main">劳动合同</a></li>
        </ul>
    </div>
    <div id="divset2" runat="server" visible="false">
        <h4>审核</h4>
        <ul>
            <li><a href="/rl/admin/LCheckArchivalData.aspx" target="main">档案修改审核</a></li>
            <li><a href="/rl/admin/LCheckAssess.aspx" target="main">考核记录审核</a></li>
            <li><a href="/rl/admin/LCheckWorkExperience.aspx" target="main">工作经历审核</a></li>
        </ul>
    </div>
    <div id="divset3" runat="server" visible="false">
        <h4>数据导入</h4>
        <ul>
            <li><a href="/rl/admin/LUpload.aspx" target="main">导入菜单</a></li>
            <li><a href="/rl/admin/LRlUpload.aspx" target="main">导入档案</a></li>
            <li><a href="/rl/admin/LRlUploadAssess.aspx" target="main">导入年度考核</a></li>
            <li><a href="/rl/admin/LRlUploadOther.aspx" target="main">导入其他信息</a></li>
        </ul>
    </div>
    <div id="divset4" runat="server" visible="false">
        <h4>系统设置</h4>
        <ul>
            <li><a href="/rl/admin/LRLFieldDictSet.aspx" target="main">下拉字典</a></li>
            <li><a href="/rl/admin/LProjectB.aspx" target="main">其他信息项目</a></li>
            <li><a href="/rl/admin/LPermissionsGL.aspx" target="main">部门管理权限</a></li>
        </ul>
    </div>
    <div id="divset5" runat="server" visible="false">
        <h4>查询</h4>
        <ul>
            <li><a href="/rl/admin/LInquire.aspx" target="main">档案查询</a></li>
            <li><a href="/rl/admin/LInquireOtherInfo.aspx" target="main">其他信息查询</a></li>
            <li><a href="/rl/admin/LInquireWorkExperience.aspx" target="main">工作经历查询</a></li>
            <li><a href="/rl/admin/LInquireAssess.aspx" target="main">考核记录查询</a></li>
        </ul>
    </div>
    <div><asp:LinkButton ID="LinkButton1" runat="server" Text="退出" OnClick="LbQuitClick" CausesValidation="false" /></div>
</form>
</body>
</html>
