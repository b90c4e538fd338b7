/*
 * Lists loss reports awaiting first-level review and lets a reviewer open one and record a
 * decision. On the first GET, Page_Load takes the mg session object, reads the page number from
 * the query string, binds the grid through gvshow, and then shows Panel1 only for a checker grade
 * of "审核人" or "审批人". Selecting a grid row loads the full report into labels. The page object and
 * its fields are rebuilt on every request, so those label texts, kept in view state, are what
 * carry the record into btTijiao_Click. A successful update rebinds the grid, clears the labels
 * and hides the form.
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
    public class loss_checked : System.Web.UI.Page
    {
        SB.BLL.SB_Loss lossBLL = new SB.BLL.SB_Loss();
        GARTATRO.BLL.LS_Allowpaging Allowpages = new GARTATRO.BLL.LS_Allowpaging();
        SB.BLL.SB_Lendandreturn sb_LendandreturnBLL = new SB.BLL.SB_Lendandreturn();
       SB.BLL.SB_System sbsystemBLL = new SB.BLL.SB_System();

        /// <summary>
        /// trinfo receives the update result (strException, rowsnum). dsinfo is reused for every
        /// query, so each call overwrites the previous result.
        /// </summary>
        GARTATRO.Model.transitinfo trinfo = new GARTATRO.Model.transitinfo();
        GARTATRO.Model.datasetinfo dsinfo = new GARTATRO.Model.datasetinfo();
        GARTATRO.Model.mg mg = new GARTATRO.Model.mg();


        /// <summary>
        /// Set from the "page" query value in each handler that needs it, and passed by gvshow to
        /// both the query and the pager.
        /// </summary>
        private int nPage;
        private string strPageName = "loss_checked.aspx";

        /// <summary>
        /// Scratch values filled from the labels in btTijiao_Click; they start at 0 or empty on
        /// every request.
        /// </summary>
        private string strDevicenumber = "";
        private int nLendid;
        private int nLossId;
        private int nLossnumber;
        private string strCheckdecided = "";
        private string strChecknote = "";

        protected HtmlHead Head1;
        protected HtmlForm fom;
        protected Panel Panel1;
        protected GridView GridView1;
        protected HtmlTableCell allowpage;
        protected Label lbMessage;
        protected Panel plLossCheck;
        protected Label lbId;
        protected Label lbDevicenumber;
        protected Label lbDevicename;
        protected Label lbCategories;
        protected Label lbType;
        protected Label lbConfiguration;
        protected Label lbLossnumber;
        protected Label lbUnit;
        protected Label lbLosscause;
        protected Label lbLossnote;
        protected Label lbApplicantkinds;
        protected Label lbStaffnumber;
        protected Label lbStaff;
        protected Label lbApplicanttime;
        protected DropDownList ddlManagerdecided;
        protected TextBox tbManagernote0;
        protected Button btTijiao;
        

        protected void Page_Load(object sender, EventArgs e)
        {
            // All setup runs only on the first request; postbacks rely on view state for the grid
            // and labels.
            if (!this.Page.IsPostBack)
            {
                // Response.Redirect ends the response here by default, so the cast below only runs
                // when a session object is present.
                if (Session["mg"] == null) Response.Redirect("/default.aspx");
                mg = (GARTATRO.Model.mg)Session["mg"];
                // A missing "page" query value converts to 0; a non-numeric one throws.
                nPage = Convert.ToInt32(Request.QueryString["page"], mg.cu());
                // gvshow runs before the permission check, so the list is bound whatever the
                // grade; only Panel1 depends on the grade.
                gvshow();
                //--审核权限判定
                dsinfo = sbsystemBLL.select_checkergrade(mg.mgid);
                // A query error is reported as a missing permission and stops here, leaving Panel1
                // as it was.
                if (dsinfo.strException != null)
                {
                    // Every alert on this page uses the same type and an empty key.
                    // ClientScriptManager keeps only the first script registered under a key, so
                    // if gvshow already registered an alert in this request, this one is not
                    // emitted.
                    Page.ClientScript.RegisterStartupScript(GetType(), "", "<script>alert('您没有审核权限。')</script>");
                    return;
                }
                if (dsinfo.ds.Tables[0].Rows.Count > 0)
                {
                    // Either grade passes this first-level check; loss_finalchecked accepts only
                    // "审批人".
                    if (dsinfo.ds.Tables[0].Rows[0]["checkergrade"].ToString() == "审核人" || 
                        dsinfo.ds.Tables[0].Rows[0]["checkergrade"].ToString() =="审批人")
                    {
                        Panel1.Visible = true;
                    }
                    else
                    {
                        Page.ClientScript.RegisterStartupScript(GetType(), "", "<script>alert('您没有审核权限。')</script>");
                    }
                }
                else
                {
                    Page.ClientScript.RegisterStartupScript(GetType(), "", "<script>alert('您没有审核权限。')</script>");
                }

            }
         }


        /// <summary>
        /// Fires when a row's select command is used. The hidden first cell of that row holds the
        /// loss id that select_Loss_id looks up. The panel is shown before the query, so it is
        /// visible even when the query reports an error and returns.
        /// </summary>
        protected void GridView1_SelectedIndexChanging(object sender, GridViewSelectEventArgs e)
        {
            plLossCheck.Visible = true;
            dsinfo = lossBLL.select_Loss_id(Convert.ToInt32(GridView1.Rows[e.NewSelectedIndex].Cells[0].Text, mg.cu()));
            if (dsinfo.strException != null)
            {
                Page.ClientScript.RegisterStartupScript(GetType(), "", "<script>alert('" + dsinfo.strException + "')</script>");
                return;
            }
            // If no row matches, the labels keep whatever text they had.
            if (dsinfo.ds.Tables[0].Rows.Count > 0)
            {
                DataTable dt = dsinfo.ds.Tables[0];
                lbId.Text = dt.Rows[0]["id"].ToString();
                lbDevicenumber.Text = dt.Rows[0]["devicenumber"].ToString();
                lbDevicename.Text = dt.Rows[0]["devicename"].ToString();
                lbType.Text = dt.Rows[0]["type"].ToString();
                lbCategories.Text = dt.Rows[0]["categories"].ToString();
                lbConfiguration.Text = dt.Rows[0]["configuration"].ToString();
                lbLossnumber.Text = dt.Rows[0]["lossnumber"].ToString();
                lbUnit.Text = dt.Rows[0]["unit"].ToString();
                lbLosscause.Text = dt.Rows[0]["losscause"].ToString();
                lbLossnote.Text = dt.Rows[0]["lossnote"].ToString();
                lbApplicantkinds.Text = dt.Rows[0]["applicantkinds"].ToString();
                // lossapplicantid goes into lbStaffnumber, which btTijiao_Click later passes as
                // the staff number for the lend lookup.
                lbStaffnumber.Text = dt.Rows[0]["lossapplicantid"].ToString();
                lbStaff.Text = dt.Rows[0]["lossapplicant"].ToString();
                lbApplicanttime.Text = dt.Rows[0]["applicanttime"].ToString();
            }
       }
        /// <summary>
        /// Handles the reviewer's submit. It re-reads the session object and page number because
        /// fields are reset on each request. It then rebuilds the ids from the labels filled by
        /// GridView1_SelectedIndexChanging.
        /// </summary>
        protected void btTijiao_Click(object sender, EventArgs e)
        {
            if (Session["mg"] == null) Response.Redirect("/default.aspx");
            mg = (GARTATRO.Model.mg)Session["mg"];
            nPage = Convert.ToInt32(Request.QueryString["page"], mg.cu());


            strDevicenumber = lbDevicenumber.Text;
             
            // A blank label, as after resetdevice, leaves nLossnumber at 0 instead of reaching the
            // conversion; the same guard applies to nLossId below.
            if (!string.IsNullOrWhiteSpace(lbLossnumber.Text))
            {
                nLossnumber = Convert.ToInt32(lbLossnumber.Text.Trim(), mg.cu());
            }

            // DropDownList.Text returns the selected item's value.
            strCheckdecided = ddlManagerdecided.Text;
            strChecknote = tbManagernote0.Text;
            String strApplicantkinds = lbApplicantkinds.Text;
            
            if (!string.IsNullOrWhiteSpace(lbId.Text))
            {
                nLossId = Convert.ToInt32(lbId.Text, mg.cu());
            }

            // Finds the "已借" lend record for this staff number and device. An error aborts before
            // the review is saved; otherwise the first row's id goes into nLendid.
            dsinfo = sb_LendandreturnBLL.select_Lend(lbStaffnumber.Text, strDevicenumber,"已借");
            if (dsinfo.strException != null)
            {
                Page.ClientScript.RegisterStartupScript(GetType(), "", "<script>alert('" + dsinfo.strException + "')</script>");

                return;
            }
            if (dsinfo.ds.Tables[0].Rows.Count > 0)
            {
                nLendid = Convert.ToInt32(dsinfo.ds.Tables[0].Rows[0]["id"].ToString(), mg.cu());

            }
            
            // The review is stored by loss id together with mg.mgname, the selected decision and
            // the note.
            trinfo = lossBLL.update_Loss_Checker(mg.mgname, strCheckdecided, strChecknote, nLossId);
            if (trinfo.strException != null)
            {
                Page.ClientScript.RegisterStartupScript(GetType(), "", "<script>alert('" + trinfo.strException + "')</script>");
                return;
            }
            // A rowsnum of 0 produces no message and leaves the form open.
            if (trinfo.rowsnum > 0)
            {
                Page.ClientScript.RegisterStartupScript(this.GetType(), "", "<script>alert('报损操作成功。')</script>");
                // gvshow uses the nPage read above, so the grid stays on the same page.
                gvshow();
                resetdevice();
                plLossCheck.Visible = false;
            }
        }


        /// <summary>
        /// Adds client-side hover highlighting to data rows; the previous color is kept in a script
        /// variable c and restored on mouseout.
        /// </summary>
        protected void GridView1_RowDataBound(object sender, GridViewRowEventArgs e)
        {
            if (e.Row.RowType == DataControlRowType.DataRow)
            {
                e.Row.Attributes.Add("onmouseover", "c=this.style.backgroundColor;this.style.backgroundColor='#99CCFF'");
                e.Row.Attributes.Add("onmouseout", "this.style.backgroundColor=c");    
            }


        }
        /// <summary>
        /// Empties every detail label, so a later submit sees blank ids, and sets the decision list
        /// back to "同意报损".
        /// </summary>
        protected void resetdevice()
        {
            lbId.Text = "";
            lbDevicenumber.Text = "";
            lbDevicename.Text = "";
            lbType.Text = "";
            lbCategories.Text = "";
            lbConfiguration.Text = "";
            lbLossnumber.Text = "";
            lbUnit.Text = "";
            lbLosscause.Text = "";
            lbLossnote.Text = "";
            lbApplicantkinds.Text = "";
            lbStaffnumber.Text = "";
            lbStaff.Text = "";
            lbApplicanttime.Text = "";
            ddlManagerdecided.Text = "同意报损";
        }
        /// <summary>
        /// Binds the current page of reports awaiting review. On an error it alerts and returns
        /// without binding, leaving the grid as it was.
        /// </summary>
        private void gvshow()
        {
            dsinfo = lossBLL.select_Loss_checkdecided(nPage);
            if (dsinfo.strException != null)
            {
                Page.ClientScript.RegisterStartupScript(GetType(), "", "<script>alert('" + dsinfo.strException + "')</script>");
                return;
            }
            // The message is set, but the grid is still bound below, so an empty result shows the
            // message together with an empty grid.
            if (dsinfo.ds.Tables[0].Rows.Count == 0) lbMessage.Text = "没有等审核的报损设备。";
            // The pager is cleared first and rebuilt only when strstaffnum is not blank.
            allowpage.InnerHtml = "";

            if (!string.IsNullOrWhiteSpace(dsinfo.strstaffnum))
            {
                // The row count, the fixed 20, the current page, this page's name and strstaffnum
                // go to AllowpageList, whose strHtml becomes the cell's markup.
                GARTATRO.Model.allowpaging model_allowpaging = Allowpages.AllowpageList(dsinfo.dsrowscount, 20, nPage, strPageName, dsinfo.strstaffnum);
                allowpage.InnerHtml = model_allowpaging.strHtml;
            }
            GridView1.DataSource = dsinfo.ds;
            GridView1.DataBind();
        }


        /// <summary>
        /// Hides the first cell of every row the grid creates, so the id column is not rendered,
        /// while its text can still be read in GridView1_SelectedIndexChanging.
        /// </summary>
        protected void GridView1_RowCreated(object sender, GridViewRowEventArgs e)
        {
            e.Row.Cells[0].Visible = false;
        }
        
    }

}
