/*
 * Shows an administrator four queues of pending equipment work: lend requests, get requests,
 * returns in progress, and lent items whose empty-state message calls them overdue. Page_Load
 * checks the session and rank and calls clearPreLend. It then runs each state query and either
 * binds its GridView or hides that panel and shows a message label instead. This happens on every
 * request, postbacks included. Three RowDataBound handlers of identical shape add a hover
 * highlight and shorten long configuration and note text, keeping the full value in a tooltip.
 */
using System;
using System.Web.UI;
using System.Web.UI.WebControls;
using GARTATRO.Model;

namespace Web.sb.admin
{
    public partial class login_overview : Page
    {
        /// <summary>
        /// Reused by all four queries; each assignment replaces the previous result only after it
        /// has been bound.
        /// </summary>
        GARTATRO.Model.datasetinfo dsinfo = new GARTATRO.Model.datasetinfo();
        SB.BLL.SB_Lendandreturn lendandreturnBLL = new SB.BLL.SB_Lendandreturn();
        SB.BLL.SB_Get getBLL = new SB.BLL.SB_Get();
        GARTATRO.Model.mg mg = new GARTATRO.Model.mg();
        protected void Page_Load(object sender, EventArgs e)
        {
            // Without a logged-in manager in session, Response.Redirect ends the response here, so
            // the cast below is not reached.
            if (Session["mg"] == null)
            {
                Response.Redirect("/admin/default.aspx");
            }
            mg = (GARTATRO.Model.mg)Session["mg"];
            // Only managers whose mgrank contains either admin rank string continue; others get an
            // alert and their parent frame is sent to the admin main page.
            if (!mg.mgrank.Contains("超级管理员") && !mg.mgrank.Contains("设备管理员"))
            {
                ClientScript.RegisterStartupScript(this.GetType(), "", "<script language=javascript>alert('您没有管理权限。');window.parent.location.href='/navigation/admin/main.aspx'</script>");
                return;
            }
            // Runs before the lend-request query, so whatever it changes in pending lend records
            // is already reflected in that list.
            lendandreturnBLL.clearPreLend();
            dsinfo = GARTATRO.DAL_SQL.OlderInfo.Old(new SB.BLL.SBLendandreturn().SelectLendState("预借"));
            // Each queue follows the same rule: rows are bound to its grid, while an empty result
            // hides the whole panel and shows a message label in its place.
            if (dsinfo.ds.Tables[0].Rows.Count > 0)
            {
                gvPreLend.DataSource = dsinfo.ds;
                gvPreLend.DataBind();
            }
            else {
                pnPreLend.Visible = false;
                lbPreLend.Text = "没有借用申请记录。";
            }
            dsinfo = GARTATRO.DAL_SQL.OlderInfo.Old(new SB.BLL.SBGet().SelectGetState("预领"));
            if (dsinfo.ds.Tables[0].Rows.Count > 0)
            {
                gvpreGet.DataSource = dsinfo.ds;
                gvpreGet.DataBind();
            }
            else
            {
                pnPreGet.Visible = false;
                lbPreGet.Text = "没有领用申请记录。";
            }
            dsinfo = GARTATRO.DAL_SQL.OlderInfo.Old(new SB.BLL.SBLendandreturn().SelectReturnState("待还"));
            if (dsinfo.ds.Tables[0].Rows.Count > 0)
            {
                gvPreReturn.DataSource = dsinfo.ds;
                gvPreReturn.DataBind();
            }
            else
            {
                pnPreReturn.Visible = false;
                lbPreReturn.Text = "没有正在归还中的设备记录。";
            }
            // Queries lent records with a day argument of 0; the empty message describes this
            // queue as overdue and not yet returned.
            dsinfo = GARTATRO.DAL_SQL.OlderInfo.Old(new SB.BLL.SBLendandreturn().SelectLendStateDay("已借", 0));
            if (dsinfo.ds.Tables[0].Rows.Count > 0)
            {
                gvLendexpire.DataSource = dsinfo.ds;
                gvLendexpire.DataBind();
            }
            else
            {
                pnLendexpire.Visible = false;
                lbLendexpire.Text = "没有过期未还的记录。";
            }
        }

