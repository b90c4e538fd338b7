/*
 * Lists warehousing records by audit status, shows one record's details, and lets a user with a
 * checker grade set the audit result for one record or for every ticked row. On first load a
 * session user is required, the checker grade decides whether the main panel plZong is made
 * visible, and gvshow binds the grid. The single and batch audit handlers end by calling gvshow
 * again, which also hides the detail panel. Between postbacks the selected record id is kept in
 * lbId and the picture file name in imgBt.AlternateText. Updates go through auditchecked, which
 * changes only records still marked "未审核".
 */
using System;
using System.Web;
using System.Web.UI;
using System.Web.UI.WebControls;

namespace Web.sb.show
{
    public partial class warehousing_checked : System.Web.UI.Page
    {
        SB.BLL.SB_System sb_systemBLL=new SB.BLL.SB_System();
        GARTATRO.Model.datasetinfo dsinfo=new GARTATRO.Model.datasetinfo();
        SB.BLL.SB_warehousing warehousingBLL=new SB.BLL.SB_warehousing();
        GARTATRO.BLL.LS_Allowpaging Allowpages = new GARTATRO.BLL.LS_Allowpaging();
        GARTATRO.Model.transitinfo trinfo = new GARTATRO.Model.transitinfo();
        lspublic lspub=new lspublic();
        GARTATRO.Model.mg mg = new GARTATRO.Model.mg();
        /// <summary>
        /// nPage comes from the query string and is 0 when the parameter is absent; strAudited is
        /// the audit-status filter passed to the data layer.
        /// </summary>
        private int nPage; private string strAudited = "";
        /// <summary>
        /// Page name handed to the pager so its links point back to this page.
        /// </summary>
        private string strPageName = "warehousing_checked.aspx";

        protected void Page_Load(object sender, EventArgs e)
        {
            // The permission check and first bind run only on the initial request; postbacks rely
            // on view state and the button handlers.
            if (!Page.IsPostBack)
            {
                //----判断是否能审核设备变动情况-----
                if (Session["mg"] == null) { Response.Redirect("/default.aspx"); }
                // Response.Redirect ends the request when there is no session user, so this cast
                // runs only with a session value.
                mg = (GARTATRO.Model.mg)Session["mg"];
                dsinfo = sb_systemBLL.select_checkergrade(mg.mgid);
                // A failed grade lookup is handled like having no grade: an alert is queued and
                // plZong is not made visible.
                if (dsinfo.strException != null) { Page.ClientScript.RegisterStartupScript(GetType(), "","<script>alert('您没有审核权限。')</script>"); }
                else
                {
                    if (dsinfo.ds.Tables[0].Rows.Count > 0)
                    {
                        // Only the first row of the lookup decides, and only the grades "审核人" or
                        // "审批人" reveal plZong; any other value or an empty result just queues the
                        // alert.
                        if (dsinfo.ds.Tables[0].Rows[0]["checkergrade"].ToString() == "审核人" ||
                            dsinfo.ds.Tables[0].Rows[0]["checkergrade"].ToString() == "审批人")
                        {
                            plZong.Visible = true;
                        }
                        else { Page.ClientScript.RegisterStartupScript(GetType(), "", "<script>alert('您没有审核权限。')</script>"); }
                    }
                    else { Page.ClientScript.RegisterStartupScript(GetType(), "", "<script>alert('您没有审核权限。')</script>"); }
                }
                                
                // The grid is bound whatever the permission result; only plZong's visibility
                // differs.
                gvshow();


            }
        }
        private void gvshow()
        {
            // Default filter for the first visit: Convert.ToInt32 returns 0 for a missing page
            // parameter, so the audited parameter is then ignored.
            strAudited = "未审核";
            nPage = Convert.ToInt32(Request.QueryString["page"],mg.cu());
            if (nPage > 0)
            {
                // From page 1 on, the filter is taken from the pager's audited parameter and
                // URL-decoded twice before use.
                strAudited = Server.UrlDecode(Server.UrlDecode(Request.QueryString["audited"]));
            }
            dsinfo = warehousingBLL.select_Warehousing(strAudited, nPage);
            if (dsinfo.strException != null) { Page.ClientScript.RegisterStartupScript(GetType(), "", "<script>alert('" + dsinfo.strException + "')</script>"); return; }
            // Pager HTML is built only when the total exceeds one page of 20 rows. The filter is
            // appended as audited=...& so that a paged request reads it back through the branch
            // above.
            if (dsinfo.dsrowscount > 20)
            {
                allowpage.InnerHtml = "";
                GARTATRO.Model.allowpaging alp = Allowpages.AllowpageList(dsinfo.dsrowscount, 20, nPage, strPageName, "audited=" + Server.UrlEncode(strAudited) + "&");
                allowpage.InnerHtml = alp.strHtml;

            }
            GridView1.DataSource = dsinfo.ds;
            GridView1.DataBind();
            // The batch-audit table appears only when the current grid page has rows.
            if (GridView1.Rows.Count > 0)
            {
                tb_checdedmore.Visible = true;
            }
            else { tb_checdedmore.Visible = false; }
            // Every rebind closes the detail panel, so after an audit a row has to be selected
            // again.
            Panel1.Visible = false;
        }

