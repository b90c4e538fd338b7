/*
 * Lists the logged-in manager's applications from SelectApplicationMonth in dlShow and, on an item
 * command, swaps to plList to show one application's fields, attachments, item list, budget sum
 * and review progress. An application whose state is "编辑" gets edit and delete buttons instead of
 * the review list. The selected id and the reviewer count live in labels, so later postbacks for
 * download, edit, delete and back can use them. DlCheckItemDataBound maps six decision texts to a
 * sentence and connector images.
 */
using System;
using System.Data;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using GARTATRO.Model;

namespace Web.m.cg.application
{
    public partial class ApplicationSearch : Page
    {
        private readonly CgClass cgClass = new CgClass();
        private readonly CG.BLL.CGCheck checkBLL = new CG.BLL.CGCheck();
        private readonly CG.BLL.CGApplication applicationBLL = new CG.BLL.CGApplication();
        private GARTATRO.Model.DataSetInfo dsinfo = new GARTATRO.Model.DataSetInfo();
        /// <summary>
        /// Holds the result of the last delete; only its StrException is read.
        /// </summary>
        private GARTATRO.Model.TransitInfo trinfo = new GARTATRO.Model.TransitInfo();
        private readonly LsClass LsC = new LsClass();
        private GARTATRO.Model.Mg mg = new GARTATRO.Model.Mg();

        #region Logic
        protected void Page_Load(object sender, EventArgs e)
        {
            // The login check runs only on the first request; on postbacks, GvShow repeats it
            // whenever it is called.
            if (!Page.IsPostBack)
            {
                //如果没有登录,转到登录页面
                if (Session["mg"] == null) { Response.Redirect("/m/Default.aspx"); }
                mg = (GARTATRO.Model.Mg)Session["mg"];   //把会话状态赋给商家的模型
                GvShow();
            }
        }

        /// <summary>
        /// 数据列表
        /// </summary>
        private void GvShow()
        {
            if (Session["mg"] == null) { Response.Redirect("/m/Default.aspx"); }
            mg = (GARTATRO.Model.Mg)Session["mg"];
            // GvShow is the one place the list is re-queried: the first load, the back button, a
            // successful delete and the year list's change event all go through it.
            dsinfo = applicationBLL.SelectApplicationMonth(mg.MgId);
            if (dsinfo.StrException != null)
            {
                Page.ClientScript.RegisterStartupScript(GetType(), "", "<script>alert('" + dsinfo.StrException + "')</script>");
                return;
            }
            dlShow.DataSource = dsinfo.Ds;
            dlShow.DataBind();
            dlShow.Visible = true;
            // Showing the list always hides the detail panel, so after a delete or the back button
            // the user lands on the list.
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
            // download, edit, delete and back postbacks.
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
                    // Attachment names are '|'-separated, so "a.doc|b.pdf" adds two entries to
                    // BulletedList1.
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
                //如果是编辑状态就可以删除和修改
                if (String.Equals(lbState.Text, "编辑", StringComparison.Ordinal))
                {
                    btDel.Visible = true;
                    btEdit.Visible = true;
                    lbCheckTitle.Visible = false;
                }
                else
                {
                    lbCheckTitle.Visible = true;
                    btDel.Visible = false;
                    btEdit.Visible = false;
                    dlCheck.DataSource = checkBLL.Select(lbAppiouid.Text, "申请");
                    // This is the same two-pass bind used for the check search. The first pass
                    // runs with the count at "0", so parsing succeeds and no row is taken as last.
                    // The second pass runs with the real count, so the row at index count-1 can
                    // show the finishing panel.
                    lbCheckerCount.Text = "0";
                    dlCheck.DataBind();
                    lbCheckerCount.Text = dlCheck.Items.Count.ToString();
                    dlCheck.DataBind();
                }
            }
        }

