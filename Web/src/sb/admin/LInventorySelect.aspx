<%@ Page Language="C#" AutoEventWireup="true" CodeBehind="LInventorySelect.aspx.cs" Inherits="Web.sb.admin.LInventorySelect" %>
<!DOCTYPE html>
<html>
<head id="Head1" runat="server"><meta charset="utf-8" /><title>盘点结果</title><link rel="stylesheet" href="/css/site.css" /></head>
<body>
<form id="form1" runat="server">
<h4>盘点结果</h4>
<div>
    状态 <asp:DropDownList ID="ddlInventorystate" runat="server">
        <asp:ListItem Value="所有">所有</asp:ListItem>
        <asp:ListItem Value="未开始">未开始</asp:ListItem>
        <asp:ListItem Value="盘点中">盘点中</asp:ListItem>
        <asp:ListItem Value="完成">完成</asp:ListItem>
    </asp:DropDownList>
    类别 <asp:DropDownList ID="ddlCategories" runat="server" />
    生成日期 <asp:TextBox ID="tbStar" runat="server" Width="90" /> 至 <asp:TextBox ID="tbEnd" runat="server" Width="90" />
    设备编号 <asp:TextBox ID="tbDevicenumber" runat="server" />
    <asp:Button ID="btTijiao" runat="server" Text="查询" OnClick="BtTijiaoClick" />
    <asp:Label ID="Label1" runat="server" />
</div>
<asp:GridView ID="GridView1" runat="server" AutoGenerateColumns="false" OnRowCreated="GridView1RowCreated" OnRowDataBound="GridView1RowDataBound"
    OnRowEditing="GridView1_RowEditing" OnRowCancelingEdit="GridView1_RowCancelingEdit" OnRowUpdating="GridView1_RowUpdating">
    <Columns>
        <asp:BoundField DataField="id" HeaderText="id" ReadOnly="true" />
        <asp:BoundField DataField="inventorydate" HeaderText="生成日期" ReadOnly="true" />
        <asp:BoundField DataField="devicenumber" HeaderText="设备编号" ReadOnly="true" />
        <asp:BoundField DataField="devicename" HeaderText="设备名称" ReadOnly="true" />
        <asp:BoundField DataField="categories" HeaderText="类别" ReadOnly="true" />
        <asp:BoundField DataField="type" HeaderText="型号" ReadOnly="true" />
        <asp:BoundField DataField="unit" HeaderText="单位" ReadOnly="true" />
        <asp:BoundField DataField="actualinventory" HeaderText="账面数量" ReadOnly="true" />
        <asp:BoundField DataField="sn" HeaderText="序列号" ReadOnly="true" />
        <asp:BoundField DataField="checknumber" HeaderText="盘点数量" ReadOnly="true" />
        <asp:BoundField DataField="checker" HeaderText="盘点人" ReadOnly="true" />
        <asp:BoundField DataField="checktime" HeaderText="盘点时间" ReadOnly="true" />
        <asp:TemplateField HeaderText="盘点状态">
            <ItemTemplate><asp:Label ID="lbviewstate" runat="server" Text='<%# Eval("inventorystate") %>' /></ItemTemplate>
            <EditItemTemplate>
                <asp:Label ID="lbEditstate" runat="server" Text='<%# Eval("inventorystate") %>' Visible="false" />
                <asp:DropDownList ID="ddlEditstate" runat="server">
                    <asp:ListItem Value="未开始">未开始</asp:ListItem>
                    <asp:ListItem Value="盘点中">盘点中</asp:ListItem>
                    <asp:ListItem Value="完成">完成</asp:ListItem>
                </asp:DropDownList>
            </EditItemTemplate>
        </asp:TemplateField>
        <asp:TemplateField HeaderText="备注">
            <ItemTemplate><%# Eval("remarks") %></ItemTemplate>
            <EditItemTemplate><asp:TextBox ID="tbEditremarks" runat="server" Text='<%# Eval("remarks") %>' /></EditItemTemplate>
        </asp:TemplateField>
        <asp:TemplateField>
            <ItemTemplate><asp:LinkButton ID="LinkButton1" runat="server" CommandName="Edit" Text="编辑" CausesValidation="false" /></ItemTemplate>
            <EditItemTemplate>
                <asp:LinkButton ID="LinkButton1" runat="server" CommandName="Update" Text="更新" CausesValidation="false" />
                <asp:LinkButton ID="LinkButton2" runat="server" CommandName="Cancel" Text="取消" CausesValidation="false" />
            </EditItemTemplate>
        </asp:TemplateField>
    </Columns>
</asp:GridView>
</form>
</body>
</html>
