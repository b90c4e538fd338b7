/*
 * Lets the signed-in user add work-history entries (start date, end date, workplace, post,
 * remark), list and delete their own entries still "未审核", and view their entries in a status
 * chosen by radio button. The user comes from Session["mg"]. If it is absent, the browser is
 * redirected to /default.aspx. RL_Workexperience performs every query, insert and delete.
 * vieweditlist rebinds GridView1 on first load and after each insert or delete.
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
    public partial class edit_workexperience : System.Web.UI.Page
    {
        DataSet ds = new DataSet();
        GARTATRO.Model.datasetinfo dsinfo = new GARTATRO.Model.datasetinfo();
        GARTATRO.Model.transitinfo trinfo = new GARTATRO.Model.transitinfo();
        RL_List rl_listBLL = new RL_List();
        GARTATRO.BLL.LS_xls xlsBLL = new GARTATRO.BLL.LS_xls();
        GARTATRO.Model.mg mg = new GARTATRO.Model.mg();
        RL_Workexperience workexperienceBLL = new RL_Workexperience();
        protected void Page_Load(object sender, EventArgs e)
        {
            if (!Page.IsPostBack)
            {
                // Only the first request binds the pending list. Postbacks rebind it through their
                // own handlers.
                vieweditlist();
            }
        }
        protected void GridView1_RowCreated(object sender, GridViewRowEventArgs e)
        {
            // Cell 7 is hidden on every row, including header and footer. It keeps the record id
            // that GridView1_RowDeleting reads from the clicked row.
            e.Row.Cells[7].Visible = false;
        }
        protected void GridView1_RowDeleting(object sender, GridViewDeleteEventArgs e)
        {
            // Re-queries the entry by the id in hidden cell 7 so the delete works from the stored
            // row rather than from what the grid displays.
            dsinfo = workexperienceBLL.selecteditworkexperience_id(GridView1.Rows[e.RowIndex].Cells[7].Text);
            if (dsinfo.strException != null)
            {
                this.Page.ClientScript.RegisterStartupScript(this.GetType(), "", "<script>alert('" + dsinfo.strException + "')</script>");
                return;
            }
            else
            {
                if (dsinfo.ds.Tables[0].Rows.Count > 0)
                {
                    // The delete is given both the id and the staff number, each taken from the
                    // first row of the stored record.
                    string strstaffnumber = dsinfo.ds.Tables[0].Rows[0]["staffnumber"].ToString();
                    string strid = dsinfo.ds.Tables[0].Rows[0]["id"].ToString();
                    trinfo = workexperienceBLL.deleditworkexperience_id(strid, strstaffnumber);
                }
                else
                {
                    // An empty result means the entry is already gone, so the user is told no
                    // deletion is needed.
                    this.Page.ClientScript.RegisterStartupScript(this.GetType(), "", "<script>alert('记录不存在，无须删除。')</script>");
                }
            }
            // Rebinds after both the found and not-found paths. The query-error path returns
            // before this point.
            vieweditlist();
        }
        protected void rbl1_SelectedIndexChanged(object sender, EventArgs e)
        {
            if (Session["mg"] == null)
            {
                Response.Redirect("/default.aspx");
            }
            else
            {
                mg = (GARTATRO.Model.mg)Session["mg"];
                // Same per-user query as vieweditlist, but filtered by the status picked in rbl1.
                // Results go to GridView2, separate from the pending list.
                dsinfo = workexperienceBLL.selecteditworkexperience_staff(mg.mgid, rbl1.Text);
                GridView2.DataSource = dsinfo.ds;
                GridView2.DataBind();
            }
        }
        private void vieweditlist()
        {
            if (Session["mg"] == null)
            {
                Response.Redirect("/default.aspx");
            }
            else
            {
                mg = (GARTATRO.Model.mg)Session["mg"];
                // Only entries with status "未审核" are listed here, matching the status that
                // btJianli_Click gives new entries.
                dsinfo = workexperienceBLL.selecteditworkexperience_staff(mg.mgid, "未审核");
                GridView1.DataSource = dsinfo.ds;
                GridView1.DataBind();
            }
        }
        protected void btJianli_Click(object sender, EventArgs e)
        {
            if (Session["mg"] == null)
            {
                Response.Redirect("/default.aspx");
            }
            else
            {
                mg = (GARTATRO.Model.mg)Session["mg"];
                // Every text box value is trimmed before insert. The status always starts as
                // "未审核", so a new entry appears in GridView1 once the list is rebound.
                trinfo = workexperienceBLL.inseditworkexperience(mg.mgid, mg.mgname, mg.mgdep, tbDateStar.Text.Trim(), tbDateEnd.Text.Trim(), tbWorkplace.Text.Trim(), tbPost.Text.Trim(), tbRemark.Text.Trim(), "未审核");
                // The list is refreshed first, and then the inputs are emptied so the form is
                // ready for the next entry.
                vieweditlist();
                tbDateStar.Text = "";
                tbDateEnd.Text = "";
                tbWorkplace.Text = "";
                tbPost.Text = "";
                tbRemark.Text = "";
            }
        }
    }
}
