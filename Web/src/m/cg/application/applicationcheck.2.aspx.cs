/*
 * Lets a reviewer work through purchase applications waiting for review. Page_Load lets the page
 * go on only when selectPermission_staff returns rows for this user under role "申请"; gvshow then
 * lists the applications pending "待审核" for them. Picking one in dlShow_ItemCommand puts its id in
 * lbAppiouid and fills the header labels, attachments, line items with their sum in lbBudget, and
 * the check history. showchecking shows the decision table only when permitcheckstate is positive.
 * btTijiao sends the rblAudited choice to appcheck, which either records a rejection or finishes
 * or moves on the review. The labels lbAppiouid, lbBudget, lbDepartment and lbCheckerCount carry
 * state between postbacks.
 */
using CG.BLL;
using GARTATRO.Model;
using LS.DBUtility;
using System;
using System.Web;
using System.Web.UI;
using System.Web.UI.WebControls;

namespace Web.m.cg.application
{
    public partial class applicationcheck : System.Web.UI.Page
    {
        /// <summary>
        /// Only GetCgPath is called through this instance; message sending goes through the
        /// cg_class field below.
        /// </summary>
        private cg_class cgClass = new cg_class();
        private CG_Permissioncategories permissioncategoriesBLL = new CG_Permissioncategories();
        private CG_Application applicationBLL = new CG_Application();
        private datasetinfo dsinfo = new datasetinfo();
        private transitinfo trinfo = new transitinfo();
        private CG_Check checkBLL = new CG_Check();
        private lspublic lspub = new lspublic();
        private mg mg = new mg();
        private cg_class cg_class = new cg_class();

        /// <summary>
        /// Receives the return value of each sendmessage_app call in appcheck.
        /// </summary>
        private string strState = "";
        private string role = "申请";
        private string type = "申请";

        protected void Page_Load(object sender, EventArgs e)
        {
            if (!Page.IsPostBack)
            {
                if (Session["mg"] == null)
                {
                    Response.Redirect("/m/default.aspx");
                }
                mg = (mg)Session["mg"];
                // A failed query and an empty result lead to the same no-permission alert. The
                // redirect runs in the browser from the startup script, and the return keeps
                // gvshow from running.
                dsinfo = permissioncategoriesBLL.selectPermission_staff(mg.mgid, role);
                if (dsinfo.strException != null)
                {
                    this.ClientScript.RegisterStartupScript(GetType(), "", "<script language=javascript>alert('您没有审核权限。');window.location.href='application.aspx'</script>");
                    return;
                }
                if (dsinfo.ds.Tables[0].Rows.Count == 0)
                {
                    this.ClientScript.RegisterStartupScript(GetType(), "", "<script language=javascript>alert('您没有审核权限。');window.location.href='application.aspx'</script>");
                    return;
                }
                gvshow();
            }
        }

        /// <summary>
        /// Shows the pending list and hides the detail panel, then binds the applications that
        /// selectapplication_apping returns for this user with "待审核" and type "申请". When nothing is
        /// bound, a notice is shown.
        /// </summary>
        private void gvshow()//显示需要审核列表内容
        {
            dlShow.Visible = true;
            plList.Visible = false;
            if (Session["mg"] == null)
            {
                Response.Redirect("/m/default.aspx");
            }
            mg = (mg)Session["mg"];
            dsinfo = applicationBLL.selectapplication_apping(mg.mgid, "待审核", type);
            if (dsinfo.strException != null)
            {
                Page.ClientScript.RegisterStartupScript(GetType(), "", "<script>alert('" + dsinfo.strException + "')</script>");
                return;
            }
            dlShow.DataSource = dsinfo.ds;
            dlShow.DataBind();
            if (dlShow.Items.Count==0)
            {
                this.ClientScript.RegisterStartupScript(GetType(), "", "<script language=javascript>alert('暂时没有需要审核的采购申请。')</script>");
            }
        }

