/*
 * Lets a logged-in administrator query device edit records by review status, manager, checker,
 * device number and date range, and shows the result in a grid. The first request fills the
 * manager and checker lists and sets a one-month default range, then runs the query; later
 * postbacks rerun it from the query button. Each query stores its table in Session["dt1"]. The
 * Excel export and the in-page text search read that table back, and the search writes its
 * filtered table there again. Grid row events set equal column widths and a hover colour.
 */
using System;
using System.Data;

namespace Web.sb.admin
{
    public partial class LStorageEditSearch : System.Web.UI.Page
    {
        private readonly GARTATRO.BLL.LSPublic pubBLL = new GARTATRO.BLL.LSPublic();
        private readonly GARTATRO.BLL.LSManager managerBLL = new GARTATRO.BLL.LSManager();
        private readonly SB.BLL.SBSystem sbsystemBLL = new SB.BLL.SBSystem();
        private readonly SB.BLL.SBStorage storageBLL = new SB.BLL.SBStorage();

        private GARTATRO.Model.Mg mg = new GARTATRO.Model.Mg();
        private readonly LsClass LsC = new LsClass();
        GARTATRO.Model.DataSetInfo dsinfo = new GARTATRO.Model.DataSetInfo();
        /// <summary>
        /// Filled from the session on every request, so ViewList and the grid handlers format
        /// with the culture of the session manager.
        /// </summary>
        readonly SbClass sbClass = new SbClass();

        /// <summary>
        /// Query bounds parsed in ViewList; dtDateEnd is one day past the chosen end date.
        /// </summary>
        private DateTime dtDateStar;
        private DateTime dtDateEnd;
        protected void Page_Load(object sender, EventArgs e)
        {
            // Without a manager object in the session the user is sent to the admin login;
            // Response.Redirect(string) ends the response, so the cast below only runs when the
            // session holds a manager.
            if (Session["mg"] == null)
            {
                Response.Redirect("/admin/Default.aspx");
            }
            mg = (GARTATRO.Model.Mg)Session["mg"];
            LsC.PermissionsAdmin(Page, "设备", mg.MgLogin, mg.MgRank);
            // The lists and default dates are built only on the first request; postbacks keep them
            // through view state, so the user's choices survive.
            if (!Page.IsPostBack)
            {
                //经办管理员
                dsinfo = managerBLL.SelectRank("超级管理员");
                // A load error shows an alert and stops, which leaves the later lists unbound and
                // runs no initial query.
                if (dsinfo.StrException != null)
                {
                    Page.ClientScript.RegisterStartupScript(GetType(), "", "<script>alert('" + System.Web.HttpUtility.JavaScriptStringEncode(dsinfo.StrException) + "')</script>");
                    return;
                }
                // Only the text field is set, so each item's value equals its name, the same as
                // for the items the loop below adds.
                ddlManager.DataSource = dsinfo.Ds.Tables[0];
                ddlManager.DataTextField = "managersname";
                ddlManager.DataBind();
                //设备管理员
                dsinfo = managerBLL.SelectRank("设备管理员");
                if (dsinfo.StrException != null)
                {
                    Page.ClientScript.RegisterStartupScript(GetType(), "", "<script>alert('" + System.Web.HttpUtility.JavaScriptStringEncode(dsinfo.StrException) + "')</script>");
                    return;
                }
                // Device managers are appended after the super administrators bound above, so the
                // list holds both ranks, each carrying the name stored in sb_storageedit.manager.
                for (var i = 0; i < dsinfo.Ds.Tables[0].Rows.Count; i++)
                {
                    var li = new System.Web.UI.WebControls.ListItem
                    {
                        Value = dsinfo.Ds.Tables[0].Rows[i]["managersname"].ToString(),
                        Text = dsinfo.Ds.Tables[0].Rows[i]["managersname"].ToString()
                    };
                    ddlManager.Items.Add(li);
                }
                // Index 0 holds the catch-all entry that ViewList passes on when no manager is
                // chosen.
                ddlManager.Items.Insert(0, "所有");

                //审核人
                dsinfo = sbsystemBLL.SelectCheckerGrade();
                if (dsinfo.StrException != null)
                {
                    Page.ClientScript.RegisterStartupScript(GetType(), "", "<script>alert('" + System.Web.HttpUtility.JavaScriptStringEncode(dsinfo.StrException) + "')</script>");
                    return;
                }
                ddlChecder.DataSource = dsinfo.Ds.Tables[0];
                ddlChecder.DataTextField = "staffname";
                ddlChecder.DataValueField = "staffname";
                ddlChecder.DataBind();
                // Starting at 1 skips the manager list's catch-all entry, so managers of both
                // ranks are appended to the checkers and the only catch-all is the one inserted
                // next.
                for (var i = 1; i < ddlManager.Items.Count; i++)
                {
                    ddlChecder.Items.Add(ddlManager.Items[i]);
                }
                ddlChecder.Items.Insert(0, "所有");

                //时间
                date1.Text = DateTime.Now.AddMonths(-1).ToString("yyyy-MM-dd", mg.Cu());
                date2.Text = DateTime.Now.ToString("yyyy-MM-dd", mg.Cu());
                ViewList();
            }
        }


