/*
 * Shows the unpaged detail list for printing. Every request reads staff, department, level and the
 * two date values from the query string, reruns the evaluation query and binds the result to one
 * grid. The title gets the session company text as a prefix when that text is not blank. The query
 * values arrive from LKH's print button through Server.Transfer.
 */
using System;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.HtmlControls;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using KH.BLL;
using GARTATRO.BLL;
using GARTATRO.Model;

namespace Web.kh.admin
{
    public partial class LKhPrint : System.Web.UI.Page
    {
        LsClass LsC = new LsClass();
        Mg mg = new Mg();
        
        protected void Page_Load(object sender, EventArgs e)
        {
            // The one-argument redirect ends the response, so the cast below needs the session
            // value.
            if (Session["mg"] == null)
            {
                Response.Redirect("/admin/Default.aspx");
            }
            mg = (Mg)Session["mg"];
            // Runs before any query parameter is read.
            LsC.PermissionsAdmin(this.Page, "考核", mg.MgLogin, mg.MgRank);
            string strStaff = Server.UrlDecode(Request.QueryString["staff"]);
            string strDepartment = Server.UrlDecode(Request.QueryString["dep"]);
            string strLeveler = Server.UrlDecode(Request.QueryString["Leveler"]);
            
            int nEvaluationdate1;
            int nEvaluationdate2;
            try
            {
                // A missing Y1 or Y2 makes the ToString call throw, and the catch turns that, like
                // non-numeric text, into the format alert.
                nEvaluationdate1 = Convert.ToInt32(Request.QueryString["Y1"].ToString(mg.Cu()),mg.Cu());
                nEvaluationdate2 = Convert.ToInt32(Request.QueryString["Y2"].ToString(mg.Cu()), mg.Cu());
            }
            catch
            {
                Page.ClientScript.RegisterStartupScript(this.GetType(), "", "<script>alert('考核周期数据格式不正确。')</script>");
                return;
            }

            KHEvaluation evaluationBLL = new KHEvaluation();
            DataSetInfo dsinfo = evaluationBLL.SelectEvaluation(strStaff, strDepartment, nEvaluationdate1, nEvaluationdate2,strLeveler);
            if (dsinfo.StrException != null)
            {
                // The BLL message is script-encoded before it goes into the alert's string
                // literal.
                Page.ClientScript.RegisterStartupScript(this.GetType(), "", "<script>alert('" + HttpUtility.JavaScriptStringEncode(dsinfo.StrException) + "')</script>");
                return;
            }
            GridView1.DataSource = dsinfo.Ds;
            GridView1.DataBind();
            // Without company text, lbTitle keeps its markup default.
            if (!string.IsNullOrWhiteSpace(Session["company"].ToString()))
            {
                lbTitle.Text = Session["company"].ToString() + "考核明细表";
            }

            
        }

        protected void GridView1RowCreated(object sender, GridViewRowEventArgs e)
        {
            e.Row.Style.Add("word-break", "overflow-wrap");
            // Uses the same integer split as LKH, so 6 columns give 16% each; no column is hidden
            // here.
            int w = 100 / e.Row.Cells.Count;

            for (int i = 0; i < e.Row.Cells.Count; i++)
            {
                e.Row.Cells[i].Attributes.Add("style", "width:" + w.ToString(mg.Cu()) + "%");
            }
        }
    }
}
