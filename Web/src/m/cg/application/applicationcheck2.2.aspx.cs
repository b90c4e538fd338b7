/*
 * Runs the approval screen for purchase applications. On the first request it checks the session's
 * "mg" entry for rows under the role "申请管理" and then lists the applications that wait for its mgid
 * with state "待审批" and type "申请". Choosing one stores its id in lbAppiouid, and the download,
 * item, history and submit handlers all read that label on later postbacks. The page then shows
 * the header, the attachment links, the item list with its summed total, and the check history. A
 * decision is saved only when the pending check row names this mgid as checker, and the history is
 * redrawn after every submit.
 */
namespace Web.m.cg.application
{
    using CG.BLL;
    using CG.Model;
    using GARTATRO.Model;
    using System;
    using System.Web;
    using System.Web.Security;
    using System.Web.UI;
    using System.Web.UI.HtmlControls;
    using System.Web.UI.WebControls;
    using System.Web.UI.WebControls.WebParts;

    public partial class applicationcheck2 : Page
    {
        private cg_class cgClass = new cg_class();
        private Web.lspublic lspub = new Web.lspublic();
        private CG.BLL.CG_System CgSystemBLL = new CG.BLL.CG_System();
        private CG.BLL.CG_Permissioncategories permissioncategoriesBLL = new CG.BLL.CG_Permissioncategories();
        private CG.BLL.CG_Application applicationBLL = new CG.BLL.CG_Application();
        private GARTATRO.Model.datasetinfo dsinfo = new GARTATRO.Model.datasetinfo();
        private GARTATRO.Model.transitinfo trinfo = new GARTATRO.Model.transitinfo();
        private CG.BLL.CG_Check checkBLL = new CG.BLL.CG_Check();
        private GARTATRO.Model.mg mg = new GARTATRO.Model.mg();
        /// <summary>
        /// role is passed to the permission lookup and to permitcheckstate, while type filters the
        /// check and application queries; both are fixed for this page.
        /// </summary>
        private string role = "申请管理";
        private string type = "申请";

        protected void BulletedList1_Click(object sender,
            BulletedListEventArgs e)
        {
            // The folder comes from the application id still held in lbAppiouid, and the file name
            // is the clicked item's text, so a download works only after dlShow_ItemCommand has
            // filled both.
            lspub.DownFile(cgClass.GetCgPath(this.lbAppiouid.Text),
                this.BulletedList1.Items[e.Index].Text, this.Page);
        }

        //审批采购申请
        protected void btTijiao_Click(object sender,
            EventArgs e)
        {
            // Every handler that reads mgid repeats this session check, because the mg field is a
            // fresh object on each request until it is reloaded from the session.
            if (this.Session["mg"] == null)
            {
                this.Response.Redirect("/m/default.aspx");
            }
            mg =
                (GARTATRO.Model.mg)this.Session["mg"];

            // Re-reads the pending check row at submit time, so a form left open after the step
            // has moved on, or a step owned by another checker, saves nothing.
            dsinfo = checkBLL.selectCheck_iouid(this.lbAppiouid.Text, type, "待审批");
            // Only the first returned row is compared, and its checker must equal the session mgid
            // exactly.
            if ((dsinfo.strException == null) && (dsinfo.ds.Tables[0].Rows.Count > 0) &&
                (dsinfo.ds.Tables[0].Rows[0]["checker"].ToString() == mg.mgid))
            {
                appcheck(this.lbAppiouid.Text, this.rblAudited.SelectedValue, this.tbChecknote.Text.Trim());
            }
            // Runs even when nothing was saved, so the history and the visibility of the decision
            // table always reflect the stored state.
            showcheck();
        }

        //采购申请状态改变
        private void appcheck(string strAppiouid,
            string strAudited, string strChecknote)
        {
            if (this.Session["mg"] == null)
            {
                this.Response.Redirect("/m/default.aspx");
            }
            mg =
                (GARTATRO.Model.mg)this.Session["mg"];
            // Saves the radio choice and the trimmed note. On success nothing is redrawn here,
            // because btTijiao_Click calls showcheck afterwards.
            trinfo = applicationBLL.updateAppcheck1(strAppiouid, mg.mgid, strAudited, strChecknote);
            if (trinfo.strException != null)
            {
                // The error text goes into the alert script as it is.
                Page.ClientScript.RegisterStartupScript(this.GetType(), "",
                                                        "<script>alert('" + trinfo.strException + "')</script>");
                return;
            }
        }

