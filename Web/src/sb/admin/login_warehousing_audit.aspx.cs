/*
 * Shows warehousing records for audit to users whose rank contains the super-admin role string, 20
 * per page. gvshow loads records filtered by audit status, builds pager HTML when there are more
 * than 20, and binds GridView1. Selecting a row fills Panel1 with that record's details and
 * picture. Audits go through auditchecked, for the panel's record (btTijiao_Click) or for each
 * checked row (btChecked_Click), and then gvshow reloads the list. auditchecked re-reads the
 * record and updates it only if it is still marked unaudited.
 */
using System;
using System.Data;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using System.Web.UI.HtmlControls;

namespace Web.sb.admin
{
    public class login_warehousing_audit : System.Web.UI.Page
    {
        protected HtmlHead Head1;
        protected HtmlForm form1;
        protected Label lbMessage;
        protected GridView GridView1;
        protected HtmlTableCell allowpage;
        protected HtmlTable tb_checdedmore;
        protected RadioButtonList rblAudited_more;
        protected Button btCheck;
        protected Button btNoPass;
        protected Panel Panel1;
        protected Label lbDevicename;
        protected Label lbDevicenumber;
        protected Label lbCategories;
        protected ImageButton imgBt;
        protected Label lbConfiguration;
        protected Label lbInitialinventory;
        protected Label lbUnit;
        protected Label lbSn;
        protected Label lbType;
        protected Label lbTestingdays;
        protected Label lbTestingtime;
        protected Label lbUnitprice;
        protected Label lbManager;
        protected Label lbIntostoragetime;
        protected Label lbTransactor;
        protected Label lbSupplier;
        protected Label lbInvoice;
        protected Label lbAcountingdocumentsid;
        protected Label lbProducers;
        protected Label lbWarrantydate;
        protected Label lbAuditernumber;
        protected Label lbAuditer;
        protected Label lbAudited;
        protected Label lbState;
        protected Label lbLocation;
        protected RadioButtonList rblAudited;
        protected Button btTijiao;
        protected Label lbId;

