/*
 * Builds a status summary of lends and collections for mg.mgid, rebuilt on every request because
 * Page_Load has no postback check. It first calls clearPreLend, then fills four grids in order:
 * "预借" lends, "预领" collections, "已借" lends via select_Lend_StateDay, and "待还" returns, each call
 * passing 10 and mg.mgid. An empty result hides that section's panel and sets its label, but the
 * grid is still bound. GV_RowDataBound shortens long configuration and lend-note texts in grid
 * rows.
 */
using System;
using System.Data;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.HtmlControls;
using System.Web.UI.WebControls;


using System.Data.SqlClient;
using System.Security.Cryptography;

namespace Web.sb.show
{
    public class overview : System.Web.UI.Page
    {
        SB.BLL.SB_Lendandreturn sb_lendandreturnBLL = new SB.BLL.SB_Lendandreturn();
        SB.BLL.SB_Get sb_getBLL = new SB.BLL.SB_Get();

        /// <summary>
        /// Reused for all four queries; each assignment replaces the previous section's data.
        /// </summary>
        GARTATRO.Model.datasetinfo dsinfo = new GARTATRO.Model.datasetinfo();
        GARTATRO.Model.mg mg = new GARTATRO.Model.mg();

        protected HtmlHead Head1;
        protected HtmlForm fom;
        protected Panel plPreLend;
        protected GridView gvPreLend;
        protected Panel plPreGet;
        protected GridView gvPreGet;
        protected Panel plPreReturn;
        protected GridView gvPreReturn;
        protected Panel plLendexpire;
        protected GridView gvLendexpire;
        protected Label lbPreLend;
        protected Label lbPreGet;
        protected Label lbPreReturn;
        protected Label lbLendexpire;

        /// <summary>
        /// Any query error alerts and returns, so the later sections are neither checked nor bound
        /// in that request.
        /// </summary>
        protected void Page_Load(object sender, EventArgs e)
        {
            // Redirect ends the response by default, so the cast below only runs with a session
            // object.
            if (Session["mg"] == null) Response.Redirect("/default.aspx");
            mg = (GARTATRO.Model.mg)Session["mg"];

            //--预借单超期10天销毁
            sb_lendandreturnBLL.clearPreLend();

            //---预借情况
            dsinfo = sb_lendandreturnBLL.select_Lend_State(10, "预借", mg.mgid);
            if (dsinfo.strException != null)
            {
                Page.ClientScript.RegisterStartupScript(GetType(), "", "<script>alert('" + dsinfo.strException + "')</script>");
                return;
            }
            // On an empty result the panel is hidden and the label explains why; binding still
            // follows.
            if (dsinfo.ds.Tables[0].Rows.Count == 0)
            {
                plPreLend.Visible = false;
                lbPreLend.Text = "没有预借设备。";
            }
            gvPreLend.DataSource = dsinfo.ds;
            gvPreLend.DataBind();

            //--待领情况
            dsinfo = sb_getBLL.select_Get_State(10, "预领", mg.mgid);
            if (dsinfo.strException != null)
            {
                Page.ClientScript.RegisterStartupScript(GetType(), "", "<script>alert('" + dsinfo.strException + "')</script>");
                return;
            }
            if (dsinfo.ds.Tables[0].Rows.Count == 0)
            {
                plPreGet.Visible = false;
                lbPreGet.Text = "没有预领设备。";
            }
            gvPreGet.DataSource = dsinfo.ds;
            gvPreGet.DataBind();

            //---到期设备
            dsinfo = sb_lendandreturnBLL.select_Lend_StateDay(10, "已借", 0, mg.mgid);
            if (dsinfo.strException != null)
            {
                Page.ClientScript.RegisterStartupScript(GetType(), "", "<script>alert('" + dsinfo.strException + "')</script>");
                return;
            }
            if (dsinfo.ds.Tables[0].Rows.Count == 0)
            {
                plLendexpire.Visible = false;
                lbLendexpire.Text = "没有到期的设备。";
            }
            gvLendexpire.DataSource = dsinfo.ds;
            gvLendexpire.DataBind();

            //--待归还
            dsinfo = sb_lendandreturnBLL.select_Return_State(10, "待还", mg.mgid);
            if (dsinfo.strException != null)
            {
                Page.ClientScript.RegisterStartupScript(GetType(), "", "<script>alert('" + dsinfo.strException + "')</script>");
                return;
            }
            if (dsinfo.ds.Tables[0].Rows.Count == 0)
            {
                plPreReturn.Visible = false;
                lbPreReturn.Text = "没在正在归还中的设备。";
            }
            gvPreReturn.DataSource = dsinfo.ds;
            gvPreReturn.DataBind();
        }
        /// <summary>
        /// Shared RowDataBound handler. Truncation runs only for grids whose row template holds a
        /// configuration_notv label.
        /// </summary>
        protected void GV_RowDataBound(object sender, GridViewRowEventArgs e)
        {
            if (e.Row.RowType == DataControlRowType.DataRow)
            {
                e.Row.Attributes.Add("onmouseover", "c=this.style.backgroundColor;this.style.backgroundColor='#99CCFF'");
                e.Row.Attributes.Add("onmouseout", "this.style.backgroundColor=c");


                //--数据
                Label lb_notv = (Label)e.Row.FindControl("configuration_notv");
                Label lb_v = (Label)e.Row.FindControl("configuration_v");
                if (lb_notv != null)
                {
                    // Texts longer than 10 characters are cut: a 14-character text shows its first
                    // 10 characters plus "..." and keeps the full text as the tooltip, while a
                    // text of exactly 10 characters is copied unchanged.
                    if (lb_notv.Text.Length > 10)
                    {
                        lb_v.ToolTip = lb_notv.Text;
                        lb_v.Text = lb_notv.Text.Substring(0, 10) + "...";
                    }
                    else
                    {
                        lb_v.Text = lb_notv.Text;
                    }

                    // The lendnote pair is looked up only inside this branch, so it is handled
                    // only in grids that also have configuration_notv.
                    lb_notv = (Label)e.Row.FindControl("lendnote_notv");
                    lb_v = (Label)e.Row.FindControl("lendnote_v");
                    if (lb_notv.Text.Length > 10)
                    {
                        lb_v.ToolTip = lb_notv.Text;
                        lb_v.Text = lb_notv.Text.Substring(0, 10) + "...";
                    }
                    else
                    {
                        lb_v.Text = lb_notv.Text;
                    }
                }

            }
 
        }

      
    }
}
