/*
 * Admin page that turns a stored per-staff IP setting on or off and manages which staff have an IP
 * assigned. On first load, and whenever the checkbox changes, it reads the setting: "T" checks the
 * box and shows the neirong panel. While the setting is on, GridView1 lists staff with an IP and
 * GridView2 lists staff without one. Deleting from GridView1, or selecting a GridView2 row with an
 * IP typed in, writes through staffipBLL and then rebinds both grids, so the staff member moves
 * between the lists. Errors come back as StrException: the display methods stop quietly, while the
 * edit handlers show a browser alert.
 */
using GARTATRO.Model;
using System;
using System.Linq;
using System.Web;
using System.Web.UI;
using System.Web.UI.WebControls;

namespace Web.kq.admin
{
    public partial class LStaffIp : System.Web.UI.Page
    {
        readonly LsClass LsC = new LsClass();
        GARTATRO.Model.TransitInfo trinfo = new TransitInfo();
        GARTATRO.Model.DataSetInfo dsinfo = new DataSetInfo();
        readonly KQ.BLL.KQSystem kqsystemBLL = new KQ.BLL.KQSystem();
        readonly KQ.BLL.KQStaffIp staffipBLL = new KQ.BLL.KQStaffIp();
        GARTATRO.Model.Mg mg = new Mg();

        protected void Page_Load(object sender, EventArgs e)
        {
            // The one-argument Redirect ends the response, so the cast below only runs when an
            // admin object is in session.
            if (Session["mg"] == null)
            {
                Response.Redirect("/admin/Default.aspx");
            }
            mg = (GARTATRO.Model.Mg)Session["mg"];
            // Checks the session admin's login and rank against a fixed module name before any
            // data is shown.
            LsC.PermissionsAdmin(this.Page, "考勤", mg.MgLogin, mg.MgRank);
            // Only the first request binds here; on postbacks, view state keeps the controls and
            // each event handler rebinds what it changed.
            if (!this.Page.IsPostBack)
            {
                ViewIpSet();
                if (cbStaffip.Checked)
                {
                    ViewStaffIpList();
                    ViewNoIp();
                }
            }
        }

        /// <summary>
        /// 显示IP设置
        /// </summary>
        private void ViewIpSet()
        {
            dsinfo = kqsystemBLL.SelectKqInfo();
            // On error, or when the table has no rows, the checkbox and panel keep their current
            // state.
            if (dsinfo.StrException != null)
            {
                return;
            }
            if (dsinfo.Ds.Tables[0].Rows.Count > 0)
            {
                // Only an exact "T" after trimming counts as enabled; any other value, including
                // empty, unchecks the box and hides the panel.
                if (dsinfo.Ds.Tables[0].Rows[0]["ip"].ToString().Trim() == "T")
                {
                    cbStaffip.Checked = true;
                    neirong.Visible = true;
                }
                else
                {
                    cbStaffip.Checked = false;
                    neirong.Visible = false;
                }
            }
        }

        protected void CbStaffipCheckedChanged(object sender, EventArgs e)
        {
            string strip = "F";
            if (cbStaffip.Checked)
            {
                strip = "T";
            }
            // Stores the box's new state as "T" or "F", then rereads it so the page shows what was
            // saved.
            trinfo = kqsystemBLL.UpIP(strip);
            if (trinfo.StrException != null)
            {
                this.Page.ClientScript.RegisterStartupScript(this.GetType(), "", "<script>alert('" + trinfo.StrException + "')</script>");
                return;
            }
            ViewIpSet();
            // When the setting is off, the grids are not rebound; they are hidden with the panel.
            if (cbStaffip.Checked)
            {
                ViewStaffIpList();
                ViewNoIp();
            }
        }

        /// <summary>
        /// 绑定IP
        /// </summary>
        private void ViewStaffIpList()
        {
            dsinfo = staffipBLL.Select();
            if (dsinfo.StrException != null)
            {
                return;
            }
            GridView1.DataSource = dsinfo.Ds;
            GridView1.DataBind();
        }

        private void ViewNoIp()
        {
            dsinfo = staffipBLL.SelectNoIP();
            if (dsinfo.StrException != null)
            {
                return;
            }
            GridView2.DataSource = dsinfo.Ds;
            GridView2.DataBind();
        }

        protected void GridView1RowDeleting(object sender, GridViewDeleteEventArgs e)
        {
            // The text of the deleted row's first cell is the key passed to Del.
            trinfo = staffipBLL.Del(GridView1.Rows[e.RowIndex].Cells[0].Text);
            if (trinfo.StrException != null)
            {
                this.Page.ClientScript.RegisterStartupScript(this.GetType(), "", "<script>alert('" + trinfo.StrException + "')</script>");
                return;
            }
            // Rebinds only when a row was removed; both grids are refreshed because the staff
            // member returns to the no-IP list.
            if (trinfo.SuccessRows > 0)
            {
                ViewStaffIpList();
                ViewNoIp();
            }
        }

        protected void GridView1RowDataBound(object sender, GridViewRowEventArgs e)
        {
            if (e.Row.RowType == DataControlRowType.DataRow)
            {
                // The old colour is kept in the page-level JS variable c so that onmouseout can
                // restore it.
                e.Row.Attributes.Add("onmouseover", "c=this.style.backgroundColor;this.style.backgroundColor='#99CCFF'");
                //当鼠标离开的时候 将背景色改回来
                e.Row.Attributes.Add("onmouseout", "this.style.backgroundColor=c");
            }
        }

        protected void GridView1RowCreated(object sender, GridViewRowEventArgs e)
        {
            e.Row.Style.Add("word-break", "overflow-wrap");//自动换行
            // Integer division, for example 3 cells give 33% each (99% in total) and 7 cells give
            // 14% each.
            int cell = 100 / e.Row.Cells.Count;
            for (int iCell = 0; iCell < e.Row.Cells.Count; iCell++)
            {
                e.Row.Cells[iCell].Attributes.Add("style", "width:" + cell.ToString(mg.Cu()) + "%");
            }
        }

        protected void GridView2SelectedIndexChanging(object sender, GridViewSelectEventArgs e)
        {
            // Cells 0 and 1 hold the staff number and name as text, and cell 2 holds the tbIP
            // TextBox.
            string staffbh = GridView2.Rows[e.NewSelectedIndex].Cells[0].Text;
            string staffxm = GridView2.Rows[e.NewSelectedIndex].Cells[1].Text;
            string ip = ((TextBox)GridView2.Rows[e.NewSelectedIndex].Cells[2].FindControl("tbIP")).Text.Trim();
            // A blank or whitespace-only IP is rejected before Ins is called.
            if (string.IsNullOrWhiteSpace(ip))
            {
                this.Page.ClientScript.RegisterStartupScript(this.GetType(), "", "<script>alert('请填写IP。')</script>");
                return;
            }

            trinfo = staffipBLL.Ins(staffbh, staffxm, ip);
            if (trinfo.StrException != null)
            {
                this.Page.ClientScript.RegisterStartupScript(this.GetType(), "", "<script>alert('" + HttpUtility.JavaScriptStringEncode(trinfo.StrException) + "')</script>");
                return;
            }
            if (trinfo.SuccessRows > 0)
            {
                ViewStaffIpList();
                ViewNoIp();
            }
        }
    }
}
