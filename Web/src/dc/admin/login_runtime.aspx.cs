/*
 * Lets an administrator list, add and delete daily time windows for one questionnaire. Page_Load
 * admits only a session whose mgrank contains one of two admin rank strings. On first load
 * viewYear fills the year list, which cascades into viewtitle (titles of that year for the
 * session's mgid) and then viewlist (existing windows of the selected title, shown in GridView1).
 * lbId carries the selected title id across postbacks, so btAddProject_Click and the grid handlers
 * know which questionnaire to act on. Adding a window parses the hour and minute lists into times,
 * rejects an empty or overlapping window, inserts it and rebinds through viewlist.
 */
using System;

namespace Web.dc.admin
{
    public partial class login_runtime : System.Web.UI.Page
    {
        /// <summary>
        /// These objects are created for each request; dsinfo and trinfo are overwritten by each
        /// data call, and their strException is checked before the data is used.
        /// </summary>
        DC.BLL.DC_Title titleBLL = new DC.BLL.DC_Title();
        GARTATRO.Model.datasetinfo dsinfo = new GARTATRO.Model.datasetinfo();
        GARTATRO.Model.transitinfo trinfo = new GARTATRO.Model.transitinfo();
        GARTATRO.Model.mg mg = new GARTATRO.Model.mg();
        DC.BLL.DC_Runtime runtimeBLL = new DC.BLL.DC_Runtime();
        protected void Page_Load(object sender, EventArgs e)
        {
            //权限
            if (Session["mg"] == null)
            {
                // Response.Redirect ends the request here, so the cast below never sees a null
                // session value.
                Response.Redirect("/admin/default.aspx");
            }
            mg = (GARTATRO.Model.mg)Session["mg"];
            // Contains is used rather than equality, so any rank string that includes either admin
            // name passes.
            if (!mg.mgrank.Contains("超级管理员") && !mg.mgrank.Contains("问卷管理员"))
            {
                // On a postback the script is written straight out and Response.End stops the
                // request, so no control event handler runs for an unauthorised session.
                if (this.Page.IsPostBack)
                {
                    Response.Clear();
                    Response.Write("<script language=javascript>alert('您没有管理权限。');window.parent.location.href='/navigation/admin/main.aspx'</script>");
                    Response.End();
                }
                // On a first visit the alert is registered for the rendered page, and the return
                // skips loading any data.
                ClientScript.RegisterStartupScript(this.GetType(), "", "<script language=javascript>alert('您没有管理权限。');window.parent.location.href='/navigation/admin/main.aspx'</script>");
                return;
            }

            if (!this.Page.IsPostBack)
            {
                viewYear();
            }
        }

        private void viewYear()
        {
            //year
            dsinfo = titleBLL.selectTitleyear();
            if (dsinfo.strException != null)
            {
                this.Page.ClientScript.RegisterStartupScript(this.GetType(), "", "<script>alert('" + dsinfo.strException + "')</script>");
                return;
            }
            // An empty year list sends the browser to the questionnaire creation page instead of
            // binding titles.
            if (dsinfo.ds.Tables[0].Rows.Count > 0)
            {
                for (int i = 0; i < dsinfo.ds.Tables[0].Rows.Count; i++)
                {
                    System.Web.UI.WebControls.ListItem li = new System.Web.UI.WebControls.ListItem();
                    // Text shows the year with a suffix, while Value keeps the bare year that
                    // viewtitle passes to selectTitle_year.
                    li.Text = dsinfo.ds.Tables[0].Rows[i]["year"].ToString() + "年";
                    li.Value = dsinfo.ds.Tables[0].Rows[i]["year"].ToString();
                    ddlYear.Items.Add(li);
                }
                viewtitle();
            }
            else {
                this.Page.ClientScript.RegisterStartupScript(this.GetType(), "", "<script>alert('请先添加问卷');window.location.href='login_dccreate.aspx'</script>");
                return;
            }
        }

        private void viewtitle()
        {
            //权限
            if (Session["mg"] == null)
            {
                Response.Redirect("/admin/default.aspx");
            }
            mg = (GARTATRO.Model.mg)Session["mg"];

            // Titles are always filtered by the session's mgid here.
            dsinfo = titleBLL.selectTitle_year(ddlYear.SelectedValue, mg.mgid);
            if (dsinfo.strException != null)
            {
                this.Page.ClientScript.RegisterStartupScript(this.GetType(), "", "<script>alert('" + dsinfo.strException + "')</script>");
                return;
            }
            ddlTitle.DataSource = dsinfo.ds.Tables[0];
            ddlTitle.DataTextField = "title";
            ddlTitle.DataValueField = "id";
            ddlTitle.DataBind();
            // viewlist runs after every rebinding of ddlTitle, so the grid and labels follow its
            // new default selection.
            viewlist();
        }