        protected void dlShow_ItemCommand(object source, DataListCommandEventArgs e)
        {
            // The clicked row's hidden id is copied into the page-level lbAppiouid, which
            // btTijiao, showcheck and the download handler read later.
            lbAppiouid.Text = ((Label)e.Item.FindControl("lbAppiouid")).Text;
            dsinfo = applicationBLL.selectapplication_appiouid(lbAppiouid.Text);
            if (dsinfo.strException != null)
            {
                Page.ClientScript.RegisterStartupScript(GetType(), "", "<script>alert('" + dsinfo.strException + "')</script>");
                return;
            }
            if (dsinfo.ds.Tables[0].Rows.Count > 0)
            {
                dlShow.Visible = false;
                plList.Visible = true;
                lbStaffid.Text = dsinfo.ds.Tables[0].Rows[0]["staffid"].ToString();
                lbStaff.Text = dsinfo.ds.Tables[0].Rows[0]["staff"].ToString();
                lbDepartment.Text = dsinfo.ds.Tables[0].Rows[0]["department"].ToString();
                lbApplicationdate.Text = dsinfo.ds.Tables[0].Rows[0]["applicationdate"].ToString();
                lbState.Text = dsinfo.ds.Tables[0].Rows[0]["state"].ToString();
                lbTitle.Text = dsinfo.ds.Tables[0].Rows[0]["title"].ToString();
                BulletedList1.Items.Clear();
                // Attachment names are stored as one '|'-separated string; each name becomes a
                // clickable item in BulletedList1.
                if (!string.IsNullOrWhiteSpace(dsinfo.ds.Tables[0].Rows[0]["attachment"].ToString()))
                {
                    lbFujian.Visible = true;
                    string[] fileList = dsinfo.ds.Tables[0].Rows[0]["attachment"].ToString().Trim().Split('|');
                    for (int i = 0; i < fileList.Length; i++)
                    {
                        BulletedList1.Items.Add(fileList[i]);
                    }
                }
                else
                {
                    lbFujian.Visible = false;
                }
                // showAppList sets lbBudget, which btTijiao parses later. showcheck binds the
                // history and then decides whether the decision table is visible.
                showAppList();
                showcheck();
            }
        }

        protected void btTijiao_Click(object sender, EventArgs e)
        {
            double count;
            try
            {
                // lbBudget was written with double.ToString under the current culture and is read
                // back under the same culture, e.g. "350.5" becomes 350.5.
                count = Convert.ToDouble(lbBudget.Text);
            }
            catch (Exception)
            {
                Page.ClientScript.RegisterStartupScript(GetType(), "", "<script>alert('读取数据错误')</script>");
                return;
            }
            appcheck(lbAppiouid.Text, this.rblAudited.SelectedValue, this.tbChecknote.Text.Trim(),lbDepartment.Text, count);
            // Rebinds the history and the decision table so that the new decision shows at once.
            showcheck();
        }

        /// <summary>
        /// Sets lbCheckerCount before binding dlCheck, because dlCheck_ItemDataBound compares each
        /// item index with that count to find the last row.
        /// </summary>
        private void showcheck()
        {
            dsinfo = checkBLL.selectCheck(lbAppiouid.Text, type);
            if (dsinfo.strException != null)
            {
                Page.ClientScript.RegisterStartupScript(GetType(), "", "<script>alert('" + dsinfo.strException + "')</script>");
                return;
            }
            lbCheckerCount.Text = dsinfo.ds.Tables[0].Rows.Count.ToString();
            dlCheck.DataSource = dsinfo.ds;
            dlCheck.DataBind();
            showchecking();
        }

        private void appcheck(string strAppiouid,string strAudited,string strChecknote,string strDepartment,double dCount)
        {
            if (Session["mg"] == null)
            {
                Response.Redirect("/m/default.aspx");
            }
            mg = (mg)Session["mg"];
            // Records this user's decision and note, with role, department and type, before the
            // application state changes.
            trinfo = checkBLL.updateCheck(strAppiouid, mg.mgid, strAudited, strChecknote, role, strDepartment,type);
            if (trinfo.strException != null)
            {
                Page.ClientScript.RegisterStartupScript(GetType(), "", "<script>alert('" + trinfo.strException + "')</script>");
                return;
            }
            // A rejection sets the application state to "审核未通过" and calls delCheck_notcheck for
            // this application. The message is then sent with "审核".
            if (strAudited.Equals("审核未通过"))
            {
                trinfo = applicationBLL.UpdateApplicationIouid(strAppiouid,strAudited);
                if (trinfo.strException != null)
                {
                    Page.ClientScript.RegisterStartupScript(GetType(), "", "<script>alert('" + trinfo.strException + "')</script>");
                    return;
                }
                trinfo = checkBLL.delCheck_notcheck(strAppiouid,type);
                if (trinfo.strException != null)
                {
                    Page.ClientScript.RegisterStartupScript(GetType(), "", "<script>alert('" + trinfo.strException + "')</script>");
                    return;
                }
                strState = cg_class.sendmessage_app(strAppiouid, strAudited, "审核");
            }
            else
            {
                dsinfo = checkBLL.selectCheck_iouid(strAppiouid, type);
                if (dsinfo.strException != null)
                {
                    Page.ClientScript.RegisterStartupScript(GetType(), "", "<script>alert('" + dsinfo.strException + "')</script>");
                    return;
                }
                // For any other choice, when the first check row's checker is this user, the
                // application takes the chosen state, Sqgl runs with the budget, and the message
                // is sent with "审批". Otherwise the state becomes "审核中" and the plain message is
                // sent.
                if (dsinfo.ds.Tables[0].Rows[0]["checker"].ToString().Trim().Equals(mg.mgid))
                {
                    trinfo = applicationBLL.UpdateApplicationIouid(strAppiouid,strAudited);
                    if (trinfo.strException != null)
                    {
                        Page.ClientScript.RegisterStartupScript(GetType(), "", "<script>alert('" + trinfo.strException + "')</script>");
                        return;
                    }
                    string str = applicationBLL.Sqgl(strAppiouid, dCount);
                    if (!string.IsNullOrWhiteSpace(str))
                    {
                        Page.ClientScript.RegisterStartupScript(GetType(), "", "<script>alert('" + str + "')</script>");
                        return;
                    }
                    strState = cg_class.sendmessage_app(strAppiouid, strAudited, "审批");
                }
                else
                {
                    trinfo = applicationBLL.UpdateApplicationIouid(strAppiouid, "审核中");
                    strState = cg_class.sendmessage_app(strAppiouid);
                }
            }
        }

