/*
 * Searches application records by staff, department, category, date range and state, and binds the
 * matches to GridView1 for listing, Excel export, a print page, per-row details and bulk deletion.
 * Page_Load checks the session and, on first load only, fills the default dates and both drop-down
 * lists; every query then reads those filter controls again. Selecting a row fills the detail
 * labels and DataList1 and swaps Panelview for PanelEdit, while BackList reverses that and re-runs
 * the query. The dsinfo and trinfo fields hold scratch results that each call overwrites, so every
 * method reads them straight after its own BLL call.
 */
using System;
using System.Data;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.HtmlControls;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using YS.BLL;
using GARTATRO.Model;

namespace Web.ys.admin
{
    public partial class LApplicationSearch : System.Web.UI.Page
    {
        /// <summary>
        /// The BLL, result-holder and helper instances are created once per page instance, and each
        /// request builds a new page instance.
        /// </summary>
        private readonly YSApplication ys_applicationBLL = new YSApplication();
        private TransitInfo trinfo = new TransitInfo();
        private DataSetInfo dsinfo = new DataSetInfo();
        private Mg mg = new Mg();
        private readonly YSSystem ys_systemBLL = new YSSystem();
        private readonly LsClass LsC = new LsClass();

        protected void Page_Load(object sender, EventArgs e)
        {
            // Response.Redirect(string) ends the response, so without a session value the cast and
            // permission check below never run.
            if (Session["mg"] == null)
            {
                Response.Redirect("/admin/Default.aspx");
            }
            mg = (Mg)Session["mg"];
            // Passes the page, a fixed module label and the session's login and rank to
            // LsC.PermissionsAdmin on every request, postbacks included.
            LsC.PermissionsAdmin(this.Page, "文印", mg.MgLogin, mg.MgRank);
            // Defaults and list contents are set only on the first GET, so a postback does not
            // overwrite what the user typed or picked.
            if (this.Page.IsPostBack == false)
            {
                // The default range starts one calendar month back, for example from 2 to 15
                // February when the page opens on 15 March.
                date1.Text = DateTime.Now.AddMonths(-1).ToString("yyyy-MM-dd", mg.Cu());
                date2.Text = DateTime.Now.ToString("yyyy-MM-dd", mg.Cu());
                ShowCategories();
                ShowDepartment();
            }
        }

        protected void BtnQueryClick(object sender, EventArgs e)
        {
            ViewList();
        }

        protected void BtPrintViewClick(object sender, EventArgs e)
        {
            string state = rbl1.SelectedValue;
            string cate = ddlCategories.SelectedValue;
            string staff = tbStaff.Text.Trim();
            string dep = ddlDepartment.Text;
            string DateStar = date1.Text.Trim();
            string DateEnd = date2.Text.Trim();
            // Only these four filter values are URL-encoded; the trailing '&' lets the date
            // parameters be appended directly after them.
            string value = "state=" + Server.UrlEncode(state) + "&cate=" + Server.UrlEncode(cate) + "&staff=" + Server.UrlEncode(staff) + "&dep=" + Server.UrlEncode(dep) + "&";
            // PageType tells the print page which search produced the filters; the dates go into
            // the query string exactly as typed.
            Response.Redirect("LApplicationPrint.aspx?" + value + "DateStar=" + DateStar + "&DateEnd=" + DateEnd + "&PageType=applicationsearch");
        }


        protected void BtExcelClick(object sender, EventArgs e)
        {
            DateTime d1, d2;
            // Both dates are parsed before any query runs, so one bad date shows the alert and
            // nothing is exported.
            try
            {
                d1 = Convert.ToDateTime(date1.Text.Trim(), mg.Cu());
                d2 = Convert.ToDateTime(date2.Text.Trim(), mg.Cu());
            }
            catch
            {
                this.Page.ClientScript.RegisterStartupScript(this.GetType(), "", "<script>alert('" + "日期格式不正确。" + "')</script>");
                return;
            }
            dsinfo = ys_applicationBLL.SelectApplicationOut(tbStaff.Text.Trim(), ddlDepartment.Text, ddlCategories.Text, d1, d2, rbl1.SelectedValue);
            // The export runs only when the BLL call reports no exception; otherwise the handler
            // ends with no alert.
            if (dsinfo.StrException == null)
            {
                // Exports only the first table of the result set, which is the table the grid
                // binds to as well.
                LsC.DtToExcel(dsinfo.Ds.Tables[0], this.Page);
            }
        }
        private void ShowCategories()
        {
            dsinfo = ys_systemBLL.SelectCategories();
            if (dsinfo.StrException != null)
            {
                this.Page.ClientScript.RegisterStartupScript(this.GetType(), "", "<script>alert('" + dsinfo.StrException + "')</script>");
                return;
            }
            ddlCategories.DataSource = dsinfo.Ds;
            ddlCategories.DataTextField = "categories";
            ddlCategories.DataBind();
            // "所有" is inserted at index 0 after DataBind, so it sits above the bound rows and is
            // the selection on first load.
            ddlCategories.Items.Insert(0, "所有");
        }
        private void ShowDepartment()
        {
            dsinfo = ys_systemBLL.SelectDepartment();
            if (dsinfo.StrException != null)
            {
                this.Page.ClientScript.RegisterStartupScript(this.GetType(), "", "<script>alert('" + dsinfo.StrException + "')</script>");
                return;
            }
            ddlDepartment.DataSource = dsinfo.Ds;
            ddlDepartment.DataTextField = "department";
            ddlDepartment.DataBind();
            ddlDepartment.Items.Insert(0, "所有");
        }