        protected void GridView1_SelectedIndexChanging(object sender, GridViewSelectEventArgs e)
        {
            // Cell 1 holds the record id; RowCreated hides it from view, but its text is still
            // read here.
            string strid = GridView1.Rows[e.NewSelectedIndex].Cells[1].Text;
            dsinfo = warehousingBLL.select_Id(strid);
            if (dsinfo.strException != null) { Page.ClientScript.RegisterStartupScript(GetType(), "", "<script>alert('" + dsinfo.strException + "')</script>"); return; }
            // The labels are filled only when the id still matches a record; otherwise the panel
            // is left as it was.
            if (dsinfo.ds.Tables[0].Rows.Count > 0)
            {
                Panel1.Visible = true;
                System.Data.DataTable dt = dsinfo.ds.Tables[0];
                lbId.Text = dt.Rows[0]["id"].ToString();
                lbDevicenumber.Text = dt.Rows[0]["devicenumber"].ToString();
                lbDevicename.Text = dt.Rows[0]["devicename"].ToString();
                lbConfiguration.Text = dt.Rows[0]["configuration"].ToString();
                lbCategories.Text = dt.Rows[0]["categories"].ToString();
                lbSn.Text = dt.Rows[0]["sn"].ToString();
                lbType.Text = dt.Rows[0]["type"].ToString();
                lbTestingdays.Text = dt.Rows[0]["testingdays"].ToString();
                lbTestingtime.Text = dt.Rows[0]["testingtime"].ToString();
                lbUnitprice.Text = dt.Rows[0]["unitprice"].ToString();
                lbUnit.Text = dt.Rows[0]["unit"].ToString();
                lbInitialinventory.Text = dt.Rows[0]["initialinventory"].ToString();
                lbTransactor.Text = dt.Rows[0]["transactor"].ToString();
                lbSupplier.Text = dt.Rows[0]["supplier"].ToString();
                lbInvoice.Text = dt.Rows[0]["invoice"].ToString();
                lbProducers.Text = dt.Rows[0]["producers"].ToString();
                lbWarrantydate.Text = dt.Rows[0]["warrantydate"].ToString();
                lbAuditernumber.Text = dt.Rows[0]["auditernumber"].ToString();
                lbAuditer.Text = dt.Rows[0]["auditer"].ToString();
                lbAudited.Text = dt.Rows[0]["audited"].ToString();
                lbManager.Text = dt.Rows[0]["manager"].ToString();
                lbIntostoragetime.Text = dt.Rows[0]["intostoragetime"].ToString();
                lbLocation.Text = dt.Rows[0]["location"].ToString();
                lbState.Text = dt.Rows[0]["state"].ToString();
                // The picture file name is stored in AlternateText so imgBt_Click can rebuild the
                // large-image path on a later postback. The thumbnail itself is served through
                // /share/img.aspx from the sb\s\ folder under filemappath().
                string strpicurl = dt.Rows[0]["picurl"].ToString().Trim();
                if (!string.IsNullOrWhiteSpace(strpicurl))
                {
                    imgBt.Visible = true;
                    imgBt.ImageUrl = "/share/img.aspx?imgurl=" + Server.UrlEncode(lspub.filemappath() + "sb\\s\\" + strpicurl);
                    imgBt.AlternateText = strpicurl;
                }
                else { imgBt.Visible = false; imgBt.ImageUrl = ""; imgBt.AlternateText = strpicurl; }                

            }
        }