        /// <summary>
        /// Runs for each row as gvPreLend binds; the DataRow test leaves header and footer rows
        /// untouched.
        /// </summary>
        protected void gvPreLend_RowDataBound(object sender, GridViewRowEventArgs e)
        {
            if (e.Row.RowType == DataControlRowType.DataRow)
            {
                // The colour before hovering is kept in the page-global script variable c, which
                // onmouseout restores.
                e.Row.Attributes.Add("onmouseover", "c=this.style.backgroundColor;this.style.backgroundColor='#99CCFF'");
                e.Row.Attributes.Add("onmouseout", "this.style.backgroundColor=c");
                // configuration_notv holds the full bound text and configuration_v is what is
                // shown; the null check skips all shortening in rows whose template lacks the
                // hidden label.
                Label lbconfiguration = (Label)e.Row.FindControl("configuration_notv");
                Label lbconfiguration_v = (Label)e.Row.FindControl("configuration_v");
                if (lbconfiguration != null)
                {
                    // Text over 10 characters is cut: a 14-character value shows its first 10
                    // characters plus "..." and keeps all 14 in the tooltip, while 10 or fewer
                    // characters are copied unchanged.
                    if (lbconfiguration.Text.Length > 10)
                    {
                        lbconfiguration_v.ToolTip = lbconfiguration.Text;
                        lbconfiguration_v.Text = lbconfiguration.Text.Substring(0, 10) + "...";
                    }
                    else{
                        lbconfiguration_v.Text = lbconfiguration.Text;
                    }

                    // The note pair follows the same 10-character rule and is only processed when
                    // the configuration label exists.
                    Label lbnote = (Label)e.Row.FindControl("lendnote_notv");
                    Label lbnote_v = (Label)e.Row.FindControl("lendnote_v");
                    if (lbnote.Text.Length > 10)
                    {
                        lbnote_v.ToolTip = lbnote.Text;
                        lbnote_v.Text = lbnote.Text.Substring(0, 10) + "...";
                    }
                    else
                    {
                        lbnote_v.Text = lbnote.Text;
                    }
                }
            }
        }

        /// <summary>
        /// Same row formatting as the lend-request grid, including the lendnote_ control names,
        /// applied to the get-request grid.
        /// </summary>
        protected void gvpreGet_RowDataBound(object sender, GridViewRowEventArgs e)
        {
            if (e.Row.RowType == DataControlRowType.DataRow)
            {
                e.Row.Attributes.Add("onmouseover", "c=this.style.backgroundColor;this.style.backgroundColor='#99CCFF'");
                e.Row.Attributes.Add("onmouseout", "this.style.backgroundColor=c");
                Label lbconfiguration = (Label)e.Row.FindControl("configuration_notv");
                Label lbconfiguration_v = (Label)e.Row.FindControl("configuration_v");
                if (lbconfiguration != null)
                {
                    if (lbconfiguration.Text.Length > 10)
                    {
                        lbconfiguration_v.ToolTip = lbconfiguration.Text;
                        lbconfiguration_v.Text = lbconfiguration.Text.Substring(0, 10) + "...";
                    }
                    else
                    {
                        lbconfiguration_v.Text = lbconfiguration.Text;
                    }

                    Label lbnote = (Label)e.Row.FindControl("lendnote_notv");
                    Label lbnote_v = (Label)e.Row.FindControl("lendnote_v");
                    if (lbnote.Text.Length > 10)
                    {
                        lbnote_v.ToolTip = lbnote.Text;
                        lbnote_v.Text = lbnote.Text.Substring(0, 10) + "...";
                    }
                    else
                    {
                        lbnote_v.Text = lbnote.Text;
                    }
                }
            }
        }

        /// <summary>
        /// Same row formatting again, applied to the returns-in-progress grid.
        /// </summary>
        protected void gvPreReturn_RowDataBound(object sender, GridViewRowEventArgs e)
        {
            if (e.Row.RowType == DataControlRowType.DataRow)
            {
                e.Row.Attributes.Add("onmouseover", "c=this.style.backgroundColor;this.style.backgroundColor='#99CCFF'");
                e.Row.Attributes.Add("onmouseout", "this.style.backgroundColor=c");
                Label lbconfiguration = (Label)e.Row.FindControl("configuration_notv");
                Label lbconfiguration_v = (Label)e.Row.FindControl("configuration_v");
                if (lbconfiguration != null)
                {
                    if (lbconfiguration.Text.Length > 10)
                    {
                        lbconfiguration_v.ToolTip = lbconfiguration.Text;
                        lbconfiguration_v.Text = lbconfiguration.Text.Substring(0, 10) + "...";
                    }
                    else
                    {
                        lbconfiguration_v.Text = lbconfiguration.Text;
                    }

                    Label lbnote = (Label)e.Row.FindControl("lendnote_notv");
                    Label lbnote_v = (Label)e.Row.FindControl("lendnote_v");
                    if (lbnote.Text.Length > 10)
                    {
                        lbnote_v.ToolTip = lbnote.Text;
                        lbnote_v.Text = lbnote.Text.Substring(0, 10) + "...";
                    }
                    else
                    {
                        lbnote_v.Text = lbnote.Text;
                    }
                }
            }
        }
    }
}