        #region 查询审核
        /// <summary>
        /// 列出申请数据
        /// </summary>
        private void ViewList()
        {
            DateTime d1, d2;
            try
            {
                d1 = Convert.ToDateTime(date1.Text.Trim(), mg.Cu());
                d2 = Convert.ToDateTime(date2.Text.Trim(), mg.Cu());
            }
            catch
            {
                this.Page.ClientScript.RegisterStartupScript(this.GetType(), "", "<script>alert('" + "日期格式不正确。" + "')</script>");
                return;
            }
            // The same six filters as the export, but SelectApplication is used for the on-screen
            // list.
            dsinfo = ys_applicationBLL.SelectApplication(tbStaff.Text.Trim(), ddlDepartment.Text, ddlCategories.Text, d1, d2, rbl1.SelectedValue);
            if (dsinfo.StrException != null)
            {
                this.Page.ClientScript.RegisterStartupScript(this.GetType(), "", "<script>alert('" + dsinfo.StrException + "')</script>");
                return;
            }
            // Shows the row count of table 0, which is also the number of rows bound to GridView1.
            lbRowscountview.Text = "共查到 " + dsinfo.Ds.Tables[0].Rows.Count.ToString() + " 行数据。";

            GridView1.DataSource = dsinfo.Ds;
            GridView1.DataBind();
            // The output and grid panels appear only when at least one row matched, and are hidden
            // again when a later query returns none.
            if (dsinfo.Ds.Tables[0].Rows.Count > 0)
            {
                plOutput.Visible = true;
                Panel1.Visible = true;
            }
            else
            {
                plOutput.Visible = false;
                Panel1.Visible = false;
            }
        }
        protected void GridView1RowDataBound(object sender, GridViewRowEventArgs e)
        {
            if (e.Row.RowType == DataControlRowType.DataRow)
            {
                // Only data rows are styled, so the header and footer keep their default
                // alignment.
                e.Row.Cells[3].Attributes.Add("style", "text-align:left");
                // The row's current background is saved in the client-side variable c so that
                // onmouseout can restore it.
                e.Row.Attributes.Add("onmouseover", "c=this.style.backgroundColor;this.style.backgroundColor='#99CCFF'");
                e.Row.Attributes.Add("onmouseout", "this.style.backgroundColor=c");
            }
        }
        protected void CheckBox2CheckedChanged(object sender, EventArgs e)
        {
            // The header check box with ID CheckBox2 sets or clears the CheckBox1 box in every
            // data row currently shown.
            if (((CheckBox)GridView1.HeaderRow.FindControl("CheckBox2")).Checked)
            {
                for (int i = 0; i < GridView1.Rows.Count; i++)
                {
                    ((CheckBox)GridView1.Rows[i].FindControl("CheckBox1")).Checked = true;
                }
            }
            else
            {
                for (int i = 0; i < GridView1.Rows.Count; i++)
                {
                    ((CheckBox)GridView1.Rows[i].FindControl("CheckBox1")).Checked = false;
                }
            }
        }

        protected void BtDelAllClick(object sender, EventArgs e)
        {
            if (Session["mg"] == null)
            {
                Response.Redirect("/Default.aspx");
            }
            mg = (Mg)Session["mg"];
            for (int i = 0; i < GridView1.Rows.Count; i++)
            {
                if (((CheckBox)GridView1.Rows[i].FindControl("CheckBox1")).Checked)
                {
                    // Cell 1 holds the record id as rendered text; each checked row is deleted on
                    // its own, and one row's failure does not stop the loop.
                    DelData(GridView1.Rows[i].Cells[1].Text.Trim());
                }
            }
            // Re-runs the query with the current filters so that deleted rows drop out of the
            // grid.
            ViewList();
        }

        private void DelData(string strId)
        {
            // The record is read first to find its stored file; if that read fails, neither the
            // file nor the row is deleted.
            dsinfo = ys_applicationBLL.SelectApplication(strId);
            if (dsinfo.StrException != null)
            {
                this.Page.ClientScript.RegisterStartupScript(this.GetType(), "", "<script>alert('" + dsinfo.StrException + "')</script>");
                return;
            }
            string objFileName = LsC.FileMappath() + "ys";
            // The file is removed only when the ys directory exists and the record was found.
            // File.Delete does not throw when the file itself is missing.
            if (System.IO.Directory.Exists(objFileName) && dsinfo.Ds.Tables[0].Rows.Count > 0)
            {
                System.IO.File.Delete(objFileName + "\\" + dsinfo.Ds.Tables[0].Rows[0]["folder"].ToString() + "\\" + dsinfo.Ds.Tables[0].Rows[0]["filename"].ToString());
            }

            // The database row is deleted after its file, so a failed delete here leaves a record
            // whose file is already gone.
            trinfo = ys_applicationBLL.DelId(strId);
            if (trinfo.StrException != null)
            {
                this.Page.ClientScript.RegisterStartupScript(this.GetType(), "", "<script>alert('" + trinfo.StrException + "')</script>");
                return;
            }
        }
        #endregion

