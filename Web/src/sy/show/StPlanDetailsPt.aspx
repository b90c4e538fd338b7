<%@ Page Language="C#" AutoEventWireup="true" CodeBehind="StPlanDetailsPt.aspx.cs" Inherits="Web.sy.show.StPlanDetailsPt" %>
<!DOCTYPE html>
<html>
<head id="Head1" runat="server"><meta charset="utf-8" /><title>社团普通活动</title>
<script type="text/javascript" src="/js/editor.js"></script>
<style>#editor{border:1px solid #999;min-height:240px;padding:4px}</style></head>
<body>
<form id="fom" runat="server" enctype="multipart/form-data">
<div id="zong" runat="server">
    <h4><asp:Label ID="lbTitle" runat="server" /> <asp:HyperLink ID="hlYulan" runat="server" Text="预览" Target="_blank" /></h4>
    <div>学科：<asp:Label ID="lbCourse" runat="server" /> <asp:Label ID="lbSemestername" runat="server" />
        <asp:Label ID="lbId" runat="server" Visible="false" /><asp:Label ID="lbCoursecode" runat="server" Visible="false" /></div>
    <div>教学内容</div>
    <div id="editor" contenteditable="true"></div><asp:HiddenField ID="HiddenField1" runat="server" />
    <div>附件
        <asp:GridView ID="GridView1" runat="server" AutoGenerateColumns="false" ShowHeader="false" OnRowDeleting="GridView1RowDeleting" OnSelectedIndexChanging="GridView1SelectedIndexChanging">
            <Columns><asp:TemplateField><ItemTemplate>
                <asp:LinkButton ID="filename" runat="server" CommandName="Select" Text='<%# Eval("filename") %>' CausesValidation="false" />
                <asp:LinkButton ID="lbtDel" runat="server" CommandName="Delete" Text="删除" CausesValidation="false" OnClientClick="return confirm('确定删除该附件？');" />
            </ItemTemplate></asp:TemplateField></Columns>
        </asp:GridView>
        <asp:FileUpload ID="FileUpload1" runat="server" /> <asp:Button ID="btUpload" runat="server" Text="上传" OnClick="BtUploadClick" CausesValidation="false" />
    </div>
    <div>备课组附件
        <asp:GridView ID="GridView_bbs" runat="server" AutoGenerateColumns="false" ShowHeader="false" OnRowDeleting="GridView_bbs_RowDeleting" OnSelectedIndexChanging="GridView_bbs_SelectedIndexChanging">
            <Columns><asp:TemplateField><ItemTemplate>
                <asp:LinkButton ID="filename" runat="server" CommandName="Select" Text='<%# Eval("filename") %>' CausesValidation="false" />
                <asp:LinkButton ID="lbtDel" runat="server" CommandName="Delete" Text="删除" CausesValidation="false" OnClientClick="return confirm('确定删除该附件？');" />
            </ItemTemplate></asp:TemplateField></Columns>
        </asp:GridView>
    </div>
    <div>
        <asp:Button ID="btAddNotice" runat="server" Text="保存" OnClick="BtAddNoticeClick" CausesValidation="false" />
    </div>
    <div><asp:Label ID="lbClassid" runat="server" /> <asp:Button ID="btViewClass" runat="server" Text="预约实验室/专用教室" OnClick="BtViewClassClick" CausesValidation="false" /></div>
    <div id="divclassid" runat="server" visible="false">
        <h4>预约</h4>
        <asp:RadioButtonList ID="rblCategories" runat="server" AutoPostBack="true" RepeatDirection="Horizontal" RepeatLayout="Flow" OnSelectedIndexChanged="RblCategoriesSelectedIndexChanged">
            <asp:ListItem Value="实验" Selected="True">实验室</asp:ListItem>
            <asp:ListItem Value="专业">专用教室</asp:ListItem>
        </asp:RadioButtonList>
        <div><asp:Label ID="lbZhunbei" runat="server" Text="实验器材" /><br /><asp:TextBox ID="tbZhunbei" runat="server" TextMode="MultiLine" Rows="3" Columns="60" /></div>
        地点 <asp:DropDownList ID="ddlLab" runat="server" />
        日期 <asp:DropDownList ID="ddlDate" runat="server" />
        <asp:Button ID="btCha" runat="server" Text="查询可用节次" OnClick="BtChaClick" CausesValidation="false" />
        <asp:RadioButtonList ID="rblClaaid" runat="server" RepeatDirection="Horizontal" RepeatLayout="Flow" />
        <asp:Button ID="btTiaojiao" runat="server" Text="预约" Visible="false" OnClick="BtTijiaoClick" CausesValidation="false" />
    </div>
    <script type="text/javascript">LsEditor.init('editor', 'HiddenField1', '<%= System.Web.HttpUtility.JavaScriptStringEncode(InitialContent) %>', 'sy');</script>
</div>
</form>
</body>
</html>
