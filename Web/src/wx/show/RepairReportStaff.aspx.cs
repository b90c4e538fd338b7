/*
 * Lets a signed-in user file a repair report for a staff member and see that member's earlier
 * reports. BtStaffClick searches staff with the typed text. On a single match it copies number,
 * name and department into labels, opens the edit panel and lists reports through ViewList.
 * BtAddGuestbookClick sends the report text with those labels to WXRepair, refreshes the list and
 * clears the form. RowCreated hides the first column and sets equal widths, while RowDataBound
 * shortens long texts and adds hover colouring.
 */
using System;
using System.Web.UI;
using GARTATRO.Model;
using GARTATRO.BLL;
using WX.BLL;

namespace Web.wx.show
{
    public partial class RepairReportStaff : Page
    {
        TransitInfo trinfo = new TransitInfo();
        DataSetInfo dsinfo = new DataSetInfo();
        private readonly LSStaff staffBLL = new LSStaff();
        Mg mg = new Mg();
        private readonly WXRepair repairBLL = new WXRepair();
        protected void Page_Load(object sender, EventArgs e)
        {
            if (Session["mg"] == null)
            {
                Response.Redirect("/Default.aspx");
            }

            // The session user is kept for mg.Cu(), which the width formatting in
            // GridView2RowCreated uses.
            mg = (Mg)Session["mg"];
        }
        protected void BtAddGuestbookClick(object sender, EventArgs e)
        {
            string strRepairReportInfo = TextBox1.Text.Trim();
            // Staff data come from the labels filled by BtStaffClick, not from tbStaff, so the
            // report carries the staff found by the last single-match lookup; the last two
            // arguments are passed empty.
            trinfo = repairBLL.InsTouble(strRepairReportInfo, lbZhengjian.Text, lbName.Text, lbDepartment.Text, "", "");
            if (trinfo.StrException != null)
            {
                Page.ClientScript.RegisterStartupScript(GetType(), "", "<script>alert('" + System.Web.HttpUtility.JavaScriptStringEncode(trinfo.StrException) + "')</script>");
                return;
            }
            // The list is refreshed before the labels are cleared, because ViewList filters by
            // lbZhengjian.
            ViewList();
            PlEdit.Visible = false;
            lbZhengjian.Text = "";
            lbName.Text = "";
            lbDepartment.Text = "";
            TextBox1.Text = "";
            tbStaff.Text = "";
        }
        //查询报修列表
        private void ViewList()
        {
            // Reports are selected by the staff number shown in lbZhengjian; on an error only the
            // alert is registered and the grid keeps its previous data.
            dsinfo = repairBLL.SelectRepair(lbZhengjian.Text.Trim());
            if (dsinfo.StrException != null)
            {
                Page.ClientScript.RegisterStartupScript(GetType(), "", "<script>alert('" + System.Web.HttpUtility.JavaScriptStringEncode(dsinfo.StrException) + "')</script>");
                return;
            }
            GridView2.DataSource = dsinfo.Ds;
            GridView2.DataBind();
            // Panel1 is shown only when the staff member has at least one report.
            if (GridView2.Rows.Count > 0)
            {
                Panel1.Visible = true;
            }
            else
            {
                Panel1.Visible = false;
            }
        }
        protected void BtStaffClick(object sender, EventArgs e)
        {
            dsinfo = staffBLL.GetStaffA(tbStaff.Text.Trim());
            if (dsinfo.StrException != null)
            {
                Page.ClientScript.RegisterStartupScript(GetType(), "", "<script>alert('" + System.Web.HttpUtility.JavaScriptStringEncode(dsinfo.StrException) + "')</script>");
                return;
            }
            // Exactly one match is required: zero rows raises a not-found alert, and two or more
            // raise an alert that names repeat and ask for a staff number or smart card.
            if (dsinfo.Ds.Tables[0].Rows.Count == 1)
            {
                PlEdit.Visible = true;
                lbZhengjian.Text = dsinfo.Ds.Tables[0].Rows[0]["人员编号"].ToString();
                lbName.Text = dsinfo.Ds.Tables[0].Rows[0]["姓名"].ToString();
                lbDepartment.Text = dsinfo.Ds.Tables[0].Rows[0]["所属机构"].ToString();
                ViewList();
            }
            else
            {
                PlEdit.Visible = false;
                if (dsinfo.Ds.Tables[0].Rows.Count == 0)
                {
                    Page.ClientScript.RegisterStartupScript(GetType(), "", "<script>alert('未查到此员工。')</script>");
                }
                else
                {
                    Page.ClientScript.RegisterStartupScript(GetType(), "", "<script>alert('有重名人员，请输入人员编号或智能卡查询。')</script>");
                }
            }
        }
        protected void GridView2RowDataBound(object sender, System.Web.UI.WebControls.GridViewRowEventArgs e)
        {
            if (e.Row.RowType == System.Web.UI.WebControls.DataControlRowType.DataRow)
            {
                // The template control Label1 is looked up in the sixth column.
                System.Web.UI.WebControls.Label lb = (System.Web.UI.WebControls.Label)e.Row.Cells[5].FindControl("Label1");
                // Texts longer than 30 characters are cut; for example, 45 characters show the
                // first 30 plus "...", with the full text in the row tooltip.
                if (lb.Text.Length > 30)
                {
                    e.Row.ToolTip = lb.Text;
                    lb.Text = lb.Text.Substring(0, 30) + "...";
                }
                e.Row.Cells[5].Attributes.Add("style", "text-align:left");
                // The previous background colour is kept in the script variable c so that mouseout
                // can restore it.
                e.Row.Attributes.Add("onmouseover", "c=this.style.backgroundColor;this.style.backgroundColor='#99CCFF'");
                e.Row.Attributes.Add("onmouseout", "this.style.backgroundColor=c");
            }
        }
        protected void GridView2RowCreated(object sender, System.Web.UI.WebControls.GridViewRowEventArgs e)
        {
            e.Row.Cells[0].Visible = false;
            e.Row.Style.Add("word-break", "overflow-wrap");
            // Same width split as the permission grid: 100 divided by the cell count, rounded
            // down, with the hidden first cell included.
            int width = 100 / e.Row.Cells.Count;
            for (int a = 0; a < e.Row.Cells.Count; a++)
            {
                e.Row.Cells[a].Attributes.Add("style", "width:" + width.ToString(mg.Cu()) + "%");
            }
        }
    }
}
