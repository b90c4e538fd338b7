/*
 * Lets the signed-in staff member submit an assessment entry for a chosen year and assessment
 * item. Their pending entries are listed in GridView1 with delete, and entries with a status
 * picked in rbl1 are listed in GridView2. The object in Session["mg"] supplies the id, name and
 * department for every query and insert, and a missing value redirects to /Default.aspx. The first
 * request fills both drop-down lists and GridView1. Submitting and deleting each end by rebinding
 * GridView1 through ViewEditList.
 */
using System;


using System.Security.Cryptography;

using System.Net.Sockets;
using System.Web;
using System.Web.UI.WebControls;
using System.Web.UI;

namespace Web.rl.show
{
    public class EditAssess : System.Web.UI.Page
    {
        protected System.Web.UI.HtmlControls.HtmlHead Head1;
        protected System.Web.UI.HtmlControls.HtmlForm fom;
        protected DropDownList ddlAssessyears;
        protected DropDownList ddlasse;
        protected Button btAssess;
        protected GridView GridView1;
        protected RadioButtonList rbl1;
        protected GridView GridView2;

        GARTATRO.Model.DataSetInfo dsinfo = new GARTATRO.Model.DataSetInfo();
        GARTATRO.Model.TransitInfo trinfo = new GARTATRO.Model.TransitInfo();

        readonly RL.BLL.RLList rl_listBLL = new RL.BLL.RLList();
        readonly RL.BLL.RLAssess rl_assessBLL = new RL.BLL.RLAssess();
        GARTATRO.Model.Mg mg = new GARTATRO.Model.Mg();

        protected void Page_Load(object sender, EventArgs e)
        {
            if (!Page.IsPostBack)
            {
                ddlAssessyears.Items.Clear();
                int y = DateTime.Now.Year;
                // Offers the current year and the nine before it: if the current year is Y, the
                // items run from Y down to Y-9, with Y preselected.
                for (int i = 0; i < 10; i++)
                {
                    ddlAssessyears.Items.Add((y - i).ToString(mg.Cu()));
                }
                ddlAssessyears.Text = y.ToString(mg.Cu());
                ddlasse.Items.Clear();

                // No DataValueField is set, so each item's value equals its fielditems text, which
                // BtAssessClick sends as the assessment item.
                dsinfo = rl_listBLL.SelectFieldName("assess", "0");
                ddlasse.DataSource = dsinfo.Ds.Tables[0];
                ddlasse.DataTextField = "fielditems";
                ddlasse.DataBind();
                ViewEditList();
            }
        }

        private void ViewEditList()
        {
            if (Session["mg"] == null)
            {
                Response.Redirect("/Default.aspx");
            }
            mg = (GARTATRO.Model.Mg)Session["mg"];

            // GridView1 shows only this staff id's entries with the fixed 未审核 status.
            dsinfo = rl_assessBLL.SelectEditAssessStaff(mg.MgId, "未审核");
            GridView1.DataSource = dsinfo.Ds;
            GridView1.DataBind();
        }

        protected void BtAssessClick(object sender, EventArgs e)
        {
            if (Session["mg"] == null)
            {
                Response.Redirect("/Default.aspx");
            }
            mg = (GARTATRO.Model.Mg)Session["mg"];

            // Every new entry starts with the 未审核 status, so it shows up in GridView1 after the
            // rebind below.
            trinfo = rl_assessBLL.InsEditAssess(mg.MgId, mg.MgName, mg.MgdDep, ddlAssessyears.Text, ddlasse.Text, "未审核");
            if (trinfo.StrException != null)
            {
                Page.ClientScript.RegisterStartupScript(GetType(), "", "<script>alert('" + trinfo.StrException + "')</script>");
                return;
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

            dsinfo = rl_assessBLL.SelectEditAssessStaff(mg.MgId, rbl1.Text);
            GridView2.DataSource = dsinfo.Ds;
            GridView2.DataBind();
        }

        protected void GridView1RowCreated(object sender, GridViewRowEventArgs e)
        {
            // Cell 4 carries the key read by GridView1RowDeleting; it stays in the row but is not
            // rendered.
            e.Row.Cells[4].Visible = false;
            e.Row.Style.Add("word-break", "overflow-wrap");
            // Integer division: 5 cells get 20% each, while 6 cells get 16% each, leaving 4%
            // unassigned.
            int cellWidth = 100 / e.Row.Cells.Count;
            for (int i = 0; i < e.Row.Cells.Count; i++)
            {
                e.Row.Cells[i].Attributes.Add("style", "width:" + cellWidth.ToString(mg.Cu()) + "%");
            }
        }

        protected void GridView1RowDeleting(object sender, GridViewDeleteEventArgs e)
        {
            // The entry is re-read by the hidden key first, so a key whose record is already gone
            // produces the not-found alert instead of a delete.
            dsinfo = rl_assessBLL.SelectEditAssessId(GridView1.Rows[e.RowIndex].Cells[4].Text);
            if (dsinfo.StrException != null)
            {
                Page.ClientScript.RegisterStartupScript(GetType(), "", "<script>alert('" + dsinfo.StrException + "')</script>");
                return;
            }
            if (dsinfo.Ds.Tables[0].Rows.Count > 0)
            {
                trinfo = rl_assessBLL.DelEditAssess(dsinfo.Ds.Tables[0].Rows[0]["id"].ToString().Trim());
                if (trinfo.StrException != null)
                {
                    Page.ClientScript.RegisterStartupScript(GetType(), "", "<script>alert('" + trinfo.StrException + "')</script>");
                    return;
                }
                // Zero affected rows gives no alert, but the grid is still rebound.
                if (trinfo.SuccessRows > 0)
                {
                    Page.ClientScript.RegisterStartupScript(GetType(), "", "<script>alert('删除成功。')</script>");
                }
            }
            else
            {
                Page.ClientScript.RegisterStartupScript(GetType(), "", "<script>alert('记录不存在，无须删除。')</script>");
            }
            ViewEditList();
        }

        protected void GridView2RowCreated(object sender, GridViewRowEventArgs e)
        {
            // GridView2 hides no cells, so every column shares the width evenly.
            e.Row.Style.Add("word-break", "overflow-wrap");
            int cellWidth = 100 / e.Row.Cells.Count;
            for (int i = 0; i < e.Row.Cells.Count; i++)
            {
                e.Row.Cells[i].Attributes.Add("style", "width:" + cellWidth.ToString(mg.Cu()) + "%");
            }
        }
    }
}
