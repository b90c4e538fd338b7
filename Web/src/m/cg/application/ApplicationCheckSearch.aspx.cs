/*
 * Lists the logged-in manager's applications in dlShow and, when an item's command fires, swaps to
 * plList to show that application's fields, attachment links, item list, budget sum and review
 * progress. The query-string value t only changes the text and target of HyperLink3. The selected
 * application id and the reviewer count are kept in labels, so later postbacks for an attachment
 * download or the back button can read them. BtBackClick clears the detail labels, reloads the
 * list and unbinds the detail lists.
 */
using System;
using System.Data;
using System.Web.UI;
using System.Web.UI.WebControls;

namespace Web.m.cg.application
{
    public partial class ApplicationCheckSearch : Page
    {
        private readonly CgClass cgClass = new CgClass();
        private readonly CG.BLL.CGCheck checkBLL = new CG.BLL.CGCheck();
        private readonly CG.BLL.CGApplication applicationBLL = new CG.BLL.CGApplication();
        private GARTATRO.Model.DataSetInfo dsinfo = new GARTATRO.Model.DataSetInfo();
        private GARTATRO.Model.Mg mg = new GARTATRO.Model.Mg();
        private readonly LsClass LsC = new LsClass();

        #region Logic
        protected void Page_Load(object sender, EventArgs e)
        {
            if (!Page.IsPostBack)
            {
                // Any value of t other than "1" or "2", or none at all, leaves HyperLink3 as the
                // markup defines it.
                if (!String.IsNullOrWhiteSpace(Request.QueryString["t"]))
                {
                    switch (Request.QueryString["t"])
                    {
                        case "1":
                            HyperLink3.Text = "采购审核";
                            HyperLink3.NavigateUrl = "ApplicationCheck.aspx";
                            break;
                        case "2":
                            HyperLink3.Text = "采购审批";
                            HyperLink3.NavigateUrl = "ApplicationCheck2.aspx";
                            break;
                        default:break;
                    }
                }
                // The list is queried only on the first request; after that, only BtBackClick
                // calls GvShow again.
                GvShow();
            }
        }

        /// <summary>
        /// 数据列表
        /// </summary>
        private void GvShow()
        {
            // Response.Redirect ends the request here, so the cast below never sees a null session
            // entry.
            if (Session["mg"] == null) { Response.Redirect("/m/Default.aspx"); }
            mg = (GARTATRO.Model.Mg)Session["mg"];
            dsinfo = applicationBLL.SelectApplication(mg.MgId);
            if (dsinfo.StrException != null)
            {
                Page.ClientScript.RegisterStartupScript(GetType(), "", "<script>alert('" + dsinfo.StrException + "')</script>");
                return;
            }
            dlShow.DataSource = dsinfo.Ds;
            dlShow.DataBind();
            dlShow.Visible = true;
            plList.Visible = false;
        }

        /// <summary>
        /// GridView1项目命令,就是最后个带命令按钮的列
        /// </summary>
        /// <param name="source">源数据</param>
        /// <param name="e">DataGridCommandEventArgs是一个从EventArgs类接收数据的类，在ItemCommand事件提供信息。</param>
        protected void DlShowItemCommand(object source, DataListCommandEventArgs e)
        {
            dlShow.Visible = false;
            plList.Visible = true;
            BulletedList1.Items.Clear();
            // The id is copied from the clicked item into a page label, which keeps it for the
            // download and back postbacks that follow.
            lbAppiouid.Text = ((Label)e.Item.FindControl("lbAppiouid")).Text;
            dsinfo = applicationBLL.SelectApplicationAppIouid(lbAppiouid.Text);
            if (dsinfo.StrException != null)
            {
                Page.ClientScript.RegisterStartupScript(GetType(), "", "<script>alert('" + dsinfo.StrException + "')</script>");
                return;
            }
            if (dsinfo.Ds.Tables[0].Rows.Count > 0)
            {
                DataTable dt = dsinfo.Ds.Tables[0];
                lbStaffid.Text = dt.Rows[0]["staffid"].ToString();
                lbStaff.Text = dt.Rows[0]["staff"].ToString();
                lbApplicationdate.Text = dt.Rows[0]["applicationdate"].ToString();
                lbState.Text = dt.Rows[0]["state"].ToString();
                lbTitle.Text = dt.Rows[0]["title"].ToString();
                if (!String.IsNullOrWhiteSpace(dt.Rows[0]["attachment"].ToString()))
                {
                    lbFujian.Visible = true;
                    // The attachment field is a '|'-separated list of file names: "a.doc|b.pdf"
                    // adds two entries, and an empty piece such as the one in "a||b" adds a blank
                    // entry.
                    string[] fj = dt.Rows[0]["attachment"].ToString().Trim().Split('|');
                    for (int a = 0; a < fj.Length; a++)
                    {
                        BulletedList1.Items.Add(fj[a]);
                    }
                }
                else
                {
                    lbFujian.Visible = false;
                }
                ShowAppList();
                dlCheck.DataSource = checkBLL.Select(lbAppiouid.Text, "申请");
                // Two binds are needed. The first runs with the count at "0", so
                // DlCheckItemDataBound can parse it but never marks a last row. The count is then
                // set to the real item count, and the second bind lets the row at index count-1
                // show the finishing panel; with three reviewers, that is index 2.
                lbCheckerCount.Text = "0";
                dlCheck.DataBind();
                lbCheckerCount.Text = dlCheck.Items.Count.ToString();
                dlCheck.DataBind();
            }
        }