        /// <summary>
        /// Clears the detail labels and both bound lists before rebinding the pending list, so the
        /// next opened application starts empty.
        /// </summary>
        protected void btBack_Click(object sender,
            EventArgs e)
        {
            this.dlShow.Visible = true;
            this.plList.Visible = false;
            this.lbAppiouid.Text = "";
            this.lbStaffid.Text = "";
            this.lbApplicationdate.Text = "";
            this.lbTitle.Text = "";
            this.tbChecknote.Text = "";
            this.dlCheck.DataSource = null;
            this.dlCheck.DataBind();
            this.dlList.DataSource = null;
            this.dlList.DataBind();
            gvshow();
        }

        protected void dlShow_ItemCommand(object source, DataListCommandEventArgs e)
        {
            // lbAppiouid keeps the selected id in view state, and it is the only link between this
            // postback and later ones.
            this.lbAppiouid.Text = ((Label)e.Item.FindControl("lbAppiouid")).Text;
            dsinfo = applicationBLL.selectapplication_appiouid(this.lbAppiouid.Text);
            // On a query error the list stays visible and the previous detail values stay as they
            // were.
            if (dsinfo.strException != null)
            {
                Page.ClientScript.RegisterStartupScript(this.GetType(), "",
                                                        "<script>alert('" + dsinfo.strException + "')</script>");
                return;
            }
            // When no row matches, nothing changes and the list stays on screen.
            if (dsinfo.ds.Tables[0].Rows.Count > 0)
            {
                this.dlShow.Visible = false;
                this.plList.Visible = true;
                this.lbStaffid.Text = dsinfo.ds.Tables[0].Rows[0]["staffid"].ToString();
                // Staff name and title are HTML-encoded, while the other fields are assigned as
                // they come.
                this.lbStaff.Text = HttpUtility.HtmlEncode(dsinfo.ds.Tables[0].Rows[0]["staff"].ToString());
                this.lbDepartment.Text = dsinfo.ds.Tables[0].Rows[0]["department"].ToString();
                this.lbApplicationdate.Text = dsinfo.ds.Tables[0].Rows[0]["applicationdate"].ToString();
                this.lbState.Text = dsinfo.ds.Tables[0].Rows[0]["state"].ToString();
                this.lbTitle.Text = HttpUtility.HtmlEncode(dsinfo.ds.Tables[0].Rows[0]["title"].ToString());
                // Cleared first so that reopening an application does not add its links again.
                this.BulletedList1.Items.Clear();
                if (!string.IsNullOrWhiteSpace(dsinfo.ds.Tables[0].Rows[0]["attachment"].ToString()))
                {
                    this.lbFujian.Visible = true;

                    // The attachment field holds file names separated by '|'. For example,
                    // "a.doc|b.pdf" gives two links. Trim runs before Split, so spaces around each
                    // separator remain part of the names.
                    string[] temp = dsinfo.ds.Tables[0].Rows[0]["attachment"].ToString().Trim().Split('|');
                    for (int i = 0; i < temp.Length; i++)
                    {
                        this.BulletedList1.Items.Add(temp[i]);
                    }
                }
                else
                {
                    this.lbFujian.Visible = false;
                }
                // Both calls overwrite the shared dsinfo field, so nothing after them may rely on
                // the application row.
                showAppList();
                showcheck();
            }
        }

