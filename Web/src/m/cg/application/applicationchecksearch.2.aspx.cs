/*
 * Shows a read-only history of purchase applications. It lists those returned for the session's
 * mgid, and opening one fills the header, attachment links, item total and check history of type
 * "申请". The selected id is kept in lbAppiouid for downloads and for returning to the list. The
 * optional query value t only changes the back link. Page_Error turns request-validation failures
 * into a short message with a link back.
 */
namespace Web.m.cg.application
{
    using CG.BLL;
    using GARTATRO.Model;
    using System;
    using System.Data;
    using System.Web;
    using System.Web.Security;
    using System.Web.UI;
    using System.Web.UI.HtmlControls;
    using System.Web.UI.WebControls;
    using System.Web.UI.WebControls.WebParts;


    public partial class applicationchecksearch : Page
    {
        private cg_class cgClass = new cg_class();
        private Web.lspublic lspub = new Web.lspublic();
        private CG.BLL.CG_Check checkBLL = new CG.BLL.CG_Check();

        private CG.BLL.CG_Application applicationBLL = new CG.BLL.CG_Application();
        private GARTATRO.Model.datasetinfo dsinfo = new GARTATRO.Model.datasetinfo();
        private GARTATRO.Model.mg mg = new GARTATRO.Model.mg();

        protected void BulletedList1_Click(object sender,
            BulletedListEventArgs e)
        {
            // Works only after dlShow_ItemCommand has put the application id in lbAppiouid, since
            // the folder is derived from it.
            lspub.DownFile(cgClass.GetCgPath(this.lbAppiouid.Text),
                 this.BulletedList1.Items[e.Index].Text, this.Page);
        }
        /// <summary>
        /// Only HttpRequestValidationException is handled. ClearError stops the default error page
        /// and leaves the written message and link, while other errors pass on unchanged.
        /// </summary>
        protected void Page_Error(object sender,
            EventArgs e)
        {
            Exception exc = Server.GetLastError();

            if (HttpContext.Current.Server.GetLastError() is HttpRequestValidationException)
            {
                HttpContext.Current.Response.Write("请输入合法字符。" + "<a href=\"javascript:history.back(0);\">返回</a>");
                HttpContext.Current.Server.ClearError();

            }
        }

        protected void btBack_Click(object sender,
            EventArgs e)
        {
            // gvshow is called before the detail lists are cleared and sets the same visibility
            // again itself.
            this.dlShow.Visible = true;
            this.plList.Visible = false;
            this.lbAppiouid.Text = "";
            this.lbStaffid.Text = "";
            this.lbBudget.Text = "";
            this.lbApplicationdate.Text = "";
            this.lbTitle.Text = "";
            gvshow();
            this.dlCheck.DataSource = null;
            this.dlCheck.DataBind();
            this.dlList.DataSource = null;
            this.dlList.DataBind();
        }