        protected void BulletedList1Click(object sender, BulletedListEventArgs e)
        {
            // e.Index is the position of the clicked entry, and its text is the file name looked
            // up in the folder that cgClass gives for this application.
            LsC.DownFile(cgClass.GetCgPath(lbAppiouid.Text), BulletedList1.Items[e.Index].Text, Page);
        }

        protected void Page_Error(object sender, EventArgs e)
        {
            // Only a request-validation error gets a message and is cleared; any other error is
            // left to normal error handling.
            Server.GetLastError();
            if (System.Web.HttpContext.Current.Server.GetLastError() is System.Web.HttpRequestValidationException)
            {
                System.Web.HttpContext.Current.Response.Write("请输入合法字符。<a href=\"javascript:history.back(0);\">返回</a>");
                System.Web.HttpContext.Current.Server.ClearError();
            }
        }

        protected void BtBackClick(object sender, EventArgs e)
        {
            dlShow.Visible = true;
            plList.Visible = false;
            lbAppiouid.Text = "";
            lbStaffid.Text = "";
            lbBudget.Text = "";
            lbApplicationdate.Text = "";
            lbTitle.Text = "";
            GvShow();
            dlCheck.DataSource = null;
            dlCheck.DataBind();
            dlList.DataSource = null;
            dlList.DataBind();
        }

        /// <summary>
        /// 显示项目列表
        /// </summary>
        private void ShowAppList()
        {
            lbBudget.Text = applicationBLL.GetPlanSum(lbAppiouid.Text).ToString();
            dlList.DataSource = applicationBLL.SelectAppList(lbAppiouid.Text);
            dlList.DataBind();
        }

        /// <summary>
        /// 审核进度
        /// </summary>
        protected void DlCheckItemDataBound(object sender, DataListItemEventArgs e)
        {
            // Each review row becomes one sentence built from its hidden labels. A filled decision
            // gives the reviewer, the decision, an optional note and the time; an empty decision
            // gives a waiting line.
            Label lbShow = (Label)e.Item.FindControl("lbShow");
            string Temp;
            Label lbcheckername = (Label)e.Item.FindControl("lbcheckername");
            Label lbcheckdecided = (Label)e.Item.FindControl("lbcheckdecided");
            Label lbchecknote = (Label)e.Item.FindControl("lbchecknote");
            Label lbchecktime = (Label)e.Item.FindControl("lbchecktime");
            Image Image1 = (Image)e.Item.FindControl("Image1");
            Image Image2 = (Image)e.Item.FindControl("Image2");
            Panel plCheckOver = (Panel)e.Item.FindControl("plCheckOver");
            // Image2 and the finishing panel start empty and hidden so that only the last decided
            // row shows them.
            Image2.ImageUrl = "";
            plCheckOver.Visible = false;
            if (!String.IsNullOrWhiteSpace(lbcheckdecided.Text))
            {
                Temp = lbcheckername.Text + "审核：" + lbcheckdecided.Text + "，";
                if (!String.IsNullOrWhiteSpace(lbchecknote.Text))
                {
                    Temp = Temp + "审核留言：" + lbchecknote.Text + " ";
                }
                Temp = Temp + "审核时间：" + lbchecktime.Text;
                // Image1 links a row to the one above, so the first row never gets it; decided
                // rows get one image file and waiting rows get another.
                if (e.Item.ItemIndex > 0) { Image1.ImageUrl = "/css/images/shixian.png"; }
                // lbCheckerCount is parsed for each row; during the first bind it is "0", so the
                // comparison is against -1 and never matches.
                if (e.Item.ItemIndex == Convert.ToInt16(lbCheckerCount.Text,mg.Cu()) - 1)
                {
                    Image2.ImageUrl = "/css/images/shixian.png";
                    plCheckOver.Visible = true;
                }
            }
            else
            {
                Temp = "等待" + lbcheckername.Text + "审核";
                if (e.Item.ItemIndex > 0) { Image1.ImageUrl = "/css/images/xuxian.png"; }
            }
            lbShow.Text = Temp;
        }
        #endregion
    }
}