        private void viewlist()
        {
            // With no titles nothing below runs, so the grid, labels and button keep whatever they
            // last showed.
            if (ddlTitle.Items.Count > 0)
            {
                dsinfo = runtimeBLL.select_dcid(ddlTitle.SelectedValue);
                if (dsinfo.strException != null)
                {
                    this.Page.ClientScript.RegisterStartupScript(this.GetType(), "", "<script>alert('" + dsinfo.strException + "')</script>");
                    return;
                }
                GridView1.DataSource = dsinfo.ds.Tables[0];
                GridView1.DataBind();
                lbTitle.Text = ddlTitle.SelectedItem.Text;
                // lbId keeps the id through view state; btAddProject_Click reads it rather than
                // ddlTitle.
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

        protected void ddlTitle_SelectedIndexChanged(object sender, EventArgs e)
        {
            viewlist();
        }

        protected void btAddProject_Click(object sender, EventArgs e)
        {
            if (!string.IsNullOrWhiteSpace(lbId.Text))
            {
                // Only hour and minute are given, so both values are times on the current date,
                // built from strings such as "09:30:00".
                DateTime dStart = Convert.ToDateTime(ddlH1.SelectedValue + ":" + ddlM1.SelectedValue + ":00", mg.cu());
                DateTime dEnd = Convert.ToDateTime(ddlH2.SelectedValue + ":" + ddlM2.SelectedValue + ":00", mg.cu());
                // Equal times are rejected too, so every window has a positive length.
                if (dEnd <= dStart)
                {
                    this.Page.ClientScript.RegisterStartupScript(this.GetType(), "", "<script>alert('结束时间要大于开始时间 ')</script>");
                    return;
                }
                dsinfo = runtimeBLL.select_dcid(lbId.Text.Trim());
                if (dsinfo.strException != null)
                {
                    this.Page.ClientScript.RegisterStartupScript(this.GetType(), "", "<script>alert('" + dsinfo.strException + "')</script>");
                    return;
                }
                // The new window is compared with every existing one. For an existing 09:00–11:00
                // window, a start of 10:00 fails the first test, 08:00–10:00 fails the end test,
                // and 08:00–12:00 fails as enclosing it. 11:00–12:00 passes because one window may
                // end exactly where another starts.
                for (int i = 0; i < dsinfo.ds.Tables[0].Rows.Count; i++)
                {
                    // Stored bounds are parsed with the same provider so they compare directly
                    // with dStart and dEnd.
                    DateTime d1 = Convert.ToDateTime(dsinfo.ds.Tables[0].Rows[i]["datestar"].ToString().Trim(), mg.cu());
                    DateTime d2 = Convert.ToDateTime(dsinfo.ds.Tables[0].Rows[i]["dateend"].ToString().Trim(), mg.cu());
                    if (dStart >= d1 && dStart < d2)
                    {
                        this.Page.ClientScript.RegisterStartupScript(this.GetType(), "", "<script>alert('开始时间设置有误，在已经设置的" + dsinfo.ds.Tables[0].Rows[i]["datestar"].ToString().Trim() + "-" + dsinfo.ds.Tables[0].Rows[i]["dateend"].ToString().Trim() + "时间段内 ')</script>");
                        return;
                    }
                    if ((dEnd > d1 && dEnd <= d2) || (dStart < d1 && dEnd > d2))
                    {
                        this.Page.ClientScript.RegisterStartupScript(this.GetType(), "", "<script>alert('结束时间设置有误，在已经设置的" + dsinfo.ds.Tables[0].Rows[i]["datestar"].ToString().Trim() + "-" + dsinfo.ds.Tables[0].Rows[i]["dateend"].ToString().Trim() + "时间段内 ')</script>");
                        return;
                    }
                }
                // The times are sent as the same "HH:MM:00" strings that were validated above.
                trinfo = runtimeBLL.insRuntime(lbId.Text.Trim(), ddlH1.SelectedValue + ":" + ddlM1.SelectedValue + ":00", ddlH2.SelectedValue + ":" + ddlM2.SelectedValue + ":00");
                if (trinfo.strException != null)
                {
                    this.Page.ClientScript.RegisterStartupScript(this.GetType(), "", "<script>alert('" + trinfo.strException + "')</script>");
                    return;
                }
                viewlist();
            }
            else
            {
                this.Page.ClientScript.RegisterStartupScript(this.GetType(), "", "<script>alert('请先选择问卷')</script>");
            }
        }

        protected void ddlYear_SelectedIndexChanged(object sender, EventArgs e)
        {
            viewtitle();
        }

        protected void GridView1_RowCreated(object sender, System.Web.UI.WebControls.GridViewRowEventArgs e)
        {
            // Column 0 holds the record id. It is hidden in every row, header included, but its
            // text is still read by GridView1_RowDeleting.
            e.Row.Cells[0].Visible = false;
        }

        protected void GridView1_RowDeleting(object sender, System.Web.UI.WebControls.GridViewDeleteEventArgs e)
        {
            // The hidden first cell supplies the id of the window to delete.
            trinfo = runtimeBLL.del_id(GridView1.Rows[e.RowIndex].Cells[0].Text.Trim());
            if (trinfo.strException != null)
            {
                this.Page.ClientScript.RegisterStartupScript(this.GetType(), "", "<script>alert('" + trinfo.strException + "')</script>");
                return;
            }
            viewlist();
        }

    }
}
