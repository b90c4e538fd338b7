/*
 * Lets a business-staff user file a repair report for an employee and see that employee's reports.
 * Page_Load runs on every request and checks the session keys "mg" and "company" and the staff
 * category of the signed-in MgId. BtStaffClick resolves the text in tbStaff to exactly one staff
 * row, copies its number, name and department into labels, opens PlEdit and lists that person's
 * reports. BtAddGuestbookClick then reads those labels to insert the report, so the labels carry
 * the state between the two clicks.
 */
using System;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using System.Web.UI.HtmlControls;
using GARTATRO.BLL;
using GARTATRO.Model;
using WX.BLL;

namespace Web.m.wx
{
    /// <summary>
    /// 业务人员自己报修
    /// </summary>
    public partial class ManagerRepairReportStaff : System.Web.UI.Page
    {
        private TransitInfo trinfo = new TransitInfo();
        private DataSetInfo dsinfo = new DataSetInfo();
        private readonly LSStaff staffBLL = new LSStaff();
        private Mg mg = new Mg();
        private readonly WXRepair repairBLL = new WXRepair();
        private readonly WXSystem wXSystem = new WXSystem();
        protected void Page_Load(object sender, EventArgs e)
        {
            // This runs on postbacks too, so it guards both button handlers.
            // Response.Redirect(string) ends the response, so the lines below run only when both
            // keys are present.
            if(Session["mg"] == null || Session["company"] == null)
                Response.Redirect("/m/Default.aspx");
            mg = ((Mg)(Session["mg"]));
            // Only the category "业务人员" may stay on this page. Any other value, null included,
            // sends the user to the main menu.
            if(!string.Equals(wXSystem.GetStaffCategory(mg.MgId), "业务人员"))
                Response.Redirect("/m/Main.aspx");
            lbbiaoti.Text = Session["company"] + "网上报修系统";
        }

        /// <summary>
        ///     员工报修按钮
        /// </summary>
        protected void BtAddGuestbookClick(object sender, EventArgs e)
        {
            string name = TextBox1.Text.Trim();
            // The employee comes from the labels filled in BtStaffClick, not from tbStaff. Editing
            // tbStaff after a lookup does not change whose report is filed. The last two arguments
            // are passed empty.
            trinfo = repairBLL.InsTouble(name, lbZhengjian.Text, lbName.Text, lbDepartment.Text, "","");
            // A non-null StrException marks failure. The inputs are kept so the user can retry.
            if (trinfo.StrException != null)
            {
                Page.ClientScript.RegisterStartupScript(GetType(), "", "<script>alert('" + trinfo.StrException + "')</script>");
                return;
            }
            // ViewList reads lbZhengjian, so it must run before the labels are cleared below. Run
            // after them, it would query with an empty staff number.
            ViewList();
            PlEdit.Visible = false;
            lbZhengjian.Text = "";
            lbName.Text = "";
            lbDepartment.Text = "";
            TextBox1.Text = "";
            tbStaff.Text = "";
        }
        /// <summary>
        ///     查询个人报修信息
        /// </summary>
        private void ViewList()
        {
            dsinfo = repairBLL.SelectRepair(lbZhengjian.Text.Trim());
            if (dsinfo.StrException != null)
            {
                Page.ClientScript.RegisterStartupScript(GetType(), "", "<script>alert('" + dsinfo.StrException + "')</script>");
                return;
            }
            DataList1.DataSource = dsinfo.Ds;
            DataList1.DataBind();
            // An empty result shows a not-found message instead of a count. For example, 3 rows
            // give "共查到3条记录。".
            if (dsinfo.Ds.Tables[0].Rows.Count == 0)
            {
                lbMessage.Text = "未查到记录。";
                return;
            }
            lbMessage.Text = "共查到" + dsinfo.Ds.Tables[0].Rows.Count.ToString(mg.Cu()) + "条记录。";
        }
        /// <summary>
        ///     工号查询
        /// </summary>
        protected void BtStaffClick(object sender, EventArgs e)
        {
            dsinfo = staffBLL.GetStaffA(tbStaff.Text.Trim());
            if (dsinfo.StrException != null)
            {
                Page.ClientScript.RegisterStartupScript(GetType(), "", "<script>alert('" + dsinfo.StrException + "')</script>");
                return;
            }
            // Exactly one match fills the labels from the columns 人员编号, 姓名 and 所属机构, opens the
            // report panel and lists that person's reports.
            if (dsinfo.Ds.Tables[0].Rows.Count == 1)
            {
                PlEdit.Visible = true;
                lbZhengjian.Text = dsinfo.Ds.Tables[0].Rows[0]["人员编号"].ToString();
                lbName.Text = dsinfo.Ds.Tables[0].Rows[0]["姓名"].ToString();
                lbDepartment.Text = dsinfo.Ds.Tables[0].Rows[0]["所属机构"].ToString();
                ViewList();
                return;
            }
            // Zero or several matches hide the report panel.
            PlEdit.Visible = false;
            if (dsinfo.Ds.Tables[0].Rows.Count == 0)
            {
                Page.ClientScript.RegisterStartupScript(GetType(), "", "<script>alert('未查到此员工。')</script>");
                return;
            }
            // This is reached only with two or more rows. The name is ambiguous, so the user is
            // asked for a staff number or card instead.
            Page.ClientScript.RegisterStartupScript(GetType(), "", "<script>alert('有重名人员，请输入人员编号或智能卡查询。')</script>");
        }

        protected void ImgBHomeClick(object sender, ImageClickEventArgs e)
        {
            Response.Redirect("/m/Main.aspx");
        }

        protected void ImgBExitClick(object sender, ImageClickEventArgs e)
        {
            // Clearing the whole session makes the next request fail the check in Page_Load.
            Session.RemoveAll();
            Response.Redirect("/m/Default.aspx");
        }
    }
}
