/*
 * Lets the signed-in user add assessment entries for a chosen year and item, list and delete their
 * own entries that are still "未审核", and view their entries in another status chosen by radio
 * button. Each data step first reads the user record stored in Session["mg"]. If that record is
 * absent, the browser is redirected to /default.aspx. All queries and writes go through RL_Assess.
 * After an insert or delete, vieweditlist rebinds the pending grid so it shows the stored rows.
 * Failures come back in strException on the returned info object and are shown as a browser alert.
 */
using System;
using System.Data;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.HtmlControls;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using RL.BLL;

namespace Web.rl.show
{
    public partial class edit_assess : System.Web.UI.Page
    {
        DataSet ds = new DataSet();
        /// <summary>
        /// dsinfo and trinfo hold the result of the most recent query or write. Every handler
        /// overwrites them, and the page object is rebuilt on each request, so nothing in them
        /// carries over between requests.
        /// </summary>
        GARTATRO.Model.datasetinfo dsinfo = new GARTATRO.Model.datasetinfo();
        GARTATRO.Model.transitinfo trinfo = new GARTATRO.Model.transitinfo();
        RL_List rl_listBLL = new RL_List();
        GARTATRO.BLL.LS_xls xlsBLL = new GARTATRO.BLL.LS_xls();
        RL_Assess rl_assessBLL = new RL_Assess();
        GARTATRO.Model.mg mg = new GARTATRO.Model.mg();
        protected void Page_Load(object sender, EventArgs e)
        {
            // The lists are filled only on the first request. On postbacks, view state keeps the
            // dropdown items and the user's current selection.
            if (!Page.IsPostBack)
            {
                ddlAssessyears.Items.Clear();
                int y = DateTime.Now.Year;
                // This lists ten years, counting back from the current one. For example, in 2024
                // the items run from 2024 down to 2015, and 2024 is preselected.
                for (int i = 0; i < 10; i++)
                {
                    ddlAssessyears.Items.Add((y-i).ToString());
                }
                ddlAssessyears.Text = y.ToString();

                ddlasse.Items.Clear();
                // The assessment items come from the field-name list queried with "assess" and
                // "0". Only DataTextField is set, so the fielditems column supplies both the text
                // and the value of each item.
                dsinfo = rl_listBLL.select_FieldName("assess", "0");
                ddlasse.DataSource = dsinfo.ds.Tables[0];
                ddlasse.DataTextField = "fielditems";
                ddlasse.DataBind();

                vieweditlist();
            }
        }
        /// <summary>
        /// Binds GridView1 to the current user's entries with status "未审核". These are the rows
        /// whose delete button this page handles.
        /// </summary>
        private void vieweditlist()
        {
            if (Session["mg"] == null)
            {
                Response.Redirect("/default.aspx");
            }
            else
            {
                mg = (GARTATRO.Model.mg)Session["mg"];
                dsinfo = rl_assessBLL.selecteditassess_staff(mg.mgid, "未审核");
                GridView1.DataSource = dsinfo.ds;
                GridView1.DataBind();
            }
        }
        protected void btAssess_Click(object sender, EventArgs e)
        {
            if (Session["mg"] == null)
            {
                Response.Redirect("/default.aspx");
            }
            else
            {
                mg = (GARTATRO.Model.mg)Session["mg"];
                // The insert carries the user's id, name and department from the session, the
                // selected year and item text, and the initial status "未审核".
                trinfo = rl_assessBLL.inseditassess(mg.mgid, mg.mgname, mg.mgdep, ddlAssessyears.Text, ddlasse.Text, "未审核");
                // On error, the alert is shown and the method returns without refreshing the grid.
                if (trinfo.strException != null)
                {
                    this.Page.ClientScript.RegisterStartupScript(this.GetType(), "", "<script>alert('" + trinfo.strException + "')</script>");
                    return;
                }
                vieweditlist();
            }
        }
        /// <summary>
        /// Uses the same per-user query as vieweditlist, but with the status picked in rbl1. The
        /// result goes to GridView2, so the pending list in GridView1 is unaffected.
        /// </summary>
        protected void rbl1_SelectedIndexChanged(object sender, EventArgs e)
        {
            if (Session["mg"] == null)
            {
                Response.Redirect("/default.aspx");
            }
            else
            {
                mg = (GARTATRO.Model.mg)Session["mg"];
                dsinfo = rl_assessBLL.selecteditassess_staff(mg.mgid, rbl1.Text);
                GridView2.DataSource = dsinfo.ds;
                GridView2.DataBind();
            }
        }
        protected void GridView1_RowCreated(object sender, GridViewRowEventArgs e)
        {
            // Cell 4 is hidden on every row created, including header and footer. It holds the
            // record id that GridView1_RowDeleting reads back from the clicked row.
            e.Row.Cells[4].Visible = false;
        }
        protected void GridView1_RowDeleting(object sender, GridViewDeleteEventArgs e)
        {
            // The id is taken from hidden cell 4 of the clicked row and queried again, so the
            // delete uses the id of the stored row.
            dsinfo = rl_assessBLL.selecteditassess_id(GridView1.Rows[e.RowIndex].Cells[4].Text);
            if (dsinfo.strException != null)
            {
                this.Page.ClientScript.RegisterStartupScript(this.GetType(), "", "<script>alert('" + dsinfo.strException + "')</script>");
                return;
            }
            else
            {
                // An empty result means the entry no longer exists. The user is told nothing needs
                // deleting.
                if (dsinfo.ds.Tables[0].Rows.Count > 0)
                {
                    trinfo = rl_assessBLL.deleditassess(dsinfo.ds.Tables[0].Rows[0]["id"].ToString().Trim());
                    if (trinfo.strException != null)
                    {
                        this.Page.ClientScript.RegisterStartupScript(this.GetType(), "", "<script>alert('" + trinfo.strException + "')</script>");
                        return;
                    }
                    else
                    {
                        // The success alert appears only when the delete affected at least one
                        // row. Zero affected rows produce no message.
                        if (trinfo.rowsnum > 0)
                        {
                            this.Page.ClientScript.RegisterStartupScript(this.GetType(), "", "<script>alert('删除成功。')</script>");
                        }
                    }
                }
                else
                {
                    this.Page.ClientScript.RegisterStartupScript(this.GetType(), "", "<script>alert('记录不存在，无须删除。')</script>");
                }
            }
            // This rebind runs on both the deleted and the not-found paths. The error paths return
            // before reaching it.
            this.vieweditlist();
        }
    }
}
