/*
 * Runs the contract review step. A user in the 合同 role sees the contracts waiting for review
 * (待审核), opens one to see its company, price, title, department, attached files and review
 * history, and submits a decision. Page_Load checks the session and the role, then GvShow fills
 * the pending list. DlShowItemCommand switches to the detail panel and writes the contract id into
 * lbIouid, and every later handler reads the id back from that label. BtTijiaoClick records the
 * decision through AppCheck, which also sets the contract's status and sends a notice, then
 * ShowCheck rebinds the history, whose item count DlCheckItemDataBound uses to find the last
 * entry.
 */
using System;
using System.Data;
using System.Data.SqlClient;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.HtmlControls;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;

namespace Web.m.cg.contract
{
    public partial class ContractCheck : Page
    {
        private readonly CgClass cg_class = new CgClass();//采购公用类
        private readonly CG.BLL.CGCheck checkBLL = new CG.BLL.CGCheck();
        private readonly CG.BLL.CGPermissioncCategories permissioncategoriesBLL = new CG.BLL.CGPermissioncCategories();//权限类别
        /// <summary>
        /// Each BLL call result is checked through StrException: when it is non-null, the handler
        /// shows it in an alert and stops.
        /// </summary>
        private GARTATRO.Model.DataSetInfo dsinfo = new GARTATRO.Model.DataSetInfo();
        private GARTATRO.Model.TransitInfo trinfo = new GARTATRO.Model.TransitInfo();
        private readonly CG.BLL.CGContract contractBLL = new CG.BLL.CGContract();
        private readonly LsClass LsC = new LsClass();
        private GARTATRO.Model.Mg mg = new GARTATRO.Model.Mg();
        /// <summary>
        /// Passed to every check-record query so that only records of the contract workflow are
        /// read, written or deleted.
        /// </summary>
        private readonly string type = "合同";//流程类别
        /// <summary>
        /// Used for the permission check on first load and also passed into checkBLL.Up when a
        /// decision is recorded.
        /// </summary>
        private readonly string role = "合同";//角色

        protected void Page_Load(object sender, EventArgs e)
        {
            // Runs only on the first GET, so postbacks keep the lists and labels as they were last
            // rendered instead of rebinding them.
            if (!Page.IsPostBack)
            {
                if (Session["mg"] == null)
                {
                    // Response.Redirect(string) ends the response, so the cast of the session
                    // value below does not run without a session.
                    Response.Redirect("/m/Default.aspx");
                }
                mg = (GARTATRO.Model.Mg)Session["mg"];
                if (!permissioncategoriesBLL.ExistStaff(mg.MgId, role))
                {
                    // Without the role, the script alerts "no review permission" and sends the
                    // browser to the application page, and the return leaves the list unbound.
                    ClientScript.RegisterStartupScript(GetType(), "", "<script language=javascript>alert('您没有审核权限。');window.location.href='/m/cg/application/Application.aspx'</script>");
                    return;
                }
                GvShow();
            }
        }

        /// <summary>
        /// Switches the page back to list mode and binds the contracts for the current user's MgId
        /// that have status 待审核; on a load error it shows the message and leaves the list unbound.
        /// </summary>
        private void GvShow()
        {
            dlShow.Visible = true;
            plList.Visible = false;
            if (Session["mg"] == null)
            {
                Response.Redirect("/m/Default.aspx");
            }
            mg = (GARTATRO.Model.Mg)Session["mg"];
            dsinfo = contractBLL.Select(mg.MgId, "待审核");
            if (dsinfo.StrException != null)
            {
                Page.ClientScript.RegisterStartupScript(GetType(), "", "<script>alert('" + dsinfo.StrException + "')</script>");
                return;
            }
            dlShow.DataSource = dsinfo.Ds;
            dlShow.DataBind();
        }

