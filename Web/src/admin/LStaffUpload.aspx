<%@ Page Language="C#" AutoEventWireup="true" CodeBehind="LStaffUpload.aspx.cs" Inherits="Web.admin.LStaffUpload" %>
<!DOCTYPE html>
<html>
<head id="Head1" runat="server"><meta charset="utf-8" /><title>人员导入</title></head>
<body>
<form id="form1" runat="server">
<p>EXCEL文件（.xls/.xlsx）第一行为列名：人员编号、登录名、密码、智能卡、姓名、所属机构、电话、邮箱（人员编号必有）。</p>
<asp:Image ID="Image1" runat="server" ImageUrl="/images/blank.gif" AlternateText="" />
<asp:FileUpload ID="FileUpload1" runat="server" />
<asp:Button ID="btLoad1" runat="server" Text="上传并检查" OnClick="BtLoad1Click" />
<div>
    <asp:Label ID="lbRowsNum1" runat="server" />
    <asp:Button ID="btEXCEL_Staffup" runat="server" Text="下载更新后的数据" OnClick="BtEXCELStaffupClick" Visible="false" />
    <asp:Label ID="lbFailMessage" runat="server" />
</div>
<asp:GridView ID="GridView1" runat="server" OnRowDataBound="GridView1RowDataBound" OnRowCreated="GridView1RowCreated" />
<div>
    <asp:CheckBox ID="cbPassword" runat="server" Text="密码智能加密（EXCEL中是明文密码时选择）" Visible="false" Checked="true" />
    <asp:CheckBox ID="cbDepartment" runat="server" Text="自动添加EXCEL中新的所属机构" Visible="false" Checked="true" />
    <asp:Button ID="btLoad2" runat="server" Text="导入" OnClick="BtLoad2Click" Visible="false" />
    <asp:Button ID="btExcel" runat="server" Text="导出重复人员" OnClick="BtExcelClick" Visible="false" />
</div>
</form>
</body>
</html>