        protected void BulletedList1_Click(object sender, BulletedListEventArgs e)
        {
            // The file name is the clicked item's text, and the folder comes from GetCgPath for
            // the current application id.
            lspub.DownFile(this.cgClass.GetCgPath(this.lbAppiouid.Text), this.BulletedList1.Items[e.Index].Text, Page);
        }

        /// <summary>
        /// Clears the detail labels, note and bound lists, then gvshow re-queries the pending list,
        /// so items already decided no longer show.
        /// </summary>
        protected void btBack_Click(object sender, EventArgs e)
        {
            dlShow.Visible = true;
            plList.Visible = false;
            lbAppiouid.Text = "";
            lbStaffid.Text = "";
            lbApplicationdate.Text = "";
            lbTitle.Text = "";
            tbChecknote.Text = "";
            dlCheck.DataSource = null;
            dlCheck.DataBind();
            dlList.DataSource = null;
            dlList.DataBind();
            gvshow();
        }

        private void showAppList()
        {
            double count = 0;
            dsinfo = applicationBLL.selectApplist(lbAppiouid.Text);
            if (dsinfo.strException != null)
            {
                Page.ClientScript.RegisterStartupScript(GetType(), "", "<script>alert('" + dsinfo.strException + "')</script>");
                return;
            }
            for (int i = 0; i < dsinfo.ds.Tables[0].Rows.Count; i++)
            {
                // Sums each line's total column under the current culture; rows of 100 and 250.5
                // give "350.5".
                count = count + Convert.ToDouble(dsinfo.ds.Tables[0].Rows[i]["total"].ToString());
            }
            lbBudget.Text = count.ToString();

            dlList.DataSource = dsinfo.ds;
            dlList.DataBind();
        }

        private void showchecking()
        {
            if (Session["mg"] == null)
            {
                Response.Redirect("/m/default.aspx");
            }
            mg = (mg)Session["mg"];
            // The decision table is shown only when permitcheckstate, called with this
            // application, user, department and "待审核", returns a count above zero.
            if (checkBLL.permitcheckstate(lbAppiouid.Text, role, mg.mgid, lbDepartment.Text, "待审核", type) > 0)
            {
                this.tableChecking.Visible = true;
            }
            else
            {
                this.tableChecking.Visible = false;
            }
        }