        /// <summary>
        /// Raised by a command button in a dlShow item; the contract id comes from that item's
        /// hidden lbAppiouid label, not from the command arguments.
        /// </summary>
        protected void DlShowItemCommand(object source, DataListCommandEventArgs e)
        {
            dlShow.Visible = false;
            plList.Visible = true;
            lbIouid.Text = ((Label)e.Item.FindControl("lbAppiouid")).Text;
            // Only the first returned row is used; when no row comes back, the panel is shown but
            // none of the labels or the history are filled.
            DataTable dt = contractBLL.Select(lbIouid.Text);
            if (dt.Rows.Count > 0)
            {
                lbCompany.Text = dt.Rows[0]["company"].ToString();
                lbPrice.Text = dt.Rows[0]["price"].ToString();
                lbBiaoti.Text = dt.Rows[0]["conname"].ToString();
                BulletedList1.Items.Clear();
                // A blank contractplan adds no items, which keeps the list from showing a single
                // empty file name.
                if (!string.IsNullOrWhiteSpace(dt.Rows[0]["contractplan"].ToString()))
                {
                    // contractplan holds file names joined by '|', so "a.pdf|b.doc" gives two
                    // download items. Trim only strips the ends, so "a||b" still yields an empty
                    // middle item.
                    string[] str = dt.Rows[0]["contractplan"].ToString().Trim().Split('|');
                    for (int i = 0; i < str.Length; i++)
                    {
                        BulletedList1.Items.Add(str[i]);
                    }
                }
                lbDepartment.Text = dt.Rows[0]["department"].ToString();

                tableChecking.Visible = true; ShowCheck();
            }
        }

        /// <summary>
        /// Binds the contract's check records, stores their count, then binds again. The second
        /// bind is needed because DlCheckItemDataBound reads lbCheckerCount while binding, and
        /// during the first bind that label still holds the previous count. Example: three records
        /// give "3", and on the second bind item 2 is recognised as the last.
        /// </summary>
        private void ShowCheck()
        {
            dlCheck.DataSource = checkBLL.Select(lbIouid.Text, type);
            dlCheck.DataBind();
            lbCheckerCount.Text = dlCheck.Items.Count.ToString();//计算审批的总数
            dlCheck.DataBind();
        }

        /// <summary>
        /// ShowCheck runs even when AppCheck stopped on an error, so the history always reflects
        /// what was actually stored.
        /// </summary>
        protected void BtTijiaoClick(object sender, EventArgs e)
        {
            AppCheck(lbIouid.Text, rblAudited.SelectedValue, tbChecknote.Text.Trim(), lbDepartment.Text);
            ShowCheck();
        }

        /// <summary>
        /// Records the current user's decision first, then moves the contract's status. Each step
        /// returns on error, so a failed write leaves later steps undone.
        /// </summary>
        private void AppCheck(string strAppiouid, string strAudited, string strChecknote, string strDepartment)
        {
            if (Session["mg"] == null)
            {
                Response.Redirect("/m/Default.aspx");
            }
            mg = (GARTATRO.Model.Mg)Session["mg"];
            trinfo = checkBLL.Up(strAppiouid, mg.MgId, strAudited, strChecknote, role, strDepartment, type);
            if (trinfo.StrException != null)
            {
                Page.ClientScript.RegisterStartupScript(GetType(), "", "<script>alert('" + trinfo.StrException + "')</script>");
                return;
            }
            // On rejection the contract takes the rejected status, the records not yet checked for
            // it are deleted so no one else is asked to review, and the applicant is notified with
            // "审核".
            if (strAudited == "审核未通过")
            {
                trinfo = contractBLL.Up1(strAppiouid, strAudited);
                if (trinfo.StrException != null)
                {
                    Page.ClientScript.RegisterStartupScript(GetType(), "", "<script>alert('" + trinfo.StrException + "')</script>");
                    return;
                }
                trinfo = checkBLL.DelNotCheck(strAppiouid, type);//删除未审批记录
                if (trinfo.StrException != null)
                {
                    Page.ClientScript.RegisterStartupScript(GetType(), "", "<script>alert('" + trinfo.StrException + "')</script>");
                    return;
                }
                cg_class.SendMessageApp(strAppiouid, strAudited, "审核");
                //申请不通过，发送消息
            }
            else
            {
                // Ordinal comparison, so the checker id must match MgId exactly, including case.
                // When GetChecker returns someone else, the contract is set to 审核中 and
                // SendMessageApp is called with the id alone.
                if (!string.Equals(checkBLL.GetChecker(strAppiouid, type), mg.MgId, StringComparison.Ordinal))
                {
                    trinfo = contractBLL.Up1(strAppiouid, "审核中");//审批状态，审核中
                    if (trinfo.StrException != null)
                    {
                        Page.ClientScript.RegisterStartupScript(GetType(), "", "<script>alert('" + trinfo.StrException + "')</script>");
                        return;
                    }
                    cg_class.SendMessageApp(strAppiouid);
                }
                else
                {
                    // When the current user is the checker GetChecker returns, the submitted
                    // decision becomes the contract's status, then Htgl runs; any non-blank text
                    // it returns is shown and stops the notice.
                    trinfo = contractBLL.Up1(strAppiouid, strAudited);//最后一级审核
                    if (trinfo.StrException != null)
                    {
                        Page.ClientScript.RegisterStartupScript(GetType(), "", "<script>alert('" + trinfo.StrException + "')</script>");
                        return;
                    }
                    string showinfo = contractBLL.Htgl(strAppiouid);
                    if (!string.IsNullOrWhiteSpace(showinfo))
                    {
                        Page.ClientScript.RegisterStartupScript(GetType(), "", "<script>alert('" + showinfo + "')</script>");
                        return;
                    }
                    cg_class.SendMessageApp(strAppiouid, strAudited, "审批");
                }
            }
        }

