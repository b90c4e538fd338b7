/*
 * Shows the signed-in user's own login log in a grid. Every request, postback or not, reads the Mg
 * object from Session["mg"], asks LSStaff.SelectStaffLog for that user's entries and binds
 * GridView1. If the query reports an exception, its text is shown in an alert instead. The row
 * handlers hide the first column, spread widths evenly and add a hover highlight.
 */
using System;
using System.Data;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using System.Web.UI.HtmlControls; 
using GARTATRO.BLL;
using GARTATRO.Model;

namespace Web.yw
{
    public partial class LoginLog : System.Web.UI.Page
    {
        private readonly LSStaff staffBLL = new LSStaff();
        private Mg mg = new Mg();
        private DataSetInfo dsinfo = new DataSetInfo();
        protected void Page_Load(object sender, EventArgs e)
        {
            // Redirect ends the request, so the log query never runs without a session object.
            if (Session["mg"] == null)
            {
                Response.Redirect("/Default.aspx");
            }
            mg = (Mg)Session["mg"];
            dsinfo = staffBLL.SelectStaffLog(mg.MgId);
            if (dsinfo.StrException != null)
            {

                this.Page.ClientScript.RegisterStartupScript(this.GetType(), "", "<script>alert('" + dsinfo.StrException + "')</script>");
            }
            else
            {
                GridView1.DataSource = dsinfo.Ds;
                GridView1.DataBind();
            }
        }

        protected void GridView1RowDataBound(object sender, GridViewRowEventArgs e)
        {
            if (e.Row.RowType == DataControlRowType.DataRow)
            {
                e.Row.Attributes.Add("onmouseover", "c=this.style.backgroundColor;this.style.backgroundColor='#99CCFF'");
                e.Row.Attributes.Add("onmouseout", "this.style.backgroundColor=c");
            }
        }
        protected void GridView1RowCreated(object sender, GridViewRowEventArgs e)
        {
            e.Row.Cells[0].Visible = false;
            e.Row.Style.Add("word-break", "overflow-wrap");
            // Widths are split by integer division, so 5 cells give 20% each, the hidden first
            // column included.
            int aver = 100 / e.Row.Cells.Count;
            for (int i = 0; i < e.Row.Cells.Count; i++)
            {
                e.Row.Cells[i].Attributes.Add("style", "width:" + aver.ToString(mg.Cu()) + "%");
            }
        }
    }
}
