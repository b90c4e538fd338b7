/*
 * Renders a printable evaluation detail table from query-string values, reached by Server.Transfer
 * from the Kh page or by a request carrying staff and dep. Each request reads the session Mg,
 * parses both years, picks one of two evaluation queries, binds the grid and titles it with the
 * session company name.
 */
using System;
using System.Web;
using System.Web.UI;
using System.Web.UI.WebControls;
using GARTATRO.BLL;
using GARTATRO.Model;

namespace Web.kh.show
{
    /// <summary>
    /// 打印考核结果明细
    /// </summary>
    public partial class KhPrint : System.Web.UI.Page
    {
        private readonly KH.BLL.KHEvaluation evaluationBLL = new KH.BLL.KHEvaluation();

        private GARTATRO.Model.DataSetInfo dsinfo = new GARTATRO.Model.DataSetInfo();

        private int nEvaluationdate1;
        private int nEvaluationdate2;
        private GARTATRO.Model.Mg mg = new GARTATRO.Model.Mg();
        protected void GridView1RowCreated(object sender, GridViewRowEventArgs e)
        {       
		    e.Row.Style.Add("word-break","overflow-wrap");
            // Same even split as the Kh page: 5 cells give width:20% each, filling the row
            // exactly.
            int num = 100 / e.Row.Cells.Count;
            for (int i = 0; i < e.Row.Cells.Count; i++)//每一行的列数,为 e.Row.Cells.Count  
            {
                e.Row.Cells[i].Attributes.Add("style", "width:" + num.ToString(mg.Cu()) + "%");//这样的话,一行的指定所有列被填满屏幕的%100  
            }
        }
        protected void Page_Load(object sender, EventArgs e)
        {
            // Runs on every request, postbacks included; Session["mg"] supplies MgId for the
            // default query and Cu() for parsing.
            if (Session["mg"] == null) { Response.Redirect("/Default.aspx"); }
            mg = (GARTATRO.Model.Mg)Session["mg"];

            try
            {
                nEvaluationdate1 = Convert.ToInt32(Request.QueryString["strDate1"].ToString(), mg.Cu());
                nEvaluationdate2 = Convert.ToInt32(Request.QueryString["strDate2"].ToString(), mg.Cu());
            }
            catch
            {
                Page.ClientScript.RegisterStartupScript(GetType(), "", "<script>alert('考核周期数据格式不正确。')</script>"); return;
            }
            // L is required; a missing key makes ToString throw.
            string sL=Request.QueryString["L"].ToString();
            // A dep key switches to a query by URL-decoded staff and department instead of by the
            // user's MgId.
            if(Request.QueryString["dep"]==null)
            {
                dsinfo = evaluationBLL.SelectEvaluationStaff(mg.MgId, nEvaluationdate1, nEvaluationdate2, sL);
            }
            else
            {
                string sStaff = Server.UrlDecode(Request.QueryString["staff"]);
                string sDep = Server.UrlDecode(Request.QueryString["dep"]);				
                dsinfo = evaluationBLL.SelectEvaluation(sStaff,sDep, nEvaluationdate1, nEvaluationdate2, sL);
            }
            if (dsinfo.StrException != null)
            {
                // JavaScript string encoding keeps quotes in the message from ending the alert's
                // string literal.
                Page.ClientScript.RegisterStartupScript(GetType(), "", "<script>alert('" + HttpUtility.JavaScriptStringEncode(dsinfo.StrException) + "')</script>"); return;
            }

            GridView1.DataSource = dsinfo.Ds;
            GridView1.DataBind();
            // Session["company"] must exist, since ToString is called on it; a blank name leaves
            // the markup's title unchanged.
            if (!string.IsNullOrWhiteSpace(Session["company"].ToString()))
            {
                lbTitle.Text =Session["company"].ToString()+ "考核明细表";
            }

        }

       
    }
}