        /// <summary>
        /// Header and footer rows are skipped. Mouseover saves the row's colour in the page-global
        /// script variable c, and mouseout restores it.
        /// </summary>
        protected void GridView1RowDataBound(object sender, GridViewRowEventArgs e)
        {
            if (e.Row.RowType == DataControlRowType.DataRow)
            {
                e.Row.Attributes.Add("onmouseover", "c=this.style.backgroundColor;this.style.backgroundColor='#99CCFF'");
                e.Row.Attributes.Add("onmouseout", "this.style.backgroundColor=c");
            }
        }

        //下载文件
        protected void BulletedList1Click(object sender, BulletedListEventArgs e)
        {
            // The clicked item's text is the file name, and the folder comes from GetCgPath for
            // the open contract id.
            LsC.DownFile(cg_class.GetCgPath(lbIouid.Text), BulletedList1.Items[e.Index].Text, Page);
        }

        /// <summary>
        /// Clears the detail labels and empties the history before returning to the list;
        /// lbDepartment keeps its text until the next item is opened.
        /// </summary>
        protected void BtBackClick(object sender, EventArgs e)
        {
            lbIouid.Text = "";
            lbCompany.Text = "";
            lbPrice.Text = "";
            lbBiaoti.Text = "";
            dlCheck.DataSource = null;
            dlCheck.DataBind();
            GvShow();
        }

