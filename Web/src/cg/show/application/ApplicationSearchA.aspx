<%@ Page Language="C#" AutoEventWireup="true" CodeBehind="ApplicationSearchA.aspx.cs" Inherits="Web.cg.show.application.ApplicationSearchA" %>
<!DOCTYPE html>
<html>
<head id="Head1" runat="server"><meta charset="utf-8" /><title>综合查询</title><link rel="stylesheet" href="/css/site.css" />
<style>
    .mask { display: none; position: absolute; top: 40px; left: 40px; background: #fff; border: 1px solid #999; padding: 10px; z-index: 10; }
    .bg { display: none; position: fixed; top: 0; left: 0; width: 100%; height: 100%; background: #000; opacity: .3; z-index: 9; }
</style>
<script type="text/javascript">
    function doSubmit2() { document.getElementById('thisBG').style.display = 'block'; document.getElementById('showMask').style.display = 'block'; }
    function btnclose() { document.getElementById('thisBG').style.display = 'none'; document.getElementById('showMask').style.display = 'none'; }
</script></head>
<body>
<form id="fom" runat="server">
    <h3>综合查询</h3>
    <div id="divsearchone" runat="server">
        编号或项目名称 <asp:TextBox ID="tbName" runat="server" /> <asp:Button ID="btnQuery" runat="server" Text="查询" OnClick="BtnQueryClick" />
        <asp:LinkButton ID="lbtSearchmore" runat="server" Text="更多条件" OnClick="LbtSearchClick" />
    </div>
    <div id="divsearchmore" runat="server" visible="false">
        年度 <asp:DropDownList ID="ddlYears" runat="server" AutoPostBack="true" OnSelectedIndexChanged="DdlYearsSelectedIndexChanged" />
        月份 <asp:DropDownList ID="ddlMonth" runat="server">
            <asp:ListItem Value="0" Text="全年" />
            <asp:ListItem Value="1" Text="1月" />
            <asp:ListItem Value="2" Text="2月" />
            <asp:ListItem Value="3" Text="3月" />
            <asp:ListItem Value="4" Text="4月" />
            <asp:ListItem Value="5" Text="5月" />
            <asp:ListItem Value="6" Text="6月" />
            <asp:ListItem Value="7" Text="7月" />
            <asp:ListItem Value="8" Text="8月" />
            <asp:ListItem Value="9" Text="9月" />
            <asp:ListItem Value="10" Text="10月" />
            <asp:ListItem Value="11" Text="11月" />
            <asp:ListItem Value="12" Text="12月" />
        </asp:DropDownList>
        采购方式 <asp:DropDownList ID="ddlBid" runat="server"><asp:ListItem Value="all" Text="所有" /><asp:ListItem Value="直采" /><asp:ListItem Value="竞争性采购" /><asp:ListItem Value="侯选供方邀请" /><asp:ListItem Value="申请人自行采购" /></asp:DropDownList>
        合同 <asp:DropDownList ID="ddlContract" runat="server"><asp:ListItem Value="all" Text="所有" /><asp:ListItem Value="是" /><asp:ListItem Value="否" /></asp:DropDownList>
        维保 <asp:DropDownList ID="ddlMintenance" runat="server"><asp:ListItem Value="all" Text="所有" /><asp:ListItem Value="是" /><asp:ListItem Value="否" /></asp:DropDownList>
        付款 <asp:DropDownList ID="ddlPay" runat="server"><asp:ListItem Value="all" Text="所有" /><asp:ListItem Value="付清" /><asp:ListItem Value="未付清" /></asp:DropDownList>
        部门 <asp:DropDownList ID="DdlDepartment" runat="server" AutoPostBack="true" OnSelectedIndexChanged="DdlDepartment_SelectedIndexChanged" />
        采购人 <asp:DropDownList ID="ddlManager" runat="server" />
        申请人 <asp:TextBox ID="tbStaffid" runat="server" />
        <asp:Button ID="btQuery2" runat="server" Text="查询" OnClick="BtnQuery2Click" />
        <asp:LinkButton ID="lbtSearch" runat="server" Text="简单查询" OnClick="LbtSearchClick" />
    </div>
    <div id="divSearch" runat="server" visible="false">在结果中查找 <asp:TextBox ID="tbSearch" runat="server" /> <asp:Button ID="btSearch" runat="server" Text="查找" OnClick="BtSearchClick" /></div>
    <asp:GridView ID="GridView1" runat="server" AutoGenerateColumns="false" OnSelectedIndexChanging="GridView1SelectedIndexChanging" OnRowDataBound="GridView1RowDataBound" OnRowCreated="GridView1RowCreated">
        <Columns>
            <asp:BoundField DataField="申请编号" HeaderText="申请编号" />
            <asp:BoundField DataField="项目名称" HeaderText="项目名称" />
            <asp:BoundField DataField="预估金额" HeaderText="预估金额" />
            <asp:BoundField DataField="申请人编号" HeaderText="申请人编号" />
            <asp:BoundField DataField="申请人姓名" HeaderText="申请人姓名" />
            <asp:BoundField DataField="申请时间" HeaderText="申请时间" />
            <asp:BoundField DataField="是否签订合同" HeaderText="是否签订合同" />
            <asp:BoundField DataField="采购方式" HeaderText="采购方式" />
            <asp:BoundField DataField="是否维保" HeaderText="是否维保" />
            <asp:BoundField DataField="是否付清款项" HeaderText="是否付清款项" />
            <asp:BoundField DataField="处理状态" HeaderText="处理状态" />
            <asp:ButtonField CommandName="Select" Text="详情" />
        </Columns>
    </asp:GridView>
    <asp:Button ID="BtExcel" runat="server" Text="导出Excel" OnClick="BtExcelClick" Visible="false" />
<div id="thisBG" runat="server" class="bg"></div>
<div id="showMask" runat="server" class="mask">
    <table>
        <tr><td>项目名称</td><td><asp:Label ID="lbTitle" runat="server" /> <asp:HyperLink ID="hlPrint" runat="server" Text="打印" Target="_blank" /></td></tr>
        <tr><td>申请编号</td><td><asp:Label ID="lbAppiouid" runat="server" /> <asp:Button ID="btDel" runat="server" Text="删除该项目" OnClick="BtDelClick" Visible="false" OnClientClick="return confirm('删除该采购项目？');" /></td></tr>
        <tr><td>预估金额</td><td><asp:Label ID="lbBudget" runat="server" /> 元（<asp:Label ID="lbNumChinese" runat="server" />）</td></tr>
        <tr><td>申请人</td><td><asp:Label ID="lbStaffid" runat="server" /> <asp:Label ID="lbStaff" runat="server" /></td></tr>
        <tr><td>申请时间</td><td><asp:Label ID="lbApplicationdate" runat="server" /></td></tr>
        <tr><td>采购方式</td><td><asp:Label ID="lbBid" runat="server" />　合同：<asp:Label ID="lbContract" runat="server" />　维保：<asp:Label ID="lbMaintenance" runat="server" /></td></tr>
        <tr><td>状态</td><td><asp:Label ID="lbState" runat="server" /></td></tr>
        <tr><td><asp:Label ID="lbFujian" runat="server" Text="附件" Visible="false" /></td><td><asp:BulletedList ID="BulletedList1" runat="server" DisplayMode="LinkButton" OnClick="BulletedList1Click" /></td></tr>
        <tr><td><asp:Label ID="lbCheckTitle" runat="server" Text="审核流程" /></td><td><asp:Label ID="lbCheckerCount" runat="server" Text="0" Style="display:none" />
<asp:DataList ID="dlCheck" runat="server" OnItemDataBound="DlCheckItemDataBound">
    <ItemTemplate>
        <asp:Image ID="Image1" runat="server" ImageUrl="~/images/blank.gif" />
        <asp:Label ID="lbcheckername" runat="server" Text='<%# Eval("checkername") %>' Visible="false" />
        <asp:Label ID="lbcheckdecided" runat="server" Text='<%# Eval("checkdecided") %>' Visible="false" />
        <asp:Label ID="lbchecknote" runat="server" Text='<%# Eval("checknote") %>' Visible="false" />
        <asp:Label ID="lbchecktime" runat="server" Text='<%# Eval("checktime") %>' Visible="false" />
        <asp:Label ID="lbShow" runat="server" />
        <asp:Image ID="Image2" runat="server" ImageUrl="~/images/blank.gif" />
        <asp:Panel ID="plCheckOver" runat="server" Visible="false">审核结束</asp:Panel>
    </ItemTemplate>
</asp:DataList>
        </td></tr>
        <tr><td>采购清单</td><td>
            <asp:Panel ID="plAppList" runat="server" Visible="false"><asp:GridView ID="gvAppList" runat="server" AutoGenerateColumns="false">
    <Columns>
        <asp:BoundField DataField="project" HeaderText="名称及规格" />
        <asp:BoundField DataField="number" HeaderText="数量" />
        <asp:BoundField DataField="unit" HeaderText="单位" />
        <asp:BoundField DataField="price" HeaderText="单价" />
        <asp:BoundField DataField="total" HeaderText="合计" />
        <asp:BoundField DataField="user" HeaderText="使用人" />
    </Columns>
</asp:GridView></asp:Panel>
            <asp:Panel ID="plDirectprocurement" runat="server" Visible="false"><asp:GridView ID="gvDirectprocurement" runat="server" AutoGenerateColumns="false">
    <Columns>
        <asp:BoundField DataField="project" HeaderText="申请名称" />
        <asp:BoundField DataField="number" HeaderText="申请数量" />
        <asp:BoundField DataField="total" HeaderText="申请合计" />
        <asp:BoundField DataField="factproject" HeaderText="实购名称" />
        <asp:BoundField DataField="factnumber" HeaderText="实购数量" />
        <asp:BoundField DataField="factunit" HeaderText="单位" />
        <asp:BoundField DataField="factprice" HeaderText="实购单价" />
        <asp:BoundField DataField="facttotal" HeaderText="实购合计" />
        <asp:BoundField DataField="state" HeaderText="状态" />
    </Columns>
</asp:GridView></asp:Panel></td></tr>
        <tr><td>付款</td><td><asp:Panel ID="plPay" runat="server" Visible="false"><asp:GridView ID="gvPay" runat="server" AutoGenerateColumns="false">
    <Columns>
        <asp:BoundField DataField="payorder" HeaderText="期次" />
        <asp:BoundField DataField="planpaydate" HeaderText="计划付款日期" />
        <asp:BoundField DataField="planmoney" HeaderText="计划金额" />
        <asp:BoundField DataField="payeddate" HeaderText="付款日期" />
        <asp:BoundField DataField="money" HeaderText="实付金额" />
        <asp:BoundField DataField="docid" HeaderText="凭证号" />
        <asp:BoundField DataField="state" HeaderText="状态" />
        <asp:BoundField DataField="paynote" HeaderText="备注" />
    </Columns>
</asp:GridView></asp:Panel></td></tr>
        <tr><td>相关</td><td>
            <asp:HyperLink ID="hlbid" runat="server" Text="竞争性采购" Target="_blank" Visible="false" />
            <asp:HyperLink ID="hlcontacts" runat="server" Text="合同" Target="_blank" Visible="false" />
            <asp:HyperLink ID="hlpm" runat="server" Text="项目实施" Target="_blank" Visible="false" />
            <asp:HyperLink ID="hlpmcheck" runat="server" Text="验收" Target="_blank" Visible="false" />
            <asp:HyperLink ID="hlmaintenance" runat="server" Text="维保" Target="_blank" Visible="false" /></td></tr>
    </table>
    <asp:Button ID="BtC" runat="server" Text="关闭" OnClick="BtCClick" />
</div>
<asp:Literal ID="Literal1" runat="server" />
</form>
</body>
</html>
