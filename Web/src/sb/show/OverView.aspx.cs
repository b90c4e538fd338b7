/*
 * Builds a dashboard of the signed-in user's pending items in four grids, one per status queried
 * from the lending and claiming business objects. Page_Load runs on every request, not only the
 * first, calling ClearPreLend and then the four queries in a fixed order. An error on any query
 * shows an alert and returns, leaving the later grids unbound. GV_RowDataBound shortens long
 * configuration and note text for display, and GvPreLendRowCreated spreads column widths evenly.
 */
using System;
using System.Data;
using System.Web;
using GARTATRO.Model;
using SB.BLL;

namespace Web.sb.show
{
    public partial class OverView : System.Web.UI.Page
    {
        readonly SBLendandreturn sb_lendandreturnBLL = new SBLendandreturn();
        readonly SBGet sb_getBLL = new SBGet();
        DataSetInfo dsinfo = new DataSetInfo();
        Mg mg = new Mg();
        protected void Page_Load(object sender, EventArgs e)
        {
            // Response.Redirect ends the response, so the cast below runs only when a session
            // value exists.
            if (Session["mg"] == null)
            {
                Response.Redirect("/Default.aspx");
            }
            mg = (Mg)Session["mg"];
            // ClearPreLend runs before the first query on each load, so the 预借 grid is read after
            // it has acted.
            sb_lendandreturnBLL.ClearPreLend();
            dsinfo = sb_lendandreturnBLL.SelectLendState(10, "预借", mg.MgId);
            if (dsinfo.StrException != null)
            {
                Page.ClientScript.RegisterStartupScript(GetType(), "", "<script>alert('" + HttpUtility.JavaScriptStringEncode(dsinfo.StrException) + "')</script>");
                return;
            }
            // An empty result hides the section's panel and puts a message in its label, but the
            // empty set is still bound. The same pattern repeats for each of the four sections.
            if (dsinfo.Ds.Tables[0].Rows.Count == 0)
            {
                plPreLend.Visible = false;
                lbPreLend.Text = "没有预借设备。";
            }
            gvPreLend.DataSource = dsinfo.Ds;
            gvPreLend.DataBind();

            dsinfo = sb_getBLL.SelectGetState(10, "预领", mg.MgId);
            if (dsinfo.StrException != null)
            {
                Page.ClientScript.RegisterStartupScript(GetType(), "", "<script>alert('" + HttpUtility.JavaScriptStringEncode(dsinfo.StrException) + "')</script>");
                return;
            }
            if (dsinfo.Ds.Tables[0].Rows.Count == 0)
            {
                plPreGet.Visible = false;
                lbPreGet.Text = "没有预领设备。";
            }
            gvPreGet.DataSource = dsinfo.Ds;
            gvPreGet.DataBind();

            // The extra 0 argument is passed as it stands; PreGet makes the identical
            // SelectLendStateDay call for its overdue check.
            dsinfo = sb_lendandreturnBLL.SelectLendStateDay(10, "已借", 0, mg.MgId);
            if (dsinfo.StrException != null)
            {
                Page.ClientScript.RegisterStartupScript(GetType(), "", "<script>alert('" + HttpUtility.JavaScriptStringEncode(dsinfo.StrException) + "')</script>");
                return;
            }
            if (dsinfo.Ds.Tables[0].Rows.Count == 0)
            {
                plLendexpire.Visible = false;
                lbLendexpire.Text = "没有到期的设备。";
            }
            gvLendexpire.DataSource = dsinfo.Ds;
            gvLendexpire.DataBind();

            dsinfo = sb_lendandreturnBLL.SelectReturnState(10, "待还", mg.MgId);
            if (dsinfo.StrException != null)
            {
                Page.ClientScript.RegisterStartupScript(GetType(), "", "<script>alert('" + HttpUtility.JavaScriptStringEncode(dsinfo.StrException) + "')</script>");
                return;
            }
            if (dsinfo.Ds.Tables[0].Rows.Count == 0)
            {
                plPreReturn.Visible = false;
                lbPreReturn.Text = "没在正在归还中的设备。";
            }
            gvPreReturn.DataSource = dsinfo.Ds;
            gvPreReturn.DataBind();
        }
        protected void GV_RowDataBound(object sender, System.Web.UI.WebControls.GridViewRowEventArgs e)
        {
            //如果是绑定数据行 
            if (e.Row.RowType == System.Web.UI.WebControls.DataControlRowType.DataRow)
            {
                e.Row.Attributes.Add("onmouseover", "c=this.style.backgroundColor;this.style.backgroundColor='#99CCFF'");
                e.Row.Attributes.Add("onmouseout", "this.style.backgroundColor=c");
                System.Web.UI.WebControls.Label configuration_notv = (System.Web.UI.WebControls.Label)e.Row.FindControl("configuration_notv");
                System.Web.UI.WebControls.Label configuration_v = (System.Web.UI.WebControls.Label)e.Row.FindControl("configuration_v");
                // Only grids whose template holds configuration_notv are processed. Any such
                // template must also hold configuration_v, lendnote_notv and lendnote_v, because
                // those lookups are used without null checks.
                if (configuration_notv != null)
                {
                    // Text over 10 characters is cut to its first 10 plus "...", with the full
                    // text in the tooltip: a 14-character value shows 10 characters and the
                    // ellipsis, while a 10-character value is shown unchanged.
                    if (configuration_notv.Text.Length > 10)
                    {
                        configuration_v.ToolTip = configuration_notv.Text;
                        configuration_v.Text = configuration_notv.Text.Substring(0, 10) + "...";
                    }
                    else
                    {
                        configuration_v.Text = configuration_notv.Text;
                    }
                    System.Web.UI.WebControls.Label lendnote_notv = (System.Web.UI.WebControls.Label)e.Row.FindControl("lendnote_notv");
                    System.Web.UI.WebControls.Label lendnote_v = (System.Web.UI.WebControls.Label)e.Row.FindControl("lendnote_v");
                    if (lendnote_notv.Text.Length > 10)
                    {
                        lendnote_v.ToolTip = lendnote_notv.Text;
                        lendnote_v.Text = lendnote_notv.Text.Substring(0, 10) + "...";
                    }
                    else
                    {
                        lendnote_v.Text = lendnote_notv.Text;
                    }
                }
            }
        }

        protected void GvPreLendRowCreated(object sender, System.Web.UI.WebControls.GridViewRowEventArgs e)
        {
            e.Row.Style.Add("word-break", "overflow-wrap");
            // Every cell, header rows included, gets an equal integer share: 8 cells give 100 / 8
            // = 12, so each gets width:12%.
            int cellmun = 100 / e.Row.Cells.Count;
            for (int i = 0; i < e.Row.Cells.Count; i++)
            {
                // mg is whatever the field holds at this point: the session value if Page_Load has
                // already cast it in this request, otherwise the instance created with the page.
                e.Row.Cells[i].Attributes.Add("style", "width:" + cellmun.ToString(mg.Cu()) + "%");
            }
        }
    }
}