        /// <summary>
        /// Builds one line of text per history record from the decision text in its template
        /// labels. Image1 links an entry to the one above and is skipped for item 0. Image2 and
        /// plCheckOver are shown only on the last item, when that record is a finished decision.
        /// </summary>
        protected void DlCheckItemDataBound(object sender, DataListItemEventArgs e)
        {
            string label = "";
            Label lbShow = (Label)e.Item.FindControl("lbShow");
            Label lbcheckername = (Label)e.Item.FindControl("lbcheckername");//审核人
            Label lbcheckdecided = (Label)e.Item.FindControl("lbcheckdecided");//审核结果
            Label lbchecknote = (Label)e.Item.FindControl("lbchecknote");//审核说明
            Label lbchecktime = (Label)e.Item.FindControl("lbchecktime");//审核时间
            Image image1 = (Image)e.Item.FindControl("Image1");
            Image image2 = (Image)e.Item.FindControl("Image2");
            Panel plCheckOver = (Panel)e.Item.FindControl("plCheckOver");
            // Reset first so that pending or unmatched items never show the end marker; a decision
            // text matching no case leaves lbShow empty.
            image2.ImageUrl = "";
            plCheckOver.Visible = false;
            switch (lbcheckdecided.Text)
            {
                case "审核通过":
                    label = lbcheckername.Text + "审核通过，";
                    if (!string.IsNullOrWhiteSpace(lbchecknote.Text))
                    {
                        label += "审核留言：" + lbchecknote.Text + " ";
                    }
                    label += "审核时间：" + lbchecktime.Text;
                    if (e.Item.ItemIndex > 0)
                    {
                        image1.ImageUrl = "/css/images/shixian.png";
                    }
                    // The last item is found by index against the stored count minus one: with a
                    // count of "4", item 3 gets the end marker.
                    if (e.Item.ItemIndex == Convert.ToInt16(lbCheckerCount.Text, mg.Cu()) - 1)
                    {
                        image2.ImageUrl = "/css/images/shixian.png";
                        plCheckOver.Visible = true;
                    }
                    break;
                case "审批通过"://审批通过
                    label = lbcheckername.Text + "审批通过，";
                    if (!string.IsNullOrWhiteSpace(lbchecknote.Text))
                    {
                        label += "审批留言：" + lbchecknote.Text + " ";
                    }
                    label += "审批时间：" + lbchecktime.Text;
                    if (e.Item.ItemIndex > 0)
                    {
                        image1.ImageUrl = "/css/images/shixian.png";
                    }
                    if (e.Item.ItemIndex == Convert.ToInt16(lbCheckerCount.Text, mg.Cu()) - 1)
                    {
                        image2.ImageUrl = "/css/images/shixian.png";
                        plCheckOver.Visible = true;
                    }
                    break;
                // Pending entries use the dashed connector and never get the end marker, since no
                // decision has been made on them yet.
                case "待审核":
                    label = "等待" + lbcheckername.Text + "审核";
                    if (e.Item.ItemIndex > 0)
                    {
                        image1.ImageUrl = "/css/images/xuxian.png";
                    }
                    break;
                case "待审批":
                    label = "等待" + lbcheckername.Text + "审批";
                    if (e.Item.ItemIndex > 0)
                    {
                        image1.ImageUrl = "/css/images/xuxian.png";
                    }
                    break;
                case "审核未通过":
                    label = lbcheckername.Text + "审核未通过，";
                    if (!string.IsNullOrWhiteSpace(lbchecknote.Text))
                    {
                        label += "审核留言：" + lbchecknote.Text + " ";
                    }
                    label += "审核时间：" + lbchecktime.Text;
                    if (e.Item.ItemIndex > 0)
                    {
                        image1.ImageUrl = "/css/images/shixian.png";
                    }
                    if (e.Item.ItemIndex == Convert.ToInt16(lbCheckerCount.Text, mg.Cu()) - 1)
                    {
                        image2.ImageUrl = "/css/images/shixian.png";
                        plCheckOver.Visible = true;
                    }
                    break;
                case "审批未通过"://审批未通过
                    label = lbcheckername.Text + "审批未通过，";
                    if (!string.IsNullOrWhiteSpace(lbchecknote.Text))
                    {
                        label += "审批留言：" + lbchecknote.Text + " ";
                    }
                    label += "审批时间：" + lbchecktime.Text;
                    if (e.Item.ItemIndex > 0)
                    {
                        image1.ImageUrl = "/css/images/shixian.png";
                    }
                    if (e.Item.ItemIndex == Convert.ToInt16(lbCheckerCount.Text, mg.Cu()) - 1)
                    {
                        image2.ImageUrl = "/css/images/shixian.png";
                        plCheckOver.Visible = true;
                    }
                    break;
                // A forwarded entry counts as finished: it uses the solid connector and can carry
                // the end marker.
                case "转审"://转审
                    label = lbcheckername.Text + "：转审，";
                    if (!string.IsNullOrWhiteSpace(lbchecknote.Text))
                    {
                        label += "说明：" + lbchecknote.Text + " ";
                    }
                    label += "操作时间：" + lbchecktime.Text;
                    if (e.Item.ItemIndex > 0)
                    {
                        image1.ImageUrl = "/css/images/shixian.png";
                    }
                    if (e.Item.ItemIndex == Convert.ToInt16(lbCheckerCount.Text, mg.Cu()) - 1)
                    {
                        image2.ImageUrl = "/css/images/shixian.png";
                        plCheckOver.Visible = true;
                    }
                    break;
            }
            lbShow.Text = label;
        }
    }
}
