/*
 * Maintains the list of staff holding the "审核人" checker grade through SBSystem. Page_Load requires
 * the "mg" session object and binds the grid only on the first request. A successful search fills
 * the labels and shows the add button, which inserts the number and name taken from those labels.
 * ShowCheckerGrade here does not reset the staff panel; the insert and delete handlers call
 * RestStaff themselves, and only after a change succeeds.
 */
using System;
using System.Web.UI.HtmlControls;
using System.Web.UI.WebControls;
using GARTATRO.BLL;
using GARTATRO.Model;
using SB.BLL;

namespace Web.sb.admin
{
    public class LPermissionsSH : System.Web.UI.Page
    {
        protected HtmlHead Head1;
        protected HtmlForm form1;
        protected LinkButton lbtGL;
        protected LinkButton lbtLB;
        protected LinkButton lbtSH;
        protected Label lbMessageManager;
        protected GridView GridView1;
        protected TextBox tbStaffnumber;
        protected Button btsearchStaff;
        protected Label lbStaffnumbernote;
        protected Label lbStaffnumber;
        protected Label lbStaffnamenote;
        protected Label lbStaffname;
        protected Button btCheckergrade;

        private readonly LsClass LsC = new LsClass();
        private readonly SBSystem sbsystemBLL = new SBSystem();
        private readonly LSStaff staffBLL = new LSStaff();
        private TransitInfo trinfo = new TransitInfo();
        private DataSetInfo dsinfo = new DataSetInfo();
        private Mg mg = new Mg();
        protected void Page_Load(object sender, EventArgs e)
        {
            // A redirect given only a URL ends the response, so the cast never sees a missing
            // session value.
            if (Session["mg"] == null)
            {
                Response.Redirect("/admin/Default.aspx");
            }
            mg = (Mg)Session["mg"];
            LsC.PermissionsAdmin(Page, "设备", mg.MgLogin, mg.MgRank);
            // After this, the grid is reloaded only after a successful insert or delete.
            if (!Page.IsPostBack)
            {
                ShowCheckerGrade();
            }
        }
        /// <summary>
        /// An unknown number clears the labels and hides the add button through RestStaff, but
        /// leaves the typed number in the box; an empty box only alerts.
        /// </summary>
        protected void BtSearchStaffClick(object sender, EventArgs e)
        {
            //获取员工编号和姓名
            if (!string.IsNullOrWhiteSpace(tbStaffnumber.Text))
            {
                string staffname = staffBLL.GetStaffName(tbStaffnumber.Text.Trim());
                if (!string.IsNullOrWhiteSpace(staffname))
                {
                    lbStaffnumbernote.Text = "人员编号：";
                    lbStaffnumber.Text = tbStaffnumber.Text.Trim();
                    lbStaffnamenote.Text = "姓名：";
                    lbStaffname.Text = staffname;
                    btCheckergrade.Visible = true;
                    Page.SetFocus(btCheckergrade);
                }
                else
                {
                    RestStaff();
                }
            }
            else
            {
                Page.ClientScript.RegisterStartupScript(GetType(), "", "<script>alert('没有查到此员工。')</script>");
            }
        }
        /// <summary>
        /// The grade text is passed as a fixed value. A zero affected-row count leaves the grid,
        /// the labels and the add button unchanged.
        /// </summary>
        protected void BtCheckerGradeClick(object sender, EventArgs e)
        {
            if (!string.IsNullOrWhiteSpace(lbStaffnumber.Text))
            {
                trinfo = sbsystemBLL.InsCheckerGrade(lbStaffnumber.Text, lbStaffname.Text, "审核人");
                if (trinfo.StrException != null)
                {
                    Page.ClientScript.RegisterStartupScript(GetType(), "", "<script>alert('" + trinfo.StrException + "')</script>");
                    return;
                }
                if (trinfo.SuccessRows > 0)
                {
                    lbMessageManager.Text = "设置管理级别成功";
                    ShowCheckerGrade();
                    RestStaff();
                }
            }
            else
            {
                Page.ClientScript.RegisterStartupScript(GetType(), "", "<script>alert('请先查询员工。')</script>");
            }
        }
        /// <summary>
        /// Here the key column is not hidden, since this page's RowCreated leaves Cells[0] visible;
        /// the grid is reloaded only when a row was actually deleted.
        /// </summary>
        protected void GridView1RowDeleting(object sender, GridViewDeleteEventArgs e)
        {
            string inWid = GridView1.Rows[e.RowIndex].Cells[0].Text;
            trinfo = sbsystemBLL.DelCheckerGrade(inWid);
            if (trinfo.StrException != null)
            {
                Page.ClientScript.RegisterStartupScript(GetType(), "", "<script>alert('" + trinfo.StrException + "')</script>");
                return;
            }
            if (trinfo.SuccessRows > 0)
            {
                lbMessageManager.Text = "删除管理级别成功";
                ShowCheckerGrade();
                RestStaff();
            }
        }
        /// <summary>
        /// Keeps tbStaffnumber as typed and hides btCheckergrade, so another successful search is
        /// needed before adding.
        /// </summary>
        private void RestStaff()
        {
            lbStaffnumbernote.Text = string.Empty;
            lbStaffnumber.Text = string.Empty;
            lbStaffnamenote.Text = string.Empty;
            lbStaffname.Text = string.Empty;
            btCheckergrade.Visible = false;
            Page.SetFocus(tbStaffnumber);
        }
        /// <summary>
        /// On an exception message only an alert is emitted and the grid keeps its previous rows.
        /// </summary>
        private void ShowCheckerGrade()
        {
            dsinfo = sbsystemBLL.SelectCheckerGrade();
            if (dsinfo.StrException != null)
            {
                Page.ClientScript.RegisterStartupScript(GetType(), "", "<script>alert('" + dsinfo.StrException + "')</script>");
            }
            else
            {
                GridView1.DataSource = dsinfo.Ds.Tables[0];
                GridView1.DataBind();
            }
        }
        /// <summary>
        /// Only data rows get the highlight, and the old background is restored from the script
        /// variable c on mouse-out.
        /// </summary>
        protected void GvRowDataBound(object sender, GridViewRowEventArgs e)
        {
            if (e.Row.RowType == DataControlRowType.DataRow)
            {
                e.Row.Attributes.Add("onmouseover", "c=this.style.backgroundColor;this.style.backgroundColor='#99CCFF'");
                e.Row.Attributes.Add("onmouseout", "this.style.backgroundColor=c");
            }
        }
        /// <summary>
        /// The sender's ID after its first three characters names the page, so lbtGL leads to
        /// LPermissionsGL.aspx.
        /// </summary>
        protected void LbtGLClick(object sender, EventArgs e)
        {
            LinkButton lb = (LinkButton)sender;
            if (lb != null && lb.ID.Length > 3)
            {
                Response.Redirect("LPermissions" + lb.ID.Substring(3, lb.ID.Length - 3) + ".aspx");
            }
        }
        /// <summary>
        /// All cells share 100% by integer division, so three columns get 33% each and leave 1%
        /// unassigned.
        /// </summary>
        protected void GridView1RowCreated(object sender, GridViewRowEventArgs e)
        {
            e.Row.Style.Add("word-break", "overflow-wrap");
            int cellW = 100 / e.Row.Cells.Count;
            for (int i = 0; i < e.Row.Cells.Count; i++)
            {
                e.Row.Cells[i].Attributes.Add("style", "width:" + cellW.ToString(mg.Cu()) + "%");
            }
        }
    }
}