        protected void BulletedList1Click(object sender, BulletedListEventArgs e)
        {
            LsC.DownFile(cgClass.GetCgPath(lbAppiouid.Text), BulletedList1.Items[e.Index].Text, Page);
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

        protected void BtEditClick(object sender, EventArgs e)
        {
            // Editing happens on Application.aspx, which receives the application id in the query
            // string.
            Response.Redirect("Application.aspx?iouid=" + lbAppiouid.Text);
        }

        protected void BtDelClick(object sender, EventArgs e)
        {
            // On failure the alert shows and the detail panel stays open; on success GvShow
            // reloads the list and hides the panel.
            trinfo = applicationBLL.DelApplication(lbAppiouid.Text);
            if (trinfo.StrException != null)
            {
                Page.ClientScript.RegisterStartupScript(GetType(), "", "<script>alert('" + trinfo.StrException + "')</script>");
                return;
            }
            GvShow();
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
        /// The handler takes nothing from its sender; it just re-runs the same query.
        /// </summary>
        protected void DdlYearsSelectedIndexChanged(object sender, EventArgs e)
        {
            GvShow();
        }

        /// <summary>
        /// 审核进度
        /// </summary>
        protected void DlCheckItemDataBound(object sender, DataListItemEventArgs e)
        {
            // Temp starts empty, so a decision text that matches no case leaves lbShow blank and
            // Image1 as the markup sets it.
            string Temp = "";
            Label lbShow = (Label)e.Item.FindControl("lbShow");
            Label lbcheckername = (Label)e.Item.FindControl("lbcheckername");
            Label lbpass = (Label)e.Item.FindControl("lbcheckdecided");
            Label lbchecknote = (Label)e.Item.FindControl("lbchecknote");
            Label lbchecktime = (Label)e.Item.FindControl("lbchecktime");
            Image Image1 = (Image)e.Item.FindControl("Image1");
            Image Image2 = (Image)e.Item.FindControl("Image2");
            Panel plCheckOver = (Panel)e.Item.FindControl("plCheckOver");
            // Image2 and the finishing panel start empty and hidden so that only the last finished
            // row shows them.
            Image2.ImageUrl = "";
            plCheckOver.Visible = false;
            // Six decision texts are handled. Passed, rejected and transfer rows share one
            // connector image and may be marked last; the two waiting states use the other image
            // and are never marked last.
            switch (lbpass.Text)
            {
                case "审核通过":
                    Temp = lbcheckername.Text + "审核通过，";
                    if (!String.IsNullOrWhiteSpace(lbchecknote.Text))
                    {
                        Temp = Temp + "审核留言：" + lbchecknote.Text + " ";
                    }
                    Temp = Temp + "审核时间：" + lbchecktime.Text;
                    // The first row has nothing above it, so Image1 is set only from index 1
                    // onward.
                    if (e.Item.ItemIndex > 0) { Image1.ImageUrl = "/css/images/shixian.png"; }
                    // With the count at 4, the row at index 3 closes the chain; on the first bind
                    // the count is "0", so nothing matches.
                    if (e.Item.ItemIndex == Convert.ToInt16(lbCheckerCount.Text,mg.Cu()) - 1)
                    {
                        Image2.ImageUrl = "/css/images/shixian.png";
                        plCheckOver.Visible = true;
                    }
                    break;
                case "审批通过":
                    Temp = lbcheckername.Text + "审批通过，";
                    if (!String.IsNullOrWhiteSpace(lbchecknote.Text))
                    {
                        Temp = Temp + "审批留言：" + lbchecknote.Text + " ";
                    }
                    Temp = Temp + "审批时间：" + lbchecktime.Text;
                    if (e.Item.ItemIndex > 0) { Image1.ImageUrl = "/css/images/shixian.png"; }
                    if (e.Item.ItemIndex == Convert.ToInt16(lbCheckerCount.Text,mg.Cu()) - 1)
                    {
                        Image2.ImageUrl = "/css/images/shixian.png";
                        plCheckOver.Visible = true;
                    }
                    break;
                // Waiting rows get only a sentence and a connector; no note or time is shown.
                case "待审核":
                    Temp = "等待" + lbcheckername.Text + "审核";
                    if (e.Item.ItemIndex > 0) { Image1.ImageUrl = "/css/images/xuxian.png"; }
                    break;
                case "待审批":
                    Temp = "等待" + lbcheckername.Text + "审批";
                    if (e.Item.ItemIndex > 0) { Image1.ImageUrl = "/css/images/xuxian.png"; }
                    break;
                case "审核未通过":
                    Temp = lbcheckername.Text + "审核未通过，";
                    if (!String.IsNullOrWhiteSpace(lbchecknote.Text))
                    {
                        Temp = Temp + "审核留言：" + lbchecknote.Text + " ";
                    }
                    Temp = Temp + "审核时间：" + lbchecktime.Text;
                    if (e.Item.ItemIndex > 0) { Image1.ImageUrl = "/css/images/shixian.png"; }
                    if (e.Item.ItemIndex == Convert.ToInt16(lbCheckerCount.Text,mg.Cu()) - 1)
                    {
                        Image2.ImageUrl = "/css/images/shixian.png";
                        plCheckOver.Visible = true;
                    }
                    break;
                case "审批未通过":
                    Temp = lbcheckername.Text + "审批未通过，";
                    if (!String.IsNullOrWhiteSpace(lbchecknote.Text))
                    {
                        Temp = Temp + "审批留言：" + lbchecknote.Text + " ";
                    }
                    Temp = Temp + "审批时间：" + lbchecktime.Text;
                    if (e.Item.ItemIndex > 0) { Image1.ImageUrl = "/css/images/shixian.png"; }
                    if (e.Item.ItemIndex == Convert.ToInt16(lbCheckerCount.Text,mg.Cu()) - 1)
                    {
                        Image2.ImageUrl = "/css/images/shixian.png";
                        plCheckOver.Visible = true;
                    }
                    break;
                case "转审":
                    // A transfer row labels the note as an explanation and the time as the
                    // operation time, and like a decided row it can close the chain.
                    Temp = lbcheckername.Text + "：转审，";
                    if (!String.IsNullOrWhiteSpace(lbchecknote.Text))
                    {
                        Temp = Temp + "说明：" + lbchecknote.Text + " ";
                    }
                    Temp = Temp + "操作时间：" + lbchecktime.Text;
                    if (e.Item.ItemIndex > 0) { Image1.ImageUrl = "/css/images/shixian.png"; }
                    if (e.Item.ItemIndex == Convert.ToInt16(lbCheckerCount.Text,mg.Cu()) - 1)
                    {
                        Image2.ImageUrl = "/css/images/shixian.png";
                        plCheckOver.Visible = true;
                    }
                    break;
                default: break;
            }
            lbShow.Text = Temp;
        }
        #endregion

        /// <summary>
        /// 回首页按钮
        /// </summary>
        protected void ImgBHomeClick(object sender, ImageClickEventArgs e)
        {
            Response.Redirect("/m/Main.aspx");
        }

        protected void ImgBExitClick(object sender, ImageClickEventArgs e)
        {
            // Exit empties the session before redirecting, so pages that check Session["mg"] send
            // the next request back to login.
            Session.RemoveAll();
            Response.Redirect("/m/Default.aspx");
        }
    }
}
