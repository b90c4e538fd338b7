/*
 * Lists and edits the time-of-day windows stored for one title. On the first request ViewYear
 * fills ddlYear and calls ViewTitle, which binds ddlTitle for the selected year and calls
 * ViewList, which binds GridView1 with the windows of the selected title id. The year and title
 * change handlers re-enter this chain at the matching step. ViewList copies the title id into
 * lbId, and the add handler reads that label instead of the dropdown, so a window is saved against
 * the title last shown. The dsinfo and trinfo fields only carry the latest BLL result and are
 * overwritten by each call.
 */
using System;
using DC.BLL;

namespace Web.dc.admin
{
    public partial class LRunTime : System.Web.UI.Page
    {
        readonly LsClass LsC = new LsClass();
        readonly DCTitle titleBLL = new DCTitle();
        GARTATRO.Model.DataSetInfo dsinfo = new GARTATRO.Model.DataSetInfo();
        GARTATRO.Model.TransitInfo trinfo = new GARTATRO.Model.TransitInfo();
        /// <summary>
        /// Replaced by the session value in Page_Load; mg.Cu() supplies the culture for every parse
        /// and format on this page, so handlers that run after Page_Load rely on that assignment.
        /// </summary>
        GARTATRO.Model.Mg mg = new GARTATRO.Model.Mg();
        readonly DCRunTime runtimeBLL = new DCRunTime();

        protected void Page_Load(object sender, EventArgs e)
        {
            // Response.Redirect with one argument ends the request, so the code below runs only
            // when a session value exists.
            if (((GARTATRO.Model.Mg)Session["mg"]) == null)
            {
                Response.Redirect("/admin/Default.aspx");
            }

            mg = ((GARTATRO.Model.Mg)Session["mg"]);

            // Runs on every request, postbacks included, with the module name 问卷 and the manager's
            // login and rank.
            LsC.PermissionsAdmin(Page, "问卷", mg.MgLogin, mg.MgRank);

            // ViewYear appends to ddlYear without clearing it, so the chain starts only on the
            // first request; postbacks go through the event handlers.
            if (Page.IsPostBack == false)
            {
                ViewYear();
            }
        }

        /// <summary>
        /// 年
        /// </summary>
        private void ViewYear()
        {
            // This overload takes no manager id, so the year list is not narrowed to the current
            // manager; ViewTitle narrows the titles for every rank but 超级管理员.
            dsinfo = titleBLL.SelectTitleYear();
            // Each BLL result on this page is checked the same way: a non-null StrException is
            // shown in an alert, encoded for a JavaScript string literal, and the method returns
            // without binding.
            if (dsinfo.StrException != null)
            {
                Page.ClientScript.RegisterStartupScript(GetType(), "", "<script>alert('" + System.Web.HttpUtility.JavaScriptStringEncode(dsinfo.StrException) + "')</script>");
                return;
            }

            // With no year rows the page alerts and sends the browser to LDcCreate.aspx, and
            // ViewTitle is not reached.
            if (dsinfo.Ds.Tables[0].Rows.Count > 0)
            {
                for (int i = 0; i < dsinfo.Ds.Tables[0].Rows.Count; i++)
                {
                    System.Web.UI.WebControls.ListItem LitItem = new System.Web.UI.WebControls.ListItem
                    {
                        Text = dsinfo.Ds.Tables[0].Rows[i]["year"] + "年",
                        Value = dsinfo.Ds.Tables[0].Rows[i]["year"].ToString()
                    };
                    ddlYear.Items.Add(LitItem);
                }
                // No item has been selected yet, so the DropDownList reports its first item as
                // selected and ViewTitle loads that year's titles.
                ViewTitle();
            }
            else
            {
                Page.ClientScript.RegisterStartupScript(GetType(), "", "<script>alert('请先添加问卷');window.location.href='LDcCreate.aspx'</script>");
            }
        }

