<%@ Page Language="C#" AutoEventWireup="true" CodeBehind="DirectProcurement.aspx.cs" Inherits="Web.cg.show.DirectProcurement" %>
<!DOCTYPE html>
<html>
<head id="Head1" runat="server"><meta charset="utf-8" /><title>直接采购</title><link rel="stylesheet" href="/css/site.css" />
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
    <h3>直接采购（无合同）</h3>
    <asp:GridView ID="GridView1" runat="server" AutoGenerateColumns="false" OnSelectedIndexChanging="GridView1SelectedIndexChanging" OnRowDataBound="GridView1RowDataBound" EmptyDataText="没有待处理的直采项目">
        <Columns>
            <asp:BoundField DataField="appiouid" HeaderText="申请编号" />
            <asp:BoundField DataField="title" HeaderText="项目名称" />
            <asp:BoundField DataField="budget" HeaderText="预估金额" />
            <asp:BoundField DataField="staff" HeaderText="申请人" />
            <asp:BoundField DataField="applicationdate" HeaderText="申请时间" />
            <asp:ButtonField CommandName="Select" Text="办理" />
        </Columns>
    </asp:GridView>
<div id="thisBG" runat="server" class="bg"></div>
<div id="showMask" runat="server" class="mask">
    <table>
        <tr><td>项目名称</td><td><asp:Label ID="lbTitle" runat="server" /></td></tr>
        <tr><td>申请编号</td><td><asp:Label ID="lbAppiouid" runat="server" /></td></tr>
        <tr><td>预估金额</td><td><asp:Label ID="lbBudget" runat="server" /> 元</td></tr>
        <tr><td>申请人</td><td><asp:Label ID="lbStaffid" runat="server" /> <asp:Label ID="lbStaff" runat="server" /> <asp:Label ID="lbDepartment" runat="server" /></td></tr>
        <tr><td>申请时间</td><td><asp:Label ID="lbApplicationdate" runat="server" /></td></tr>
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
    </table>
    <h4>采购清单（实购情况）</h4>
    <asp:GridView ID="gvAppList" runat="server" AutoGenerateColumns="false" OnRowEditing="GvAppListRowEditing" OnRowUpdating="GvAppListRowUpdating" OnRowCancelingEdit="GvAppListRowCancelingEdit" OnRowCreated="GvAppListRowCreated">
        <Columns>
            <asp:BoundField DataField="id" HeaderText="id" ReadOnly="true" />
            <asp:TemplateField HeaderText="申请名称">
                <ItemTemplate><%# Eval("project") %></ItemTemplate>
                <EditItemTemplate><asp:Label ID="lbproject_e" runat="server" Text='<%# Eval("project") %>' /></EditItemTemplate>
            </asp:TemplateField>
            <asp:TemplateField HeaderText="申请数量">
                <ItemTemplate><%# Eval("number") %></ItemTemplate>
                <EditItemTemplate><asp:Label ID="lbnumber_e" runat="server" Text='<%# Eval("number") %>' /></EditItemTemplate>
            </asp:TemplateField>
            <asp:TemplateField HeaderText="申请单价">
                <ItemTemplate><%# Eval("price") %></ItemTemplate>
                <EditItemTemplate><asp:Label ID="lbprice_e" runat="server" Text='<%# Eval("price") %>' /></EditItemTemplate>
            </asp:TemplateField>
            <asp:TemplateField HeaderText="单位">
                <ItemTemplate><%# Eval("unit") %></ItemTemplate>
                <EditItemTemplate><asp:Label ID="lbunit_e" runat="server" Text='<%# Eval("unit") %>' /></EditItemTemplate>
            </asp:TemplateField>
            <asp:TemplateField HeaderText="实购名称">
                <ItemTemplate><%# Eval("factproject") %></ItemTemplate>
                <EditItemTemplate><asp:TextBox ID="tbfactproject_e" runat="server" Text='<%# Eval("factproject") %>' /></EditItemTemplate>
            </asp:TemplateField>
            <asp:TemplateField HeaderText="实购数量">
                <ItemTemplate><%# Eval("factnumber") %></ItemTemplate>
                <EditItemTemplate><asp:TextBox ID="tbfactnumber_e" runat="server" Text='<%# Eval("factnumber") %>' Width="60" /></EditItemTemplate>
            </asp:TemplateField>
            <asp:TemplateField HeaderText="实购单位">
                <ItemTemplate><%# Eval("factunit") %></ItemTemplate>
                <EditItemTemplate><asp:DropDownList ID="ddlunit_e" runat="server" /><asp:Label ID="lbfactunit_e" runat="server" Text='<%# Eval("factunit") %>' Visible="false" /></EditItemTemplate>
            </asp:TemplateField>
            <asp:TemplateField HeaderText="实购单价">
                <ItemTemplate><%# Eval("factprice") %></ItemTemplate>
                <EditItemTemplate><asp:TextBox ID="tbfactprice_e" runat="server" Text='<%# Eval("factprice") %>' Width="60" /></EditItemTemplate>
            </asp:TemplateField>
            <asp:BoundField DataField="facttotal" HeaderText="实购合计" ReadOnly="true" />
            <asp:TemplateField HeaderText="状态">
                <ItemTemplate><asp:Label ID="lbstate_v" runat="server" Text='<%# Eval("state") %>' /></ItemTemplate>
                <EditItemTemplate><asp:Label ID="lbstate_e" runat="server" Text='<%# Eval("state") %>' Visible="false" /><asp:DropDownList ID="ddlstate_e" runat="server"><asp:ListItem Value="完成" /><asp:ListItem Value="未完成" /></asp:DropDownList></EditItemTemplate>
            </asp:TemplateField>
            <asp:CommandField ShowEditButton="true" EditText="登记" UpdateText="保存" CancelText="取消" />
        </Columns>
    </asp:GridView>
    <div id="divFinish" runat="server" visible="false">
        实购合计：<asp:Label ID="lbFacttotal" runat="server" Text="0" /> 元
        <h4>付款计划</h4>
        <asp:GridView ID="GridView3" runat="server" AutoGenerateColumns="false" OnRowCreated="GridView1RowCreated" OnRowDeleting="GridView1RowDeleting">
            <Columns>
                <asp:BoundField DataField="payorder" HeaderText="期次" />
                <asp:BoundField DataField="price" HeaderText="金额" />
                <asp:BoundField DataField="paydate" HeaderText="付款日期" />
                <asp:BoundField DataField="note" HeaderText="说明" />
                <asp:TemplateField HeaderText="删除"><ItemTemplate><asp:LinkButton ID="LbtDel" runat="server" CommandName="Delete" Text="删除" Visible="false" CausesValidation="false" /></ItemTemplate></asp:TemplateField>
                <asp:BoundField DataField="id" HeaderText="id" />
            </Columns>
        </asp:GridView>
        <div id="divpayadd" runat="server" visible="false">
            付款日期 <asp:TextBox ID="tbPayDate" runat="server" />
            金额（或百分比，如 30%） <asp:TextBox ID="tbPrice" runat="server" />
            <asp:Button ID="btAddPay" runat="server" Text="添加付款计划" OnClick="BtAddPayClick" ValidationGroup="pay" />
            <asp:RequiredFieldValidator ID="RequiredFieldValidator3" runat="server" ControlToValidate="tbPrice" ValidationGroup="pay" Display="Dynamic" ErrorMessage="请填写金额" />
        </div>
        <asp:Button ID="PayPlanFinish" runat="server" Text="采购完成" OnClick="PayPlanFinishClick" Visible="false" CausesValidation="false" />
    </div>
    <input type="button" value="关闭" onclick="btnclose();" />
</div>
<asp:Literal ID="Literal1" runat="server" />
</form>
</body>
</html>