        GARTATRO.Model.datasetinfo dsinfo = new GARTATRO.Model.datasetinfo();
        SB.BLL.SB_warehousing warehousingBLL = new SB.BLL.SB_warehousing();
        GARTATRO.BLL.LS_Allowpaging Allowpages = new GARTATRO.BLL.LS_Allowpaging();
        GARTATRO.Model.transitinfo trinfo = new GARTATRO.Model.transitinfo();
        GARTATRO.Model.mg mg = new GARTATRO.Model.mg();
        lspublic lspub = new lspublic();
        /// <summary>
        /// Page number from the query string; 0 when the parameter is missing.
        /// </summary>
        private int nPage = 0;
        string strPageName = "login_warehousing_audit.aspx";
        /// <summary>
        /// Audit-status filter passed to select_Warehousing.
        /// </summary>
        string strAudited = "";
        protected void Page_Load(object sender, EventArgs e)
        {
            if (Session["mg"] == null)
            {
                Response.Redirect("/admin/default.aspx");
            }
            mg = (GARTATRO.Model.mg)Session["mg"];

            // Only ranks containing the super-admin string may use this page; the alert and
            // Response.End stop everyone else.
            if (!mg.mgrank.Contains("超级管理员"))
            {
                Response.Write("<script language=javascript>alert('您没有管理权限。');window.parent.location.href='/navigation/admin/main.aspx'</script>");
                Response.End();
            }

            if (!Page.IsPostBack)
            {
                // Later reloads come from the audit handlers after they update records.
                gvshow();
            }
        }
        void gvshow()
        {
            // Default filter is the unaudited status, used when no page number is given.
            strAudited = "未审核";
            // Convert.ToInt32(null) returns 0, so a request without "page" loads page 0 with the
            // default filter; non-numeric text throws.
            nPage = Convert.ToInt32(Request.QueryString["page"], mg.cu());
            if (nPage > 0)
            {
                // On paged requests the filter comes from the "audited" parameter, which is
                // URL-decoded twice here.
                strAudited = Server.UrlDecode(Server.UrlDecode(Request.QueryString["audited"]));
            }
            dsinfo = warehousingBLL.select_Warehousing(strAudited, nPage);

            if (dsinfo.strException != null)
            {
                Page.ClientScript.RegisterStartupScript(this.GetType(), "", "<script>alert('" + dsinfo.strException + "')</script>");
                return;
            }

            // A pager is built only when the total exceeds the page size of 20 (45 rows gives a
            // pager, 20 does not). The extra "audited=...&" prefix keeps the filter in every page
            // link.
            if (dsinfo.dsrowscount > 20)
            {
                allowpage.InnerHtml = "";
                GARTATRO.Model.allowpaging a = Allowpages.AllowpageList(dsinfo.dsrowscount, 20, nPage, strPageName, "audited=" + Server.UrlEncode(strAudited) + "&");
                allowpage.InnerHtml = a.strHtml;

            }
            GridView1.DataSource = dsinfo.ds;
            GridView1.DataBind();

            // The batch-audit controls appear only when the current page has rows.
            if (GridView1.Rows.Count > 0)
            {
                tb_checdedmore.Visible = true;
            }
            else
            {
                tb_checdedmore.Visible = false;
            }


            // The detail panel is hidden after every reload so a record opened earlier isn't shown
            // after the list changes.
            Panel1.Visible = false;
        }
        protected void GridView1_SelectedIndexChanging(object sender, GridViewSelectEventArgs e)
        {
            // Cell 1 holds the record id; RowCreated hides it, but its text stays readable.
            string strId = GridView1.Rows[e.NewSelectedIndex].Cells[1].Text;
            dsinfo = warehousingBLL.select_Id(strId);
            if (dsinfo.strException != null)
            {
                Page.ClientScript.RegisterStartupScript(this.GetType(), "", "<script>alert('" + dsinfo.strException + "')</script>");
                return;
            }
            if (dsinfo.ds.Tables[0].Rows.Count > 0)
            {
                Panel1.Visible = true;
                DataTable dtl = dsinfo.ds.Tables[0];

                lbId.Text = dtl.Rows[0]["id"].ToString();
                lbDevicenumber.Text = dtl.Rows[0]["devicenumber"].ToString();
                lbDevicename.Text = dtl.Rows[0]["devicename"].ToString();
                lbConfiguration.Text = dtl.Rows[0]["configuration"].ToString();
                lbCategories.Text = dtl.Rows[0]["categories"].ToString();
                lbSn.Text = dtl.Rows[0]["sn"].ToString();
                lbType.Text = dtl.Rows[0]["type"].ToString();
                lbTestingdays.Text = dtl.Rows[0]["testingdays"].ToString();
                lbTestingtime.Text = dtl.Rows[0]["testingtime"].ToString();
                lbUnitprice.Text = dtl.Rows[0]["unitprice"].ToString();
                lbUnit.Text = dtl.Rows[0]["unit"].ToString();
                lbInitialinventory.Text = dtl.Rows[0]["initialinventory"].ToString();
                lbTransactor.Text = dtl.Rows[0]["transactor"].ToString();
                lbSupplier.Text = dtl.Rows[0]["supplier"].ToString();
                lbInvoice.Text = dtl.Rows[0]["invoice"].ToString();
                lbAcountingdocumentsid.Text = dtl.Rows[0]["accountingdocumentsid"].ToString();
                lbProducers.Text = dtl.Rows[0]["producers"].ToString();
                lbWarrantydate.Text = dtl.Rows[0]["warrantydate"].ToString();
                lbAuditernumber.Text = dtl.Rows[0]["auditernumber"].ToString();
                lbAuditer.Text = dtl.Rows[0]["auditer"].ToString();
                lbAudited.Text = dtl.Rows[0]["audited"].ToString();
                lbManager.Text = dtl.Rows[0]["manager"].ToString();
                lbIntostoragetime.Text = dtl.Rows[0]["intostoragetime"].ToString();
                lbLocation.Text = dtl.Rows[0]["location"].ToString();
                lbState.Text = dtl.Rows[0]["state"].ToString();
                // A blank picture name hides the image button; otherwise the button shows the file
                // from the "s" folder.
                string strpic = dtl.Rows[0]["picurl"].ToString().Trim();
                if (!string.IsNullOrWhiteSpace(strpic))
                {
                    imgBt.Visible = true;
                    // The full path is URL-encoded into the img.aspx query, while AlternateText
                    // keeps the bare file name for imgBt_Click.
                    imgBt.ImageUrl = "/share/img.aspx?imgurl=" + Server.UrlEncode(lspub.filemappath()+ "sb\\s\\" + strpic);
                    imgBt.AlternateText = strpic;
                }
                else
                {
                    imgBt.Visible = false;
                    imgBt.ImageUrl = "";
                    imgBt.AlternateText = strpic;
                }
            }

        }
        protected void btTijiao_Click(object sender, EventArgs e)
        {

            // Audits the id left in lbId by the last row selection with the option chosen in
            // rblAudited, then reloads using the current query string.
            auditchecked(lbId.Text, rblAudited.Text);
            gvshow();
            // Clearing lbId leaves no id for a repeated submit, so select_Id finds no row and
            // nothing is updated.
            lbId.Text = "";
        }
        void auditchecked(string strId, string strAudited)
        {
            // Re-reads the session because this also runs once for each checked row in
            // btChecked_Click.
            if (Session["mg"] == null)
            {
                Response.Redirect("/admin/default.aspx");
            }
            mg = (GARTATRO.Model.mg)Session["mg"];
            dsinfo = warehousingBLL.select_Id(strId);
            if (dsinfo.strException != null)
            {
                Page.ClientScript.RegisterStartupScript(this.GetType(), "", "<script>alert('" + dsinfo.strException + "')</script>");
                return;
            }

            // An unknown or empty id returns no rows and the call does nothing.
            if (dsinfo.ds.Tables[0].Rows.Count > 0)
            {
                //检查是否已审核
                if (dsinfo.ds.Tables[0].Rows[0]["audited"].ToString() == "未审核")
                {
                    // Stores the current user's login and name as auditer along with the chosen
                    // status; a failure shows an alert and stops.
                    trinfo = warehousingBLL.updateWarehousing(strId, mg.mglogin, mg.mgname, strAudited);
                    if (trinfo.strException != null)
                    {
                        Page.ClientScript.RegisterStartupScript(this.GetType(), "", "<script>alert('" + trinfo.strException + "')</script>");
                        return;
                    }
                }
            }
        }
        protected void btNoPass_Click(object sender, EventArgs e)
        {
            // Server.Transfer runs the other page inside this request, so the browser's URL does
            // not change.
            Server.Transfer("login_warehousing_audit_nopass.aspx");
        }
        protected void GridView1_RowCreated(object sender, GridViewRowEventArgs e)
        {
            // Hides the id column in every row type; cell 1 still exists for reading.
            e.Row.Cells[1].Visible = false;
        }
        protected void CheckBox2_CheckedChanged(object sender, EventArgs e)
        {

            // The header checkbox copies its state to each row's CheckBox1; only rows on the
            // current page are affected.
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

            // Each checked row is audited on its own with the batch option; rows already audited
            // are skipped inside auditchecked. The list reloads once after the loop.
            for (int i = 0; i < GridView1.Rows.Count; i++)
            {
                if (((CheckBox)GridView1.Rows[i].FindControl("CheckBox1")).Checked)
                {
                    auditchecked(GridView1.Rows[i].Cells[1].Text.Trim(), rblAudited_more.Text);
                }
            }
            gvshow();
        }
        protected void imgBt_Click(object sender, ImageClickEventArgs e)
        {
            // Opens the picture from the "l" folder in a new window, using the same file name kept
            // in AlternateText.
            string strimgurl = "/share/imgshow.aspx?imgurl=" + Server.UrlEncode(lspub.filemappath() + "sb\\l\\" + imgBt.AlternateText);
            Response.Write("<script>window.open('" + strimgurl + "','_blank')</script>");
        }
    }
}
