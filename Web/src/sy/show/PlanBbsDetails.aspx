<%@ Page Language="C#" AutoEventWireup="true" CodeBehind="PlanBbsDetails.aspx.cs" Inherits="Web.sy.show.PlanBbsDetails" %>
<!DOCTYPE html>
<html>
<head id="Head1" runat="server"><meta charset="utf-8" /><title>集体备课教案</title>
<script type="text/javascript" src="/js/editor.js"></script>
<style>#editor{border:1px solid #999;min-height:240px;padding:4px}</style></head>
<body>
<form id="fom" runat="server" enctype="multipart/form-data">
<div id="zong" runat="server">
    <h4><asp:Label ID="lbTitle" runat="server" /> <asp:HyperLink ID="hlYulan" runat="server" Text="预览" Target="_blank" /></h4>
    <div>学期：<asp:Label ID="lbSemester" runat="server" /> 学科：<asp:Label ID="lbCourse" runat="server" /> 年级：<asp:Label ID="lbGrade" runat="server" /> 序号：<asp:Label ID="lbPaixu" runat="server" />
        <asp:Label ID="lbId" runat="server" Visible="false" /><asp:Label ID="lbCoursecode" runat="server" Visible="false" /></div>
    <div>教案内容</div>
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
    <div>教学准备<br /><asp:TextBox ID="tbZhunbei" runat="server" TextMode="MultiLine" Rows="4" Columns="60" /></div>
    <div>状态 <asp:RadioButtonList ID="rblState" runat="server" RepeatDirection="Horizontal" RepeatLayout="Flow" />
        <asp:Button ID="btAddNotice" runat="server" Text="保存" OnClick="BtAddNoticeClick" CausesValidation="false" /></div>
    <script type="text/javascript">LsEditor.init('editor', 'HiddenField1', '<%= System.Web.HttpUtility.JavaScriptStringEncode(InitialContent) %>', 'sy');</script>
</div>
</form>
</body>
</html>