        /// <summary>
        /// Builds each history row's text from its checkdecided value, the checker name, the note
        /// and the time. img1 is set for every row after the first, with one image for decided rows
        /// and another for pending ones. img2 and plCheckOver are set only on a decided last row.
        /// </summary>
        protected void dlCheck_ItemDataBound(object sender, DataListItemEventArgs e)
        {
            string message = "";
            Label lbShow = (Label)e.Item.FindControl("lbShow");
            Label lbCheckername = (Label)e.Item.FindControl("lbcheckername");
            Label lbCheckdecided = (Label)e.Item.FindControl("lbcheckdecided");
            Label lbChecknote = (Label)e.Item.FindControl("lbchecknote");
            Label lbChecktime = (Label)e.Item.FindControl("lbchecktime");
            Image img1 = (Image)e.Item.FindControl("Image1");
            Image img2 = (Image)e.Item.FindControl("Image2");
            Panel plCheckOver = (Panel)e.Item.FindControl("plCheckOver");
            // Each row starts with img2 cleared and the panel hidden, so pending rows never show
            // the end marker.
            img2.ImageUrl = "";
            plCheckOver.Visible = false;
            switch (lbCheckdecided.Text)
            {
                case "审核通过":
                    message = lbCheckername.Text + "审核通过，";
                    if (!string.IsNullOrWhiteSpace(lbChecknote.Text))
                    {
                        message = message + "审核留言：" + lbChecknote.Text + " ";
                    }
                    message = message + "审核时间：" + lbChecktime.Text;
                    if (e.Item.ItemIndex > 0)
                    {
                        img1.ImageUrl = "/css/images/shixian.png";
                    }
                    // The last row has index count - 1; with three history rows, only index 2 gets
                    // the end image and panel.
                    if (e.Item.ItemIndex == Convert.ToInt16(lbCheckerCount.Text, mg.cu()) - 1)
                    {
                        img2.ImageUrl = "/css/images/shixian.png";
                        plCheckOver.Visible = true;
                    }
                    break;
                case "审批通过":
                    message = lbCheckername.Text + "审批通过，";
                    if (!string.IsNullOrWhiteSpace(lbChecknote.Text))
                    {
                        message = message + "审批留言：" + lbChecknote.Text + " ";
                    }
                    message = message + "审批时间：" + lbChecktime.Text;
                    if (e.Item.ItemIndex > 0)
                    {
                        img1.ImageUrl = "/css/images/shixian.png";
                    }
                    if (e.Item.ItemIndex == Convert.ToInt16(lbCheckerCount.Text) - 1)
                    {
                        img2.ImageUrl = "/css/images/shixian.png";
                        plCheckOver.Visible = true;
                    }
                    break;
                // Pending rows get only the waiting text and a connector image, with no time or
                // note.
                case "待审核":
                    message = "等待" + lbCheckername.Text + "审核";
                    if (e.Item.ItemIndex > 0)
                    {
                        img1.ImageUrl = "/css/images/xuxian.png";
                    }
                    break;
                case "待审批":
                    message = "等待" + lbCheckername.Text + "审批";
                    if (e.Item.ItemIndex > 0)
                    {
                        img1.ImageUrl = "/css/images/xuxian.png";
                    }
                    break;
                case "审核未通过":
                    message = lbCheckername.Text + "审核未通过，";
                    if (!string.IsNullOrWhiteSpace(lbChecknote.Text))
                    {
                        message = message + "审核留言：" + lbChecknote.Text + " ";
                    }
                    message = message + "审核时间：" + lbChecktime.Text;
                    if (e.Item.ItemIndex > 0)
                    {
                        img1.ImageUrl = "/css/images/shixian.png";
                    }
                    if (e.Item.ItemIndex == Convert.ToInt16(lbCheckerCount.Text, mg.cu()) - 1)
                    {
                        img2.ImageUrl = "/css/images/shixian.png";
                        plCheckOver.Visible = true;
                    }
                    break;
                case "审批未通过":
                    message = lbCheckername.Text + "审批未通过，";
                    if (!string.IsNullOrWhiteSpace(lbChecknote.Text))
                    {
                        message = message + "审批留言：" + lbChecknote.Text + " ";
                    }
                    message = message + "审批时间：" + lbChecktime.Text;
                    if (e.Item.ItemIndex > 0)
                    {
                        img1.ImageUrl = "/css/images/shixian.png";
                    }
                    if (e.Item.ItemIndex == Convert.ToInt16(lbCheckerCount.Text, mg.cu()) - 1)
                    {
                        img2.ImageUrl = "/css/images/shixian.png";
                        plCheckOver.Visible = true;
                    }
                    break;
                // This case adds a "说明：" note label and an operation time; like the decided cases,
                // it marks the end when it is the last row.
                case "转审":
                    message = lbCheckername.Text + "：转审，";
                    if (!string.IsNullOrWhiteSpace(lbChecknote.Text))
                    {
                        message = message + "说明：" + lbChecknote.Text + " ";
                    }
                    message = message + "操作时间：" + lbChecktime.Text;
                    if (e.Item.ItemIndex > 0)
                    {
                        img1.ImageUrl = "/css/images/shixian.png";
                    }
                    if (e.Item.ItemIndex == Convert.ToInt16(lbCheckerCount.Text, mg.cu()) - 1)
                    {
                        img2.ImageUrl = "/css/images/shixian.png";
                        plCheckOver.Visible = true;
                    }
                    break;
            }
            // A checkdecided value outside these cases leaves the row text empty.
            lbShow.Text = message;
        }
    }
}
