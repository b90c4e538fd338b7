/*
 * Printable page that binds evaluation records between two period values from the query string to
 * GridView1. It shows either the logged-in user's own records or those of a named staff member and
 * department. The page title uses the company name from the session.
 */
using System;
using System.Web;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Data.SqlClient;
using GARTATRO.Model;

namespace Web.kh.show
{
    public partial class khprint : System.Web.UI.Page
    {
        KH.BLL.KH_Evaluation evaluationBLL = new KH.BLL.KH_Evaluation();
        datasetinfo dsinfo = new datasetinfo();
        GARTATRO.Model.mg mg = new GARTATRO.Model.mg();
        private int nEvaluationdate1;
        private int nEvaluationdate2; 
        protected void Page_Load(object sender, EventArgs e)
        {
            if ((Session["mg"] == null))
            {
                Response.Redirect("/default.aspx");
            }
            mg = (GARTATRO.Model.mg)Session["mg"];

            try
            {
                // Both values go through Convert.ToInt32 with mg.cu() as format provider; a
                // missing or non-numeric parameter throws, and the catch shows an alert and skips
                // binding.
                nEvaluationdate1 = Convert.ToInt32(Request.QueryString["strDate1"].ToString(), mg.cu());
                nEvaluationdate2 = Convert.ToInt32(Request.QueryString["strDate2"].ToString(), mg.cu());
            }
            catch
            {
                Page.ClientScript.RegisterStartupScript(GetType(), "", "<script>alert('考核周期数据格式不正确。')</script>");
                return;
            }
            string L = Request.QueryString["L"].ToString();
            // The presence of "dep" selects the staff-and-department query; otherwise records for
            // the current user's id are read.
            if (Request.QueryString["dep"] == null)
            {
                dsinfo = evaluationBLL.selectEvaluation_staff(mg.mgid, nEvaluationdate1, nEvaluationdate2, L);
            }
            else
            {
                string staff = Server.UrlDecode(Request.QueryString["staff"]);
                string dep = Server.UrlDecode(Request.QueryString["dep"]);
                dsinfo = evaluationBLL.selectEvaluation(staff, dep, nEvaluationdate1, nEvaluationdate2, L);
            }
            if (dsinfo.strException != null)
            {
                // The message is JavaScript-string-encoded so quotes in it cannot break the alert
                // script.
                Page.ClientScript.RegisterStartupScript(GetType(), "", "<script>alert('" + HttpUtility.JavaScriptStringEncode(dsinfo.strException) + "')</script>");
                return;
            }
            this.GridView1.DataSource = dsinfo.ds;
            this.GridView1.DataBind();
            // The title changes only when the company value is non-blank; otherwise the label
            // keeps its markup text.
            if (!string.IsNullOrWhiteSpace(Session["company"].ToString()))
            {
                this.lbTitle.Text = Session["company"].ToString() + "考核明细表";
            }
        }
    }
}