        protected void btTijiao_Click(object sender, EventArgs e)
        {
            // Audits the record shown in the detail panel with the choice from rblAudited, then
            // rebinds (which hides the panel) and clears lbId.
            auditchecked(lbId.Text,rblAudited.Text);
            gvshow();
            lbId.Text = "";
        }

        protected void GridView1_RowDataBound(object sender, GridViewRowEventArgs e)
        {
            if (e.Row.RowType == DataControlRowType.DataRow)
            {
                // Hover highlight: the row's previous background is saved in the page-global
                // script variable c and restored on mouseout.
                e.Row.Attributes.Add("onmouseover", "c=this.style.backgroundColor;this.style.backgroundColor='#99CCFF'");
                e.Row.Attributes.Add("onmouseout", "this.style.backgroundColor=c");
            }
        }

        protected void btNoPass_Click(object sender, EventArgs e)
        {
            // Hands the request to the page that lists records whose audit did not pass.
            Server.Transfer("warehousing_nopass_checked.aspx");
        }

        protected void GridView1_RowCreated(object sender, GridViewRowEventArgs e)
        {
            // Runs for header, data and footer rows alike, so the id column is hidden everywhere
            // while its value stays readable on the server.
            e.Row.Cells[1].Visible = false;
        }

        protected void CheckBox2_CheckedChanged(object sender, EventArgs e)
        {
            // Header box CheckBox2 sets or clears CheckBox1 in every row of the current grid page
            // only; rows on other pages are not touched.
            if (((CheckBox)GridView1.HeaderRow.FindControl("CheckBox2")).Checked)
            {
                for (int i = 0; i < GridView1.Rows.Count; i++)
                {
                    ((CheckBox)GridView1.Rows[i].FindControl("CheckBox1")).Checked = true;                    
                }
            }
            else
            {
                for (int i = 0; i < GridView1.Rows.Count; i++)
                {
                    ((CheckBox)GridView1.Rows[i].FindControl("CheckBox1")).Checked = false;                    
                }
            }
        }

        protected void btChecked_Click(object sender, EventArgs e)
        {
            // Each ticked row is audited with the shared choice from rblAudited_more, one
            // data-layer round trip per row, and the grid is rebound once at the end.
            for (int i = 0; i < GridView1.Rows.Count; i++)
            {
                if (((CheckBox)GridView1.Rows[i].FindControl("CheckBox1")).Checked)
                {
                    auditchecked(GridView1.Rows[i].Cells[1].Text.Trim(), rblAudited_more.Text);
                }
            }
            gvshow();
        }
        /// <summary>
        /// audit checked
        /// </summary>
        /// <param name="strId"></param>
        /// <param name="strAudited"></param>
        private void auditchecked(string strId, string strAudited)
        {
            // The session is checked again here because this runs on postbacks, and mg must be set
            // before its login and name are written as the auditor.
            if (Session["mg"] == null) { Response.Redirect("/default.aspx"); }
            mg = (GARTATRO.Model.mg)Session["mg"];
            dsinfo = warehousingBLL.select_Id(strId);
            // Every alert on this page registers with the same type and an empty key, and
            // ClientScriptManager emits only the first script per key, so in a batch only the
            // first error reaches the browser.
            if (dsinfo.strException != null) { Page.ClientScript.RegisterStartupScript(GetType(), "", "<script>alert('" + dsinfo.strException + "')</script>"); return; }
            // Re-reading the record prevents a double audit: only a record still "未审核" is updated,
            // so an already audited or missing id is skipped without any message.
            if (dsinfo.ds.Tables[0].Rows.Count > 0 && dsinfo.ds.Tables[0].Rows[0]["audited"].ToString() == "未审核")
            {
                trinfo = warehousingBLL.updateWarehousing(strId, mg.mglogin,mg.mgname, strAudited);
                if (trinfo.strException != null) { Page.ClientScript.RegisterStartupScript(GetType(), "", "<script>alert('" + trinfo.strException + "')</script>"); return; }

            }
        }

        protected void imgBt_Click(object sender, ImageClickEventArgs e)
        {
            // Opens the large image from the sb\l\ folder in a new window, using the file name the
            // selection handler saved in AlternateText.
            string strUrl = "/share/imgshow.aspx?imgurl=" + Server.UrlEncode(lspub.filemappath() + "sb\\l\\" + imgBt.AlternateText);
            Response.Write("<script>window.open('" + strUrl + "','_blank')</script>");
        }
    }
}
