/*
 * Shows the session mg's lending records between two dates in GridView1, defaulting on first load
 * to the year ending today. GvShow reloads mg from the session, parses both date boxes and queries
 * SelectLendStaffId. A parse failure alerts and leaves the grid as it was. Row binding shortens
 * long configuration and note texts, keeping the full text in a tooltip.
 */
using GARTATRO.BLL;
using System;
using System.Data;
using System.Web;
using System.Web.UI.WebControls;

namespace Web.sb.show
{
    public partial class SearchLend2 : System.Web.UI.Page
    {
        readonly SB.BLL.SBLendandreturn lendandreturnBLL = new SB.BLL.SBLendandreturn();
        GARTATRO.Model.DataSetInfo dsinfo = new GARTATRO.Model.DataSetInfo();
        GARTATRO.Model.Mg mg = new GARTATRO.Model.Mg();
        protected void Page_Load(object sender, EventArgs e)
        {
            if (!Page.IsPostBack)
            {
                // Both defaults use yyyy-MM-dd, so GvShow can parse them back; the start is one
                // year before the end.
                tbLendtime_End.Text = DateTime.Now.ToString("yyyy-MM-dd", mg.Cu());
                tbLendtime_Star.Text = DateTime.Now.AddYears(-1).ToString("yyyy-MM-dd", mg.Cu());
                GvShow();
            }
        }
        protected void TbSubClick(object sender, EventArgs e)
        {
            GvShow();
        }
        protected void GridView1RowDataBound(object sender, GridViewRowEventArgs e)
        {
            if (e.Row.RowType == DataControlRowType.DataRow)
            {
                e.Row.Attributes.Add("onmouseover", "c=this.style.backgroundColor;this.style.backgroundColor='#99CCFF'");
                e.Row.Attributes.Add("onmouseout", "this.style.backgroundColor=c");
                Label configuration_notv = (Label)e.Row.FindControl("configuration_notv");
                Label configuration_v = (Label)e.Row.FindControl("configuration_v");
                // Only rows holding the configuration_notv label are shortened. A 14-character
                // text shows its first 10 characters plus "..." with the full text as tooltip; 10
                // or fewer show as they are.
                if (configuration_notv != null)
                {
                    if (configuration_notv.Text.Length > 10)
                    {
                        configuration_v.ToolTip = configuration_notv.Text;
                        configuration_v.Text = configuration_notv.Text.Substring(0, 10) + "...";
                    }
                    else
                    {
                        configuration_v.Text = configuration_notv.Text;
                    }
                    // The note columns follow the same 10-character rule.
                    Label shuoming_notv = (Label)e.Row.FindControl("lendnote_notv");
                    Label shuoming_v = (Label)e.Row.FindControl("lendnote_v");
                    if (shuoming_notv.Text.Length > 10)
                    {
                        shuoming_v.ToolTip = shuoming_notv.Text;
                        shuoming_v.Text = shuoming_notv.Text.Substring(0, 10) + "...";
                    }
                    else
                    {
                        shuoming_v.Text = shuoming_notv.Text;
                    }
                }
            }
        }
        private void GvShow()
        {
            if (Session["mg"] == null) Response.Redirect("/Default.aspx");
            mg = (GARTATRO.Model.Mg)Session["mg"];
            DateTime startTime;
            DateTime endTime;
            try
            {
                startTime = Convert.ToDateTime(tbLendtime_Star.Text.Trim(), mg.Cu());
                endTime = Convert.ToDateTime(tbLendtime_End.Text.Trim(), mg.Cu());
                // The query sits inside the try, so any exception it throws also shows the
                // date-format alert.
                dsinfo = lendandreturnBLL.SelectLendStaffId(mg.MgId, startTime, endTime);
            }
            catch
            {
                Page.ClientScript.RegisterStartupScript(GetType(), "", "<script>alert('输入日期格式不正确')</script>");
                return;
            }
            if (dsinfo.StrException != null)
            {
                Page.ClientScript.RegisterStartupScript(GetType(), "", "<script>alert('" + HttpUtility.JavaScriptStringEncode(dsinfo.StrException) + "')</script>");
                return;
            }
            GridView1.DataSource = dsinfo.Ds;
            GridView1.DataBind();
        }

        protected void GridView1RowCreated(object sender, GridViewRowEventArgs e)
        {
            // Column 0 is hidden, yet it still counts in the width division. With 10 cells, each
            // gets 10%.
            e.Row.Cells[0].Visible = false;
            e.Row.Style.Add("word-break", "overflow-wrap");
            int cellWidth = 100 / e.Row.Cells.Count;
            for (int i = 0; i < e.Row.Cells.Count; i++)
            {
                //设置每列的宽度
                e.Row.Cells[i].Attributes.Add("style", "width:" + cellWidth.ToString(mg.Cu()) + "%");
            }
        }
    }
}
