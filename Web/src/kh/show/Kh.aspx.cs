/*
 * Lets a signed-in user query evaluation results between two years picked from dropdowns, then
 * view, print or export them. The first load fills both year lists and preselects the latest year.
 * Each query reads the Mg in Session["mg"], parses both years with its culture, and passes its
 * MgId plus the radio-list value to the evaluation layer. The grid shows staff rows, while a pie
 * chart and a text list summarize counts per grade. Printing hands the same three values to
 * KhPrint.aspx, and export writes the same staff table to Excel.
 */
using System;
using System.Linq;
using System.Text;
using System.Web;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.DataVisualization.Charting;
using System.Data;
using GARTATRO.BLL;
using GARTATRO.Model;

namespace Web.kh.show
{
    /// <summary>
    /// 查询考核结果
    /// </summary>
    public partial class Kh : System.Web.UI.Page
    {
        private readonly KH.BLL.KHEvaluation evaluationBLL = new KH.BLL.KHEvaluation();
        private readonly KH.BLL.KHSystem KHSystemBll=new KH.BLL.KHSystem();//选择年锁

        private GARTATRO.Model.DataSetInfo dsinfo = new GARTATRO.Model.DataSetInfo();

        private DataSet ds;
        private int nEvaluationdate1;
        private int nEvaluationdate2;
        /// <summary>
        /// Default instance, replaced by the session Mg in ViewList and BtToExcelClick; its Cu()
        /// supplies the culture for number parsing and formatting.
        /// </summary>
        private GARTATRO.Model.Mg mg = new GARTATRO.Model.Mg();

        private readonly LsClass LsC = new LsClass();

        protected void Page_Load(object sender, EventArgs e)
        {
            // The year lists are filled only on the first request; postbacks keep their items and
            // selection through view state.
            if (!Page.IsPostBack)
            {
                dsinfo = KHSystemBll.SelectEvaluationDateY("锁");
                if (dsinfo.StrException != null)
                {
                    Page.ClientScript.RegisterStartupScript(GetType(), "", "<script>alert('" + dsinfo.StrException + "')</script>"); return;
                }
                if (dsinfo.Ds.Tables[0].Rows.Count > 0)
                {
                    //年
                    for (int i = 0; i < dsinfo.Ds.Tables[0].Rows.Count; i++)
                    {
                        // Several rows can share a year, so a year is added only if ddlYear1 lacks
                        // it; both lists are always extended together and hold the same items.
                        if (ddlYear1.Items.FindByText(dsinfo.Ds.Tables[0].Rows[i]["evaluationdate"].ToString()) == null)
                        {
                            ddlYear1.Items.Add(dsinfo.Ds.Tables[0].Rows[i]["evaluationdate"].ToString());
                            ddlYear2.Items.Add(dsinfo.Ds.Tables[0].Rows[i]["evaluationdate"].ToString());
                        }
                    }
                    // Preselects the largest evaluationdate for both ends of the range, so the
                    // first query covers a single year.
                    ddlYear1.Text = dsinfo.Ds.Tables[0].Compute("max(evaluationdate)", "").ToString();
                    ddlYear2.Text = ddlYear1.Text;
                    dsinfo = KHSystemBll.SelectEvaluationDateYear(ddlYear1.Text, "锁");
                    if (dsinfo.StrException != null)
                    {
                        Page.ClientScript.RegisterStartupScript(GetType(), "", "<script>alert('" + dsinfo.StrException + "')</script>"); return;
                    }
                }
                else { lbRowscountview.Text = "没有数据"; return; }
            }
        }


        protected void TijiaoClick(object sender, EventArgs e)
        {
            ViewList();
        }
        protected void GridView1RowDataBound(object sender, GridViewRowEventArgs e)
        {
            // Only data rows get hover handlers; each saves its background in the browser global c
            // and restores it on mouseout.
            if (e.Row.RowType == DataControlRowType.DataRow)
            {
                e.Row.Attributes.Add("onmouseover", "c=this.style.backgroundColor;this.style.backgroundColor='#99CCFF'");
                e.Row.Attributes.Add("onmouseout", "this.style.backgroundColor=c");
            }
        }