        //获取物品信息
        private void showAppList()
        {
            double dblBudget = 0;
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

        //初始化显示审批记录
        private void showcheck()
        {
            // Loads every check step of this application and type, not only the pending ones.
            dsinfo = checkBLL.selectCheck(this.lbAppiouid.Text, type);
            if (dsinfo.strException != null)
            {
                Page.ClientScript.RegisterStartupScript(this.GetType(), "",
                                                        "<script>alert('" + dsinfo.strException + "')</script>");
                return;
            }
            // The row count must be written before DataBind, because dlCheck_ItemDataBound reads
            // lbCheckerCount to find the last row.
            this.lbCheckerCount.Text = dsinfo.ds.Tables[0].Rows.Count.ToString(mg.cu());
            this.dlCheck.DataSource = dsinfo.ds;
            this.dlCheck.DataBind();

            // Decides whether the decision form appears, after the history is bound.
            showchecking();
        }

        /// <summary>
        /// Always switches back to the list view, even if the query then fails.
        /// </summary>
        private void gvshow()
        {
            this.dlShow.Visible = true;
            this.plList.Visible = false;
            if (this.Session["mg"] == null)
            {
                this.Response.Redirect("/m/default.aspx");
            }
            mg = (GARTATRO.Model.mg)this.Session["mg"];
            dsinfo = applicationBLL.selectapplication_apping(mg.mgid, "待审批", this.type);
            if (dsinfo.strException != null)
            {
                Page.ClientScript.RegisterStartupScript(this.GetType(), "",
                                                        "<script>alert('" + dsinfo.strException + "')</script>");
                return;
            }
            this.dlShow.DataSource = dsinfo.ds;
            this.dlShow.DataBind();
            // Items.Count is read after DataBind, so an empty result gives the notice while the
            // empty list stays visible.
            if (this.dlShow.Items.Count == 0)
            {
                Page.ClientScript.RegisterStartupScript(this.GetType(), "",
                                                        "<script language=javascript>alert('暂时没有需要审批的采购申请。')</script>");
            }
        }

        protected void Page_Load(object sender, EventArgs e)
        {
            // Runs only on the first request, and later postbacks rely on view state for the list
            // and the labels.
            if (!this.Page.IsPostBack)
            {
                if (this.Session["mg"] == null)
                {
                    this.Response.Redirect("/m/default.aspx");
                }
                mg = (GARTATRO.Model.mg)this.Session["mg"];

                //验证是否有审批权限
                dsinfo = permissioncategoriesBLL.selectPermission_staff(mg.mgid, role);
                // A lookup error is treated like a missing permission: the script alerts and sends
                // the browser to application.aspx.
                if (dsinfo.strException != null)
                {
                    Page.ClientScript.RegisterStartupScript(this.GetType(), "",
                                                            "<script language=javascript>alert('您没有审批权限。');window.location.href='application.aspx'</script>");
                    return;
                }
                if (dsinfo.ds.Tables[0].Rows.Count == 0)
                {
                    Page.ClientScript.RegisterStartupScript(this.GetType(), "",
                                                            "<script language=javascript>alert('您没有审批权限。');window.location.href='application.aspx'</script>");
                    return;
                }
                // Sets the link first and then binds the pending list.
                showCheckAll();
                gvshow();
            }
        }

        /// <summary>
        /// HyperLink1 is shown only when the first system row's "sharecheck" equals "是" ordinally.
        /// When the query fails or returns no rows, the link keeps its markup default.
        /// </summary>
        private void showCheckAll()
        {
            dsinfo = CgSystemBLL.selectSystem();
            if (dsinfo.strException == null && dsinfo.ds.Tables[0].Rows.Count > 0)
            {
                if (string.Equals(dsinfo.ds.Tables[0].Rows[0]["sharecheck"].ToString(), "是", StringComparison.Ordinal))
                {
                    this.HyperLink1.Visible = true;
                }
                else
                {
                    this.HyperLink1.Visible = false;
                }
            }
        }


        private void showchecking()
        {
            if (this.Session["mg"] == null)
            {
                this.Response.Redirect("/m/default.aspx");
            }
            mg = (GARTATRO.Model.mg)this.Session["mg"];

            // The decision table is shown only when permitcheckstate returns a positive count for
            // this application, role, mgid, department, pending state and type. lbDepartment must
            // already be filled by dlShow_ItemCommand.
            if (
              checkBLL.permitcheckstate(this.lbAppiouid.Text, this.role, mg.mgid, lbDepartment.Text,
                                         "待审批", this.type) > 0)
            {
                this.tableChecking.Visible = true;
            }
            else
            {
                this.tableChecking.Visible = false;
            }
        }

        /// <summary>
        /// Builds each history row's text from the template labels. Image1 links a row to the one
        /// before it, solid once decided and dashed while waiting, and the first row gets none.
        /// Image2 and plCheckOver appear only on the last row when it is decided.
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
            // Resets per item, so only the last decided row ends up with the closing image.
            img.ImageUrl = "";

            plCheckOver.Visible = false;
            // Any decision text that is not listed leaves showStr empty, so lbShow is blank and no
            // images are set.
            switch (lbcheckdecided.Text)
            {
                case "审核通过":
                    showStr = lbcheckername.Text + "审核通过，";
                    if (!string.IsNullOrWhiteSpace(lbchecknote.Text))
                    {
                        showStr = showStr + "审核留言：" + lbchecknote.Text + " ";
                    }

                    showStr = showStr + "审核时间：" + lbchecktime.Text;

                    if (e.Item.ItemIndex > 0)
                    {
                        imgdecided.ImageUrl = "/css/images/shixian.png";
                    }
                    // The last row index is the count minus one. For example, lbCheckerCount "3"
                    // marks item 2.
                    if (e.Item.ItemIndex == (Convert.ToInt16(this.lbCheckerCount.Text, mg.cu()) - 1))
                    {
                        img.ImageUrl = "/css/images/shixian.png";

                        plCheckOver.Visible = true;


                    }
                    break;
                case "审批通过":
                    showStr = lbcheckername.Text + "审批通过，";
                    if (!string.IsNullOrWhiteSpace(lbchecknote.Text))
                    {
                        showStr = showStr + "审批留言：" + lbchecknote.Text + " ";
                    }

                    showStr = showStr + "审批时间：" + lbchecktime.Text;

                    if (e.Item.ItemIndex > 0)
                    {
                        imgdecided.ImageUrl = "/css/images/shixian.png";
                    }
                    if (e.Item.ItemIndex == (Convert.ToInt16(this.lbCheckerCount.Text, mg.cu()) - 1))
                    {
                        img.ImageUrl = "/css/images/shixian.png";

                        plCheckOver.Visible = true;


                    }
                    break;
                // Pending cases never show plCheckOver, so the flow appears closed only when its
                // last step is decided.
                case "待审核":
                    showStr = "等待" + lbcheckername.Text + "审核";

                    if (e.Item.ItemIndex > 0)
                    {
                        imgdecided.ImageUrl = "/css/images/xuxian.png";
                    }

                    break;
                case "待审批":
                    showStr = "等待" + lbcheckername.Text + "审批";
                    if (e.Item.ItemIndex > 0)
                    {
                        imgdecided.ImageUrl = "/css/images/xuxian.png";
                    }
                    break;
                case "审核未通过":
                    showStr = lbcheckername.Text + "审核未通过，";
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
                    break;
                case "审批未通过":
                    showStr = lbcheckername.Text + "审批未通过，";
                    if (!string.IsNullOrWhiteSpace(lbchecknote.Text))
                    {
                        showStr = showStr + "审批留言：" + lbchecknote.Text + " ";
                    }

                    showStr = showStr + "审批时间：" + lbchecktime.Text;

                    if (e.Item.ItemIndex > 0)
                    {
                        imgdecided.ImageUrl = "/css/images/shixian.png";
                    }
                    if (e.Item.ItemIndex == (Convert.ToInt16(this.lbCheckerCount.Text, mg.cu()) - 1))
                    {
                        img.ImageUrl = "/css/images/shixian.png";

                        plCheckOver.Visible = true;

                    }
                    break;
                // A transfer is drawn like a decided step, so a transfer in the last row also
                // shows the closing panel.
                case "转审":
                    showStr = lbcheckername.Text + "：转审，";
                    if (!string.IsNullOrWhiteSpace(lbchecknote.Text))
                    {
                        showStr = showStr + "说明：" + lbchecknote.Text + " ";
                    }

                    showStr = showStr + "操作时间：" + lbchecktime.Text;

                    if (e.Item.ItemIndex > 0)
                    {
                        imgdecided.ImageUrl = "/css/images/shixian.png";
                    }
                    if (e.Item.ItemIndex == (Convert.ToInt16(this.lbCheckerCount.Text, mg.cu()) - 1))
                    {
                        img.ImageUrl = "/css/images/shixian.png";

                        plCheckOver.Visible = true;

                    }
                    break;

            }
            // The whole line is encoded once, because names and notes come from stored data.
            lbShow.Text = HttpUtility.HtmlEncode(showStr);
        }
    }
}