        protected void BtnQueryClick(object sender, EventArgs e)
        {
            ViewList();
        }
        protected void BtExcelClick(object sender, EventArgs e)
        {
            // Exports whatever table the last query or search left in the session.
            LsC.DtToExcel((DataTable)Session["dt1"], Page);
        }

        private void ViewList()
        {
            // RadioButtonList.Text is the selected value; for unreviewed records the checker
            // filter is forced to the catch-all and locked.
            if (rbl1.Text == "未审核")
            {
                ddlChecder.Text = "所有";
                ddlChecder.Enabled = false;
            }
            else
            {
                ddlChecder.Enabled = true;
            }
            try
            {
                dtDateStar = Convert.ToDateTime(date1.Text.Trim(), mg.Cu());
                // Adding one day moves the upper bound to the midnight after the end date, so any
                // time during that day lies below it.
                dtDateEnd = Convert.ToDateTime(date2.Text.Trim(), mg.Cu()).AddDays(1);
            }
            catch
            {
                // Any parse failure, including an empty box, shows an alert and leaves the grid as
                // it was.
                Page.ClientScript.RegisterStartupScript(GetType(), "", "<script>alert('时间格式不正确。')</script>");
                return;
            }
            // The device number box is passed through sbClass.GetDeviceNumber before it reaches
            // the query.
            dsinfo = storageBLL.SelectStorageEdit(rbl1.SelectedValue, ddlManager.Text, ddlChecder.Text, sbClass.GetDeviceNumber(tbDevicenumber.Text), dtDateStar, dtDateEnd);
            if (dsinfo.StrException != null)
            {
                Page.ClientScript.RegisterStartupScript(GetType(), "", "<script>alert('" + System.Web.HttpUtility.JavaScriptStringEncode(dsinfo.StrException) + "')</script>");
                return;
            }
            // The table is kept for the export and for BtSearchClick, which filters this stored
            // copy instead of querying again.
            Session["dt1"] = dsinfo.Ds.Tables[0];
            GridView1.DataSource = dsinfo.Ds;
            GridView1.DataBind();
            // The export and search controls appear only when the query returned rows.
            if (GridView1.Rows.Count > 0)
            {
                btExcel.Visible = true;
                divSearch.Visible = true;
            }
            else
            {
                btExcel.Visible = false;
                divSearch.Visible = false;
            }
        }

        protected void GridView1RowCreated(object sender, System.Web.UI.WebControls.GridViewRowEventArgs e)
        {
            e.Row.Style.Add("word-break", "overflow-wrap");
            // Integer division: with 7 cells each gets 14%, for 98% in total; this also runs for
            // header rows.
            var w = 100 / (e.Row.Cells.Count);
            for (var i = 0; i < e.Row.Cells.Count; i++)
            {
                e.Row.Cells[i].Attributes.Add("style", "width:" + w.ToString(mg.Cu()) + "%");
            }
        }

        protected void GridView1RowDataBound(object sender, System.Web.UI.WebControls.GridViewRowEventArgs e)
        {
            if (e.Row.RowType == System.Web.UI.WebControls.DataControlRowType.DataRow)
            {
                // The previous background is saved in the page-global variable c and restored on
                // mouse-out; only data rows get the highlight.
                e.Row.Attributes.Add("onmouseover", "c=this.style.backgroundColor;this.style.backgroundColor='#99CCFF'");
                e.Row.Attributes.Add("onmouseout", "this.style.backgroundColor=c");
            }
        }


        protected void BtSearchClick(object sender, EventArgs e)
        {
            // Filters the table left by the last query or search, so repeated searches narrow the
            // result until the next query replaces it.
            var dt = pubBLL.DtSearch((DataTable)Session["dt1"], tbSearch.Text.Trim());
            Session["dt1"] = dt;
            GridView1.DataSource = dt;
            GridView1.DataBind();

            if (GridView1.Rows.Count > 0)
            {
                btExcel.Visible = true;
                divSearch.Visible = true;
            }
            else
            {
                btExcel.Visible = false;
                divSearch.Visible = false;
            }
        }


    }
}
