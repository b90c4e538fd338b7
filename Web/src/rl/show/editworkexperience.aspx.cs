/*
 * Lets the signed-in staff member submit a work-experience entry with start and end dates,
 * workplace, post and remark. Their pending entries are listed in GridView1 with delete, and
 * entries with a status chosen in rbl1 are shown in GridView2. Session["mg"] supplies the id, name
 * and department, and a missing value redirects to /Default.aspx. Submitting and deleting both end
 * by rebinding GridView1 through ViewEditList, so the pending list reflects the change on the same
 * postback.
 */
using System;
using System.Web;
using System.Web.UI;
using System.Web.UI.WebControls;

namespace Web.rl.show
{
    public class EditWorkExperience : System.Web.UI.Page
    {
        protected System.Web.UI.HtmlControls.HtmlHead Head1;
        protected System.Web.UI.HtmlControls.HtmlForm fom;
        protected TextBox tbDateStar;
        protected RequiredFieldValidator RequiredFieldValidator1;
        protected RegularExpressionValidator RegularExpressionValidator1;
        protected TextBox tbDateEnd;
        protected RegularExpressionValidator RegularExpressionValidator2;
        protected TextBox tbWorkplace;
        protected TextBox tbPost;
        protected TextBox tbRemark;
        protected Button btjianli;
        protected GridView GridView1;
        protected RadioButtonList rbl1;
        protected GridView GridView2;

        GARTATRO.Model.DataSetInfo dsinfo = new GARTATRO.Model.DataSetInfo();
        GARTATRO.Model.Mg mg = new GARTATRO.Model.Mg();
        readonly RL.BLL.RLWorkExperience workexperienceBLL = new RL.BLL.RLWorkExperience();
        protected void Page_Load(object sender, EventArgs e)
        {
            if (!Page.IsPostBack)
            {
                ViewEditList();
            }
        }
        protected void GridView1RowCreated(object sender, GridViewRowEventArgs e)
        {
            // Cell 7 keeps the entry key for GridView1RowDeleting without rendering it. The width
            // loop still counts it, so 8 cells get 100/8 = 12% each.
            e.Row.Cells[7].Visible = false;
            e.Row.Style.Add("word-break", "overflow-wrap");
            int cellWidth = 100 / e.Row.Cells.Count;
            for (int i = 0; i < e.Row.Cells.Count; i++)
            {
                e.Row.Cells[i].Attributes.Add("style", "width:" + cellWidth.ToString(mg.Cu()) + "%");
            }
        }
        protected void GridView1RowDeleting(object sender, GridViewDeleteEventArgs e)
        {
            // The key from the hidden cell is looked up first; a missing record shows the
            // not-found alert instead of deleting.
            dsinfo = workexperienceBLL.SelectEditWorkExperienceId(GridView1.Rows[e.RowIndex].Cells[7].Text);
            if (dsinfo.StrException != null)
            {
                Page.ClientScript.RegisterStartupScript(GetType(), "", "<script>alert('" + dsinfo.StrException + "')</script>");
                return;
            }
            if (dsinfo.Ds.Tables[0].Rows.Count > 0)
            {
                // The delete takes the row's id, held in edittime, and staffnumber from the fresh
                // lookup. Nothing is shown on success; the rebind below shows the removal.
                string staffnumber = dsinfo.Ds.Tables[0].Rows[0]["staffnumber"].ToString();
                string edittime = dsinfo.Ds.Tables[0].Rows[0]["id"].ToString();
                workexperienceBLL.DelEditWorkExperienceId(edittime, staffnumber);
            }
            else
            {
                Page.ClientScript.RegisterStartupScript(GetType(), "", "<script>alert('记录不存在，无须删除。')</script>");
            }
            ViewEditList();
        }
        protected void Rbl1SelectedIndexChanged(object sender, EventArgs e)
        {
            if (Session["mg"] == null)
            {
                Response.Redirect("/Default.aspx");
            }
            mg = (GARTATRO.Model.Mg)Session["mg"];
            // rbl1.Text is the selected value, so GridView2 lists this staff member's entries with
            // the chosen status.
            dsinfo = workexperienceBLL.SelectEditWorkExperienceStaff(mg.MgId, rbl1.Text);
            GridView2.DataSource = dsinfo.Ds;
            GridView2.DataBind();
        }
        private void ViewEditList()
        {
            if (Session["mg"] == null)
            {
                Response.Redirect("/Default.aspx");
            }
            mg = (GARTATRO.Model.Mg)Session["mg"];
            // Only entries with the fixed 未审核 status appear in GridView1.
            dsinfo = workexperienceBLL.SelectEditWorkExperienceStaff(mg.MgId, "未审核");
            GridView1.DataSource = dsinfo.Ds;
            GridView1.DataBind();
        }

        protected void BtJianliClick(object sender, EventArgs e)
        {
            if (Session["mg"] == null)
            {
                Response.Redirect("/Default.aspx");
            }
            mg = (GARTATRO.Model.Mg)Session["mg"];
            // Every field is trimmed and the entry starts as 未审核. The boxes are cleared only after
            // the rebind, ready for the next entry.
            workexperienceBLL.InsEditWorkExperience(mg.MgId, mg.MgName, mg.MgdDep, tbDateStar.Text.Trim(), tbDateEnd.Text.Trim(), tbWorkplace.Text.Trim(), tbPost.Text.Trim(), tbRemark.Text.Trim(), "未审核");
            ViewEditList();
            tbDateStar.Text = "";
            tbDateEnd.Text = "";
            tbWorkplace.Text = "";
            tbPost.Text = "";
            tbRemark.Text = "";
        }
        protected void GridView2RowCreated(object sender, GridViewRowEventArgs e)
        {
            // GridView2 hides no cells, so every column gets the same integer share of 100%.
            e.Row.Style.Add("word-break", "overflow-wrap");
            int cellWidth = 100 / e.Row.Cells.Count;
            for (int i = 0; i < e.Row.Cells.Count; i++)
            {
                e.Row.Cells[i].Attributes.Add("style", "width:" + cellWidth.ToString(mg.Cu()) + "%");
            }
        }
    }
}
