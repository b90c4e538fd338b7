/*
 * Builds a printable view of one application whose iouid arrives in the query string, the target
 * of the search page's print link. Page_Load fills the header labels and attachment names, then
 * showAppList sums and binds the line items; unless the state text is 编辑, the check records are
 * loaded and bound to dlCheck, whose ItemDataBound handler builds each checker's status line. Each
 * query result carries strException, which is shown as an alert and stops further loading when
 * set.
 */
using CG.BLL;
using GARTATRO.Model;
using System;
using System.Data;
using System.Web;
using System.Web.UI;
using System.Web.UI.WebControls;

namespace Web.cg.show
{
    public partial class applicationprint : System.Web.UI.Page
    {
        CG_Check checkBLL = new CG_Check();

        CG_Application applicationBLL = new CG_Application();

        /// <summary>
        /// Reassigned by each query, so values are copied out of it before the next query runs.
        /// </summary>
        GARTATRO.Model.datasetinfo dsinfo = new GARTATRO.Model.datasetinfo();

        GARTATRO.Model.transitinfo trinfo = new GARTATRO.Model.transitinfo();

        CG_System cgsystemBLL = new CG_System();

        lspublic lspub = new lspublic();

        GARTATRO.Model.mg mg = new GARTATRO.Model.mg();

        protected void Page_Load(object sender, EventArgs e)
        {
            string iouid = Request.QueryString["iouid"];
            // Without an iouid nothing is queried or bound and the page renders with empty labels.
            if (!string.IsNullOrWhiteSpace(iouid))
            {
                // The label holds the HTML-encoded id, while the raw id is used for the queries in
                // this method.
                lbAppiouid.Text = HttpUtility.HtmlEncode(iouid);
                dsinfo = applicationBLL.selectapplication_appiouid(iouid);
                if (dsinfo.strException != null)
                {
                    this.Page.ClientScript.RegisterStartupScript(this.GetType(), "", "<script>alert('" + dsinfo.strException + "')</script>");
                    return;
                }
                if (dsinfo.ds.Tables[0].Rows.Count > 0)
                {
                    DataTable dt = dsinfo.ds.Tables[0];
                    this.lbStaffid.Text = dt.Rows[0]["staffid"].ToString();
                    this.lbStaff.Text = dt.Rows[0]["staff"].ToString();
                    this.lbApplicationdate.Text = dt.Rows[0]["applicationdate"].ToString();
                    this.lbState.Text = dt.Rows[0]["state"].ToString();
                    this.lbTitle.Text = dt.Rows[0]["title"].ToString();
                    if (!string.IsNullOrWhiteSpace(dt.Rows[0]["attachment"].ToString()))
                    {
                        this.lbFujian.Visible = true;
                        string[] filename = dt.Rows[0]["attachment"].ToString().Trim().Split(new char[] { '|' });
                        for (int i = 0; i < filename.Length; i++)
                        {
                            BulletedList1.Items.Add(filename[i]);
                        }
                    }
                    else
                    {
                        this.lbFujian.Visible = false;
                    }
                    // showAppList takes the id from lbAppiouid and decodes it back, so it queries
                    // with the same raw id.
                    showAppList();
                    // When the state text is exactly 编辑, the check title is hidden and the check
                    // query is skipped, leaving dlCheck unbound.
                    if (string.Equals(this.lbState.Text, "编辑", StringComparison.Ordinal))
                    {
                        this.lbCheckTitle.Visible = false;
                        return;
                    }
                    dsinfo = checkBLL.selectCheck(iouid, "申请");
                    if (dsinfo.strException != null)
                    {
                        this.Page.ClientScript.RegisterStartupScript(this.GetType(), "", "<script>alert('" + dsinfo.strException + "')</script>");
                        return;
                    }
                    this.lbCheckTitle.Visible = true;
                    // Set before binding because dlCheck_ItemDataBound compares each ItemIndex
                    // with this count to find the last record.
                    this.lbCheckerCount.Text = dsinfo.ds.Tables[0].Rows.Count.ToString();
                    this.dlCheck.DataSource = dsinfo.ds;
                    this.dlCheck.DataBind();
                }
            }
        }
        private void showAppList()
        {
            double total = 0;
            dsinfo = applicationBLL.selectApplist(HttpUtility.HtmlDecode(lbAppiouid.Text));
            if (dsinfo.strException != null)
            {
                this.Page.ClientScript.RegisterStartupScript(this.GetType(), "", "<script>alert('" + dsinfo.strException + "')</script>");
                return;
            }
            for (int i = 0; i < dsinfo.ds.Tables[0].Rows.Count; i++)
            {
                // Each row's total text is converted and added, for example 80 and 20.5 give
                // "100.5"; no rows give 0.
                total = total + Convert.ToDouble(dsinfo.ds.Tables[0].Rows[i]["total"].ToString());
            }
            lbBudget.Text = total.ToString();
            gvAppList.DataSource = dsinfo.ds;
            gvAppList.DataBind();

        }

        protected void dlCheck_ItemDataBound(object sender, DataListItemEventArgs e)
        {
            string strtext = "";
            Label lbShow = (Label)e.Item.FindControl("lbShow");
            Label lbcheckername = (Label)e.Item.FindControl("lbcheckername");
            Label lbcheckdecided = (Label)e.Item.FindControl("lbcheckdecided");
            Label lbchecknote = (Label)e.Item.FindControl("lbchecknote");
            Label lbchecktime = (Label)e.Item.FindControl("lbchecktime");
            Image Image1 = (Image)e.Item.FindControl("Image1");
            Image Image2 = (Image)e.Item.FindControl("Image2");
            Panel plCheckOver = (Panel)e.Item.FindControl("plCheckOver");
            // A non-empty decision marks a finished check and yields checker, decision, optional
            // note and time; otherwise a waiting message is shown.
            if (!string.IsNullOrWhiteSpace(lbcheckdecided.Text))
            {
                strtext = lbcheckername.Text + "审核：" + lbcheckdecided.Text + "，";
                if (!string.IsNullOrWhiteSpace(lbchecknote.Text))
                {
                    strtext = strtext + "审核留言：" + lbchecknote.Text + " ";
                }
                strtext = strtext + "审核时间：" + lbchecktime.Text;
                if (e.Item.ItemIndex > 0)
                {
                    Image1.ImageUrl = "/css/images/shixian.png";
                }
                // With a count of 4 only ItemIndex 3 shows Image2 and plCheckOver, and only when
                // that record has a decision.
                if (e.Item.ItemIndex == Convert.ToInt16(lbCheckerCount.Text) - 1)
                {
                    Image2.ImageUrl = "/css/images/shixian.png";
                    plCheckOver.Visible = true;
                }
            }
            else
            {
                strtext = "等待" + lbcheckername.Text + "审核";
                if (e.Item.ItemIndex > 0)
                {
                    Image1.ImageUrl = "/css/images/xuxian.png";
                }
            }
            lbShow.Text = strtext;
        }
    }
}