        //显示列表
        void ViewList()
        {
            // Without a session Mg the user is redirected to the root page; the cast below expects
            // an Mg in Session["mg"].
            if (Session["mg"] == null) { Response.Redirect("/Default.aspx"); }
            mg = (GARTATRO.Model.Mg)Session["mg"];

            try
            {
                // Non-numeric dropdown text lands in the catch, which alerts and stops before any
                // query runs.
                nEvaluationdate1 = Convert.ToInt32(ddlYear1.Text, mg.Cu());
                nEvaluationdate2 = Convert.ToInt32(ddlYear2.Text, mg.Cu());
            }
            catch
            {
                Page.ClientScript.RegisterStartupScript(GetType(), "", "<script>alert('考核周期数据格式不正确。')</script>"); return;
            }

            // Staff rows are filtered by MgId, both years and the selected radio value;
            // BtToExcelClick and KhPrint's default path use the same call.
            dsinfo = evaluationBLL.SelectEvaluationStaff(mg.MgId, nEvaluationdate1, nEvaluationdate2,RadioButtonList1.SelectedItem.Value);
            if (dsinfo.StrException != null)
            {
                Page.ClientScript.RegisterStartupScript(GetType(), "", "<script>alert('" + dsinfo.StrException + "')</script>"); return;
            }
            else
            {
                lbRowscountview.Text = "共查到 " + dsinfo.Ds.Tables[0].Rows.Count.ToString(mg.Cu()) + " 行数据。";

                ds = dsinfo.Ds;
                // With no rows the panel is hidden and the grid is rebound to null, so rows from
                // an earlier query disappear.
                if (ds.Tables[0].Rows.Count > 0)
                {
                    GridView1.DataSource = ds;
                    GridView1.DataBind();

                    plOutput.Visible = true;
                }
                else { plOutput.Visible = false; GridView1.DataSource = null; GridView1.DataBind(); }
            }

            // Reached only after the staff query succeeded; an error here keeps the grid just
            // bound but skips the summary.
            dsinfo = evaluationBLL.SelectEvaluationTongji(mg.MgId, nEvaluationdate1, nEvaluationdate2,RadioButtonList1.SelectedItem.Value);
            if (dsinfo.StrException != null)
            {
                Page.ClientScript.RegisterStartupScript(GetType(), "", "<script>alert('" + dsinfo.StrException + "')</script>"); return;
            }
            else
            {
                // The tongji table holds one grade per column with its count in row 0, so a table
                // with columns must also have a row. Example: columns A and B with counts 3 and 5
                // give points (A,3) and (B,5), labelled A：37.5% and B：62.5%.
                if (dsinfo.Ds.Tables["tongji"].Columns.Count > 0)
                {
					tongji.Visible=true;
                    string[] s = new string[dsinfo.Ds.Tables["tongji"].Columns.Count];
                    for (int i = 0; i < dsinfo.Ds.Tables["tongji"].Columns.Count; i++)
                    {
                        s[i] = dsinfo.Ds.Tables["tongji"].Columns[i].ColumnName;
                    }
                    int[] y = new int[dsinfo.Ds.Tables["tongji"].Columns.Count];
                    for (int i = 0; i < dsinfo.Ds.Tables["tongji"].Columns.Count; i++)
                    {
                        y[i] = Convert.ToInt32(dsinfo.Ds.Tables["tongji"].Rows[0][i].ToString(), mg.Cu());
                    }
                    Chart1.Series["Series1"].Points.DataBindXY(s, y);
                    Chart1.Series[0].Label = "#AXISLABEL：#PERCENT ";
                    Chart1.ChartAreas["ChartArea1"].Area3DStyle.Enable3D = true;			
					var o= new StringBuilder();
                    for (int i = 0; i < dsinfo.Ds.Tables["tongji"].Columns.Count; i++)
                    {
                        // One line per grade with its count, joined by HTML breaks, goes into the
                        // rank cell.
                        o.Append("等第" + dsinfo.Ds.Tables["tongji"].Columns[i].ColumnName + "共有" + dsinfo.Ds.Tables["tongji"].Rows[0][i].ToString() + "人次。</br>");
                    }
                    rank.InnerHtml = o.ToString();
                }
                else
                {
                    // No grade columns means nothing to chart, so the summary block is hidden and
                    // its text cleared.
                    tongji.Visible=false;
                    rank.InnerHtml="";
                }
            }
        }

        protected void BtPrintViewClick(object sender, EventArgs e)
        {
            try
            {
                // This handler does not load Session["mg"], so Cu() here comes from the field's
                // default Mg.
                nEvaluationdate1 = Convert.ToInt32(ddlYear1.Text, mg.Cu());
                nEvaluationdate2 = Convert.ToInt32(ddlYear2.Text, mg.Cu());
            }
            catch
            {
                Page.ClientScript.RegisterStartupScript(GetType(), "", "<script>alert('考核周期数据格式不正确。')</script>"); return;
            }		
			// Server.Transfer runs KhPrint.aspx inside this request; no dep key is sent, so it
			// takes its MgId-based staff path.
			Server.Transfer("KhPrint.aspx?strDate1=" + nEvaluationdate1.ToString(mg.Cu()) + "&strDate2=" + nEvaluationdate2.ToString(mg.Cu())+"&L="+RadioButtonList1.SelectedItem.Value);
        }

        protected void BtToExcelClick(object sender, EventArgs e)
        {
            if (Session["mg"] == null) { Response.Redirect("/Default.aspx"); }
            mg = (GARTATRO.Model.Mg)Session["mg"];

            try
            {
                nEvaluationdate1 = Convert.ToInt32(ddlYear1.Text.Trim(), mg.Cu());
                nEvaluationdate2 = Convert.ToInt32(ddlYear2.Text.Trim(), mg.Cu());
            }
            catch
            {
                Page.ClientScript.RegisterStartupScript(GetType(), "", "<script>alert('考核周期数据格式不正确。')</script>"); return;
            }	
            

            // The grid's DataSet is not kept between postbacks, so the staff query is repeated; on
            // an error nothing is exported and no message appears.
            dsinfo = evaluationBLL.SelectEvaluationStaff(mg.MgId, nEvaluationdate1, nEvaluationdate2,RadioButtonList1.SelectedItem.Value);
            if (dsinfo.StrException == null)
            {
                LsC.DtToExcel(dsinfo.Ds.Tables[0], Page);
            }

        }
        protected void GridView1RowCreated1(object sender, GridViewRowEventArgs e)
        {
		    e.Row.Style.Add("word-break","overflow-wrap");
            // Integer division splits the width evenly: 6 cells get width:16% each, totalling 96%;
            // a row with zero cells would throw DivideByZeroException.
            int num = 100 / e.Row.Cells.Count;
            for (int i = 0; i < e.Row.Cells.Count; i++)//每一行的列数,为 e.Row.Cells.Count  
            {
                e.Row.Cells[i].Attributes.Add("style", "width:" + num.ToString(mg.Cu()) + "%");//这样的话,一行的指定所有列被填满屏幕的%100  
            }
        }
		protected void GridView1RowCreated(object sender, GridViewRowEventArgs e)
        {
			// Hides the second cell of every row, header included, so each row needs at least two
			// cells.
			e.Row.Cells[1].Visible=false;            
        }
    }
}