        protected void dlShow_ItemCommand(object source, DataListCommandEventArgs e)
        {

            // The views switch before the query runs, so an error or a missing row still leaves
            // the empty detail panel showing.
            this.dlShow.Visible = false;
            this.plList.Visible = true;
            this.BulletedList1.Items.Clear();
            this.lbAppiouid.Text = ((Label)e.Item.FindControl("lbAppiouid")).Text;


            dsinfo = applicationBLL.selectapplication_appiouid(this.lbAppiouid.Text);

            if (dsinfo.strException != null)
            {
                Page.ClientScript.RegisterStartupScript(this.GetType(), "", "<script>alert('" + dsinfo.strException + "')</script>");
                return;
            }
            if (dsinfo.ds.Tables[0].Rows.Count > 0)
            {
                DataTable dt = dsinfo.ds.Tables[0];
                this.lbStaffid.Text = dt.Rows[0]["staffid"].ToString();
                this.lbStaff.Text = HttpUtility.HtmlEncode(dt.Rows[0]["staff"].ToString());
                this.lbApplicationdate.Text = dt.Rows[0]["applicationdate"].ToString();
                this.lbState.Text = dt.Rows[0]["state"].ToString();
                this.lbTitle.Text = HttpUtility.HtmlEncode(dt.Rows[0]["title"].ToString());

                if (!string.IsNullOrWhiteSpace(dt.Rows[0]["attachment"].ToString()))
                {
                    this.lbFujian.Visible = true;

                    // The attachment field is split on '|' after an outer trim. For example,
                    // "a.doc|b.pdf" gives two links.
                    string[] temp = dt.Rows[0]["attachment"].ToString().Trim().Split('|');
                    for (int i = 0; i < temp.Length; i++)
                    {
                        this.BulletedList1.Items.Add(temp[i]);
                    }
                }
                else
                {
                    this.lbFujian.Visible = false;
                }

                showAppList();
                // History is loaded here and not through a helper, and the row count is written
                // before DataBind so that dlCheck_ItemDataBound can find the last row.
                dsinfo = checkBLL.selectCheck(lbAppiouid.Text, "申请");
                if (dsinfo.strException != null)
                {
                    Page.ClientScript.RegisterStartupScript(this.GetType(), "", "<script>alert('" + dsinfo.strException + "')</script>");
                    return;
                }
                this.lbCheckerCount.Text = dsinfo.ds.Tables[0].Rows.Count.ToString();
                this.dlCheck.DataSource = dsinfo.ds;
                this.dlCheck.DataBind();
            }
        }
        protected void Page_Load(object sender,
            EventArgs e)
        {
            if (!this.Page.IsPostBack)
            {
                // t=1 and t=2 choose the back link's text and target, and any other value keeps
                // the markup default.
                if (!string.IsNullOrWhiteSpace(Request.QueryString["t"]))
                {
                    switch (Request.QueryString["t"])
                    {
                        case "1":
                            this.HyperLink3.Text = "采购审核";
                            this.HyperLink3.NavigateUrl = "applicationcheck.aspx";
                            break;
                        case "2":
                            this.HyperLink3.Text = "采购审批";
                            this.HyperLink3.NavigateUrl = "applicationcheck2.aspx";
                            break;
                        default:
                            break;
                    }
                }
                gvshow();
            }
        }
        /// <summary>
        /// Lists the applications returned for the session's mgid with no state filter, and always
        /// ends on the list view when the query succeeds.
        /// </summary>
        private void gvshow()
        {
            if (this.Session["mg"] == null)
            {
                this.Response.Redirect("/m/default.aspx");
            }
            mg = (GARTATRO.Model.mg)this.Session["mg"];
            dsinfo = applicationBLL.selectapplication(mg.mgid);

            if (dsinfo.strException != null)
            {
                Page.ClientScript.RegisterStartupScript(this.GetType(), "",
                 "<script>alert('" + dsinfo.strException + "')</script>");
                return;
            }
            this.dlShow.DataSource = dsinfo.ds;
            this.dlShow.DataBind();

            this.dlShow.Visible = true;
            this.plList.Visible = false;
        }
        private void showAppList()
        {
            double dblBudget = 0;
            // Same total as the approval page: each "total" string is parsed and added, and an
            // empty or non-numeric value throws.
            dsinfo = applicationBLL.selectApplist(this.lbAppiouid.Text);
            if (dsinfo.strException != null)
            {
                Page.ClientScript.RegisterStartupScript(this.GetType(), "",
                 "<script>alert('" + dsinfo.strException + "')</script>");
                return;
            }
            for (int i = 0; i < dsinfo.ds.Tables[0].Rows.Count; i++)
            {
                dblBudget = dblBudget + Convert.ToDouble(dsinfo.ds.Tables[0].Rows[i]["total"].ToString());
            }
            this.lbBudget.Text = dblBudget.ToString();
            this.dlList.DataSource = dsinfo.ds;
            this.dlList.DataBind();
        }
        /// <summary>
        /// Any non-blank decision counts as done and is shown word for word, while a blank decision
        /// means the step is still waiting. With two rows and a count of "2", item 1 is the last
        /// row and gets the closing image and panel.
        /// </summary>
        protected void dlCheck_ItemDataBound(object sender,
            DataListItemEventArgs e)
        {
            String showStr = "";

            Label lbShow = (Label)e.Item.FindControl("lbShow");
            Label lbcheckername = (Label)e.Item.FindControl("lbcheckername");
            Label lbcheckdecided = (Label)e.Item.FindControl("lbcheckdecided");
            Label lbchecknote = (Label)e.Item.FindControl("lbchecknote");
            Label lbchecktime = (Label)e.Item.FindControl("lbchecktime");
            Image imgdecided = (Image)e.Item.FindControl("Image1");
            Image img = (Image)e.Item.FindControl("Image2");

            Panel plCheckOver = (Panel)e.Item.FindControl("plCheckOver");
            // Reset for each item so that only the last decided row keeps Image2 and the panel.
            img.ImageUrl = "";
            plCheckOver.Visible = false;
            if (!string.IsNullOrWhiteSpace(lbcheckdecided.Text))
            {
                showStr = lbcheckername.Text + "审核：" + lbcheckdecided.Text + "，";
                if (!string.IsNullOrWhiteSpace(lbchecknote.Text))
                {
                    showStr = showStr + "审核留言：" + lbchecknote.Text + " ";
                }

                showStr = showStr + "审核时间：" + lbchecktime.Text;
                if (e.Item.ItemIndex > 0)
                {
                    imgdecided.ImageUrl = "/css/images/shixian.png";
                }
                if (e.Item.ItemIndex == (Convert.ToInt16(this.lbCheckerCount.Text, mg.cu()) - 1))
                {
                    img.ImageUrl = "/css/images/shixian.png";

                    plCheckOver.Visible = true;
                }
            }
            else
            {
                showStr = "等待" + lbcheckername.Text + "审核";

                if (e.Item.ItemIndex > 0)
                {
                    imgdecided.ImageUrl = "/css/images/xuxian.png";
                }
            }
            // Encoded as a whole because checker names, decisions and notes come from stored data.
            lbShow.Text = HttpUtility.HtmlEncode(showStr);
        }

    }
}