        /// <summary>
        /// 问卷列表
        /// </summary>
        private void ViewTitle()
        {
            if (((GARTATRO.Model.Mg)Session["mg"]) == null)
            {
                Response.Redirect("/admin/Default.aspx");
            }

            mg = ((GARTATRO.Model.Mg)Session["mg"]);

            // Titles are filtered by the selected year and, except for the rank 超级管理员, by
            // the current manager id.
            string strMgId = "";
            if (!mg.MgRank.Equals("超级管理员", StringComparison.Ordinal))
            {
                strMgId = mg.MgId;
            }
            dsinfo = titleBLL.SelectTitleYear(ddlYear.SelectedValue, strMgId);
            if (dsinfo.StrException != null)
            {
                Page.ClientScript.RegisterStartupScript(GetType(), "", "<script>alert('" + System.Web.HttpUtility.JavaScriptStringEncode(dsinfo.StrException) + "')</script>");
                return;
            }
            // Each item shows the title column and carries the id column as its value; ViewList
            // reads that value.
            ddlTitle.DataSource = dsinfo.Ds.Tables[0];
            ddlTitle.DataTextField = "title";
            ddlTitle.DataValueField = "id";
            ddlTitle.DataBind();

            ViewList();
        }

        /// <summary>
        /// 运行时间设置
        /// </summary>
        private void ViewList()
        {
            // With no titles bound nothing below runs, so GridView1, lbTitle, lbId and
            // btAddProject keep what they held before.
            if (ddlTitle.Items.Count > 0)
            {
                dsinfo = runtimeBLL.SelectDcId(ddlTitle.SelectedValue);
                if (dsinfo.StrException != null)
                {
                    Page.ClientScript.RegisterStartupScript(GetType(), "", "<script>alert('" + System.Web.HttpUtility.JavaScriptStringEncode(dsinfo.StrException) + "')</script>");
                    return;
                }

                GridView1.DataSource = dsinfo.Ds.Tables[0];
                GridView1.DataBind();


                lbTitle.Text = ddlTitle.SelectedItem.Text;
                // BtAddProjectClick reads this label rather than ddlTitle, so the id shown here is
                // the one a new window is saved under.
                lbId.Text = ddlTitle.SelectedValue;

                if (string.IsNullOrWhiteSpace(lbId.Text))
                {
                    btAddProject.Enabled = false;
                }
                else
                {
                    btAddProject.Enabled = true;
                }
            }
        }

        protected void DdlTitleSelectedIndexChanged(object sender, EventArgs e)
        {
            ViewList();
        }

