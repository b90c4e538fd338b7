<%@ Page Language="C#" AutoEventWireup="true" CodeBehind="Desk.aspx.cs" Inherits="Web.yw.Desk" %>
<!DOCTYPE html>
<html>
<head id="Head1" runat="server">
    <meta charset="utf-8" />
    <title>首页</title>
    <link rel="stylesheet" href="/css/site.css" />
</head>
<body>
    <form id="fom" runat="server">
        <div class="desk">
            <h3>常用</h3>
            <div class="tile">
                <asp:ImageButton ID="imageStaff" runat="server" ImageUrl="/images/blank.gif" AlternateText="个人信息" OnClick="ImageBtnClick" CausesValidation="false" /><br />个人信息
            </div>
            <div class="tile">
                <asp:ImageButton ID="imageNotice" runat="server" ImageUrl="/images/blank.gif" AlternateText="通知" OnClick="ImageBtnClick" CausesValidation="false" /><br />通知
            </div>
            <div class="tile">
                <asp:ImageButton ID="imageGuestbook" runat="server" ImageUrl="/images/blank.gif" AlternateText="留言" OnClick="ImageBtnClick" CausesValidation="false" /><br />留言
            </div>
            <h3>业务模块</h3>
            <div id="divGongzi" runat="server" visible="false" class="tile">
                <asp:ImageButton ID="imgGongzi" runat="server" ImageUrl="/images/blank.gif" AlternateText="工资" OnClick="ImageBtnYWClick" CausesValidation="false" /><br />工资
            </div>
            <div id="divShebei" runat="server" visible="false" class="tile">
                <asp:ImageButton ID="imgShebei" runat="server" ImageUrl="/images/blank.gif" AlternateText="设备" OnClick="ImageBtnYWClick" CausesValidation="false" /><br />设备
            </div>
            <div id="divBaoxiu" runat="server" visible="false" class="tile">
                <asp:ImageButton ID="imgBaoxiu" runat="server" ImageUrl="/images/blank.gif" AlternateText="报修" OnClick="ImageBtnYWClick" CausesValidation="false" /><br />报修
            </div>
            <div id="divKaoqin" runat="server" visible="false" class="tile">
                <asp:ImageButton ID="imgKaoqin" runat="server" ImageUrl="/images/blank.gif" AlternateText="考勤" OnClick="ImageBtnYWClick" CausesValidation="false" /><br />考勤
            </div>
            <div id="divDangan" runat="server" visible="false" class="tile">
                <asp:ImageButton ID="imgDangan" runat="server" ImageUrl="/images/blank.gif" AlternateText="人力资源" OnClick="ImageBtnYWClick" CausesValidation="false" /><br />人力资源
            </div>
            <div id="divKaohe" runat="server" visible="false" class="tile">
                <asp:ImageButton ID="imgKaohe" runat="server" ImageUrl="/images/blank.gif" AlternateText="考核" OnClick="ImageBtnYWClick" CausesValidation="false" /><br />考核
            </div>
            <div id="divWenjuan" runat="server" visible="false" class="tile">
                <asp:ImageButton ID="imgWeujuan" runat="server" ImageUrl="/images/blank.gif" AlternateText="问卷" OnClick="ImageBtnYWClick" CausesValidation="false" /><br />问卷
            </div>
            <div id="divShouke" runat="server" visible="false" class="tile">
                <asp:ImageButton ID="imgShouke" runat="server" ImageUrl="/images/blank.gif" AlternateText="授课" OnClick="ImageBtnYWClick" CausesValidation="false" /><br />授课
            </div>
            <div id="divWenyin" runat="server" visible="false" class="tile">
                <asp:ImageButton ID="imgWenyin" runat="server" ImageUrl="/images/blank.gif" AlternateText="文印" OnClick="ImageBtnYWClick" CausesValidation="false" /><br />文印
            </div>
            <div id="divCaigou" runat="server" visible="false" class="tile">
                <asp:ImageButton ID="imgCaigou" runat="server" ImageUrl="/images/blank.gif" AlternateText="采购" OnClick="ImageBtnYWClick" CausesValidation="false" /><br />采购
            </div>
            <div id="divZhibiao" runat="server" visible="false" class="tile">
                <asp:ImageButton ID="imgZhibiao" runat="server" ImageUrl="/images/blank.gif" AlternateText="资金指标" OnClick="ImageBtnYWClick" CausesValidation="false" /><br />资金指标
            </div>
        </div>
    </form>
</body>
</html>