        protected void GridView1SelectedIndexChanging(object sender, GridViewSelectEventArgs e)
        {
            // The id comes from cell 1 of the row being selected, the same column the bulk delete
            // reads.
            dsinfo = ys_applicationBLL.SelectApplication(GridView1.Rows[e.NewSelectedIndex].Cells[1].Text.Trim());
            if (dsinfo.StrException != null)
            {
                this.Page.ClientScript.RegisterStartupScript(this.GetType(), "", "<script>alert('" + dsinfo.StrException + "')</script>");
                return;
            }
            if (dsinfo.Ds.Tables[0].Rows.Count > 0)
            {
                // lbId must be set before ViewDetails runs, because that method reads the id from
                // this label.
                lbId.Text = GridView1.Rows[e.NewSelectedIndex].Cells[1].Text.Trim();
                lbName.Text = dsinfo.Ds.Tables[0].Rows[0]["name"].ToString();
                lbPagetype.Text = dsinfo.Ds.Tables[0].Rows[0]["pagetype"].ToString();
                lbPagedouble.Text = dsinfo.Ds.Tables[0].Rows[0]["pagedouble"].ToString();
                lbEachnumber.Text = dsinfo.Ds.Tables[0].Rows[0]["eachnumber"].ToString();
                lbCopyiesnumber.Text = dsinfo.Ds.Tables[0].Rows[0]["copyiesnumber"].ToString();
                lbPagenumber.Text = dsinfo.Ds.Tables[0].Rows[0]["pagenumber"].ToString();
                lbState.Text = dsinfo.Ds.Tables[0].Rows[0]["state"].ToString();
                BulletedList1.Items.Clear();
                // Value keeps the folder and file name relative to the ys directory for
                // BulletedList1Click; Text shows only the file name.
                ListItem li1 = new ListItem
                {
                    Value = dsinfo.Ds.Tables[0].Rows[0]["folder"].ToString() + "\\" + dsinfo.Ds.Tables[0].Rows[0]["filename"].ToString(),
                    Text = dsinfo.Ds.Tables[0].Rows[0]["filename"].ToString()
                };
                BulletedList1.Items.Add(li1);
                ViewDetails();
                Panelview.Visible = false;
                PanelEdit.Visible = true;
            }
        }
        private void ViewDetails()
        {
            // Skips the lookup when no record is selected, for example if this is called after
            // BackList has cleared lbId.
            if (!string.IsNullOrWhiteSpace(lbId.Text))
            {
                dsinfo = ys_applicationBLL.SelectOperation(lbId.Text);
                if (dsinfo.StrException != null)
                {
                    this.Page.ClientScript.RegisterStartupScript(this.GetType(), "", "<script>alert('" + dsinfo.StrException + "')</script>");
                    return;
                }
                DataList1.DataSource = dsinfo.Ds;
                DataList1.DataBind();
            }
        }

        private void BackList()
        {
            Panelview.Visible = true;
            PanelEdit.Visible = false;
            lbId.Text = "";
            lbId.Text = "";
            lbName.Text = "";
            lbPagetype.Text = "";
            lbPagedouble.Text = "";
            lbEachnumber.Text = "";
            lbCopyiesnumber.Text = "";
            lbPagenumber.Text = "";
            lbState.Text = "";
            DataList1.DataSource = null;
            DataList1.DataBind();
            // Re-querying refreshes the list, so any changes made while the details panel was open
            // show up.
            ViewList();
        }

        protected void BtBackClick(object sender, EventArgs e)
        {
            BackList();
        }

        /// <summary>
        /// 下载文件
        /// </summary>
        protected void BulletedList1Click(object sender, BulletedListEventArgs e)
        {
            // Item Value is folder\filename, and LsC.DownFile receives it together with the ys\
            // prefix.
            LsC.DownFile(@"ys\", BulletedList1.Items[e.Index].Value, this.Page);
        }

        protected void GridView1RowCreated(object sender, GridViewRowEventArgs e)
        {
            // RowCreated fires for every row type, so header cells get the same width share as
            // data cells.
            e.Row.Style.Add("word-break", "overflow-wrap");
            // Integer division gives equal whole percentages; for example 7 cells get 14% each,
            // 98% in total.
            int cellwidth = 100 / e.Row.Cells.Count;
            for (int i = 0; i < e.Row.Cells.Count; i++)
            {
                e.Row.Cells[i].Attributes.Add("style", "width:" + cellwidth.ToString(mg.Cu()) + "%");
            }
        }

    }
}