        /// <summary>
        /// 添加运行时间设置
        /// </summary>
        protected void BtAddProjectClick(object sender, EventArgs e)
        {
            if (!string.IsNullOrWhiteSpace(lbId.Text))
            {
                // Only a time is parsed, so both values carry the current date and the comparisons
                // below are on time of day. The check rejects equal and reversed times, e.g. 22:00
                // to 02:00, so a window cannot span midnight.
                DateTime dtStart = Convert.ToDateTime(ddlH1.SelectedValue + ":" + ddlM1.SelectedValue + ":00", mg.Cu());
                DateTime dtEnd = Convert.ToDateTime(ddlH2.SelectedValue + ":" + ddlM2.SelectedValue + ":00", mg.Cu());
                if (dtEnd <= dtStart)
                {
                    Page.ClientScript.RegisterStartupScript(GetType(), "", "<script>alert('结束时间要大于开始时间 ')</script>");
                    return;
                }

                // The list is read again here rather than taken from the grid, so the overlap
                // check sees what is stored at the moment of the click.
                dsinfo = runtimeBLL.SelectDcId(lbId.Text.Trim());
                if (dsinfo.StrException != null)
                {
                    Page.ClientScript.RegisterStartupScript(GetType(), "", "<script>alert('" + System.Web.HttpUtility.JavaScriptStringEncode(dsinfo.StrException) + "')</script>");
                    return;
                }

                // Each stored window is treated as half-open, start included and end excluded. A
                // new start inside one, or a new end inside or beyond one, is rejected, while touching
                // windows such as 08:00-10:00 and 10:00-12:00 are accepted.
                for (int i = 0; i < dsinfo.Ds.Tables[0].Rows.Count; i++)
                {
                    // Stored values are parsed with the same culture; when they hold only a time
                    // they also get the current date and compare directly with dtStart and dtEnd.
                    DateTime thisDateStar = Convert.ToDateTime(dsinfo.Ds.Tables[0].Rows[i]["datestar"].ToString().Trim(), mg.Cu());
                    DateTime thisDateEnd = Convert.ToDateTime(dsinfo.Ds.Tables[0].Rows[i]["dateend"].ToString().Trim(), mg.Cu());

                    if (dtStart >= thisDateStar && dtStart < thisDateEnd)
                    {
                        Page.ClientScript.RegisterStartupScript(GetType(), "", "<script>alert('开始时间设置有误，在已经设置的" + System.Web.HttpUtility.JavaScriptStringEncode(dsinfo.Ds.Tables[0].Rows[i]["datestar"].ToString().Trim() + "-" + dsinfo.Ds.Tables[0].Rows[i]["dateend"].ToString().Trim()) + "时间段内 ')</script>");
                        return;
                    }

                    // Reached only when the new start lies outside this window. With 09:00-11:00
                    // stored, 08:00-10:00 fails here because 10:00 > 09:00 and 08:00 < 11:00, and
                    // so does 08:00-12:00, which encloses it.
                    if (dtEnd > thisDateStar && dtStart < thisDateEnd)
                    {
                        Page.ClientScript.RegisterStartupScript(GetType(), "", "<script>alert('结束时间设置有误，在已经设置的" + System.Web.HttpUtility.JavaScriptStringEncode(dsinfo.Ds.Tables[0].Rows[i]["datestar"].ToString().Trim() + "-" + dsinfo.Ds.Tables[0].Rows[i]["dateend"].ToString().Trim()) + "时间段内 ')</script>");
                        return;
                    }
                }


                // The strings built from the dropdowns are saved, not the parsed DateTime values;
                // ViewList then rebinds so the new window shows.
                trinfo = runtimeBLL.InsRunTime(lbId.Text.Trim(), (ddlH1.SelectedValue + ":" + ddlM1.SelectedValue + ":00"), (ddlH2.SelectedValue + ":" + ddlM2.SelectedValue + ":00"));
                if (trinfo.StrException != null)
                {
                    Page.ClientScript.RegisterStartupScript(GetType(), "", "<script>alert('" + System.Web.HttpUtility.JavaScriptStringEncode(trinfo.StrException) + "')</script>");
                    return;
                }

                ViewList();
            }
            else
            {
                Page.ClientScript.RegisterStartupScript(GetType(), "", "<script>alert('请先选择问卷')</script>");
            }
        }

        protected void DdlYearSelectedIndexChanged(object sender, EventArgs e)
        {
            ViewTitle();
        }

        protected void GridView1RowCreated(object sender, System.Web.UI.WebControls.GridViewRowEventArgs e)
        {
            // Cell 0 holds the window id; it is hidden from view, but GridView1RowDeleting still
            // reads its text.
            e.Row.Cells[0].Visible = false;

            e.Row.Style.Add("word-break", "overflow-wrap");
            // Integer division over all cells, the hidden one included: with 3 cells each gets
            // 33%.
            int widthBl = 100 / e.Row.Cells.Count;
            for (int i = 0; i < e.Row.Cells.Count; i++)
            {
                e.Row.Cells[i].Attributes.Add("style", "width:" + widthBl.ToString(mg.Cu()) + "%");
            }
        }

        protected void GridView1RowDeleting(object sender, System.Web.UI.WebControls.GridViewDeleteEventArgs e)
        {
            // The id comes from the hidden first cell of the clicked row; on success the list is
            // rebound so the deleted window disappears.
            trinfo = runtimeBLL.DelId(GridView1.Rows[e.RowIndex].Cells[0].Text.Trim());
            if (trinfo.StrException != null)
            {
                Page.ClientScript.RegisterStartupScript(GetType(), "", "<script>alert('" + System.Web.HttpUtility.JavaScriptStringEncode(trinfo.StrException) + "')</script>");
                return;
            }

            ViewList();
        }
    }
}
