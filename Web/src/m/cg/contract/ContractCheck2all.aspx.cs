/*
 * A Web Forms page where a user in the contract-management role reviews contracts awaiting
 * approval (待审批) and records a decision on one. On first load it checks the session user, the role
 * and the share-check setting, then fills dlShow with the pending contracts. Picking a contract
 * fills the plList detail view and the check history in dlCheck, and keeps the contract id in
 * lbIouid across postbacks. Submitting repeats the checks, hands the pending step to the current
 * user if someone else holds it, stores the decision through contractBLL.UpCheck1 and rebinds the
 * history. Failures reported in StrException are shown as a browser alert, and that step stops.
 */
using System;
using System.Data;
using System.Web.UI.WebControls;
using GARTATRO.Model;

namespace Web.m.cg.contract
{
    public partial class ContractCheck2all : System.Web.UI.Page
    {
        readonly CG.BLL.CGSystem CgSystemBLL = new CG.BLL.CGSystem();
        readonly CG.BLL.CGCheck checkBLL = new CG.BLL.CGCheck();
        readonly CG.BLL.CGPermissioncCategories permissioncategoriesBLL = new CG.BLL.CGPermissioncCategories();
        readonly CgClass cgClass = new CgClass();
        DataSetInfo dsinfo = new DataSetInfo();
        TransitInfo trinfo = new TransitInfo();
        readonly CG.BLL.CGContract contractBLL = new CG.BLL.CGContract();
        readonly LsClass LsC = new LsClass();
        /// <summary>
        /// Replaced with the session user before any permission check or write; it stays the
        /// initial instance on postbacks that never read the session.
        /// </summary>
        Mg mg = new Mg();
        /// <summary>
        /// Category passed to every checkBLL call here, so only contract check records are read,
        /// counted or written.
        /// </summary>
        readonly string type = "合同";
        // 角色分类
        readonly string role = "合同管理";

        protected void Page_Load(object sender, EventArgs e)
        {
            // The checks and the pending list run only on first load, so BtTijiaoClick repeats its
            // own checks on postback.
            if (!Page.IsPostBack)
            {
                if (Session["mg"] == null)
                {
                    // Response.Redirect with only a URL ends the response, so the cast below runs
                    // only when a session user exists.
                    Response.Redirect("/m/Default.aspx");
                }
                mg = (Mg)Session["mg"];
                if (!permissioncategoriesBLL.ExistStaff(mg.MgId, role))
                {
                    // Users outside the role get an alert and a client-side jump to the
                    // application page; returning here leaves the list unbound.
                    ClientScript.RegisterStartupScript(GetType(), "", "<script language=javascript>alert('您没有审核权限。');window.location.href='/m/cg/application/Application.aspx'</script>");
                    return;
                }
                ShowCheckAll();
                // ShowCheckAll only registers an alert, so this second test of the same setting is
                // what keeps the list from loading when sharing is off.
                if (!string.Equals(CgSystemBLL.GetShareCheck(), "是", StringComparison.Ordinal))
                {
                    return;
                }
                GvShow();
            }

        }

        /// <summary>
        /// Registers the no-view-permission alert and redirect script when the share-check setting
        /// is not 是; it changes nothing else on the page.
        /// </summary>
        private void ShowCheckAll()
        {
            if (!string.Equals(CgSystemBLL.GetShareCheck(), "是", StringComparison.Ordinal))
            {
                ClientScript.RegisterStartupScript(GetType(), "", "<script language=javascript>alert('您没有查看权限。');window.location.href='/m/cg/application/Application.aspx'</script>");
                return;
            }
        }

        private void GvShow()
        {
            dlShow.Visible = true;
            plList.Visible = false;
            // Only contracts whose status is 待审批 are listed; on error the alert is shown and
            // dlShow is not rebound.
            dsinfo = contractBLL.SelectContract("待审批");
            if (dsinfo.StrException != null)
            {
                Page.ClientScript.RegisterStartupScript(GetType(), "", "<script>alert('" + dsinfo.StrException + "')</script>");
                return;
            }
            dlShow.DataSource = dsinfo.Ds;
            dlShow.DataBind();
        }

        protected void DlShowItemCommand(object source, DataListCommandEventArgs e)
        {
            dlShow.Visible = false;
            plList.Visible = true;
            // The id comes from the clicked item's label and is kept in lbIouid, which ShowCheck,
            // BtTijiaoClick and BulletedList1Click read later as the selected contract.
            lbIouid.Text = ((Label)e.Item.FindControl("lbAppiouid")).Text;
            DataTable dt = contractBLL.Select(lbIouid.Text);
            if (dt.Rows.Count > 0)
            {
                lbCompany.Text = dt.Rows[0]["company"].ToString();
                lbPrice.Text = dt.Rows[0]["price"].ToString();
                lbBiaoti.Text = dt.Rows[0]["conname"].ToString();
                BulletedList1.Items.Clear();
                if (!string.IsNullOrWhiteSpace(dt.Rows[0]["contractplan"].ToString()))
                {
                    // contractplan holds file names joined by '|', so "a.pdf|b.doc" becomes two
                    // list items, and BulletedList1Click downloads by the item text.
                    string[] str = dt.Rows[0]["contractplan"].ToString().Trim().Split('|');
                    for (int i = 0; i < str.Length; i++)
                    {
                        BulletedList1.Items.Add(str[i]);
                    }
                }
                lbDepartment.Text = dt.Rows[0]["department"].ToString();
                // Shown first; ShowChecking then hides it again unless a pending approval record
                // exists.
                tableChecking.Visible = true;
                ShowCheck();
            }
        }


        private void ShowCheck()
        {
            dlCheck.DataSource = checkBLL.Select(lbIouid.Text, type);
            dlCheck.DataBind();
            // The first bind is needed to count the items. The count goes into lbCheckerCount,
            // which DlCheckItemDataBound reads to find the last record, so the list is bound again
            // with the right count. With 3 records, the second pass marks index 2 as last.
            lbCheckerCount.Text = dlCheck.Items.Count.ToString();
            dlCheck.DataBind();
            ShowChecking();
        }

        private void ShowChecking()
        {
            // The decision form appears only when PermitCheckState reports more than zero 待审批
            // records for this contract.
            if (checkBLL.PermitCheckState(lbIouid.Text, "待审批", type) > 0)
            {
                tableChecking.Visible = true;
            }
            else
            {
                tableChecking.Visible = false;
            }
        }




        protected void BtTijiaoClick(object sender, EventArgs e)
        {
            if (Session["mg"] == null)
            {
                Response.Redirect("/m/Default.aspx");
            }
            mg = (Mg)Session["mg"];
            // Page_Load skipped its checks on this postback, so the share setting and role are
            // tested again here; if either fails, the method returns with no message.
            if (!string.Equals(CgSystemBLL.GetShareCheck(), "是", StringComparison.Ordinal) || !permissioncategoriesBLL.ExistStaff(mg.MgId, role))
            {
                return;
            }
            // A null checker also fails the ordinal comparison below and takes the transfer path.
            string checker = checkBLL.GetChecker(lbIouid.Text, type, "待审批");
            if (!string.Equals(checker, mg.MgId, StringComparison.Ordinal))
            {
                // 当前操作人不是当前审核人时插入一条转审记录
                trinfo = checkBLL.Up(lbIouid.Text, checker, "转审", "由" + mg.MgId + " " + mg.MgName + "操作转审", "待审批", type);
                if (trinfo.StrException != null)
                {
                    Page.ClientScript.RegisterStartupScript(GetType(), "", "<script>alert('" + trinfo.StrException + "')</script>");
                    return;
                }
                // Adds a pending record under the current user's id, the same id AppCheck then
                // passes to UpCheck1.
                trinfo = checkBLL.Ins(type, lbIouid.Text, mg.MgId, mg.MgName, "0", "待审批", "");
                if (trinfo.StrException != null)
                {
                    Page.ClientScript.RegisterStartupScript(GetType(), "", "<script>alert('" + trinfo.StrException + "')</script>");
                    return;
                }
            }

            // The decision value comes straight from rblAudited and the note is trimmed; the
            // history is rebound afterwards even if AppCheck showed an error.
            AppCheck(lbIouid.Text, rblAudited.SelectedValue, tbChecknote.Text.Trim());
            ShowCheck();
        }


        /// <summary>
        /// Reads the session user again because it receives only the contract id, decision and
        /// note; a failed write becomes an alert.
        /// </summary>
        private void AppCheck(string strAppiouid, string strAudited, string strChecknote)
        {
            if (Session["mg"] == null)
            {
                Response.Redirect("/m/Default.aspx");
            }
            mg = (Mg)Session["mg"];
            trinfo = contractBLL.UpCheck1(strAppiouid, mg.MgId, strAudited, strChecknote);
            if (trinfo.StrException != null)
            {
                Page.ClientScript.RegisterStartupScript(GetType(), "", "<script>alert('" + trinfo.StrException + "')</script>");
                return;
            }
        }

        protected void GridView1RowDataBound(object sender, GridViewRowEventArgs e)
        {
            if (e.Row.RowType == DataControlRowType.DataRow)
            {
                // Data rows only: the old background is kept in the script variable c on mouseover
                // and restored on mouseout.
                e.Row.Attributes.Add("onmouseover", "c=this.style.backgroundColor;this.style.backgroundColor='#99CCFF'");
                e.Row.Attributes.Add("onmouseout", "this.style.backgroundColor=c");
            }
        }

        protected void BulletedList1Click(object sender, BulletedListEventArgs e)
        {
            // The clicked item's text is the file name, and the folder comes from
            // cgClass.GetCgPath for the selected contract.
            LsC.DownFile(cgClass.GetCgPath(lbIouid.Text), BulletedList1.Items[e.Index].Text, Page);
        }

        protected void BtBackClick(object sender, EventArgs e)
        {
            // Clears the header labels and the history, then GvShow queries the pending list again
            // and shows it in place of the detail panel.
            lbIouid.Text = "";
            lbCompany.Text = "";
            lbPrice.Text = "";
            lbBiaoti.Text = "";
            dlCheck.DataSource = null;
            dlCheck.DataBind();
            GvShow();
        }

        /// <summary>
        /// Turns one check record into a status sentence and sets the timeline images. Image1 links
        /// to the previous record (none at index 0): solid for finished states, dashed for pending
        /// ones. Image2 and plCheckOver close the timeline only on a finished last record. For
        /// example, the last of 3 records (index 2) with 审核通过, note ok and time T reads
        /// "A审核通过，审核留言：ok 审核时间：T" and shows both closing parts.
        /// </summary>
        protected void DlCheckItemDataBound(object sender, DataListItemEventArgs e)
        {
            string strStatei = "";
            Label lbShow = (Label)e.Item.FindControl("lbShow");
            Label lbCheckername = (Label)e.Item.FindControl("lbcheckername");
            Label lbCheckdecided = (Label)e.Item.FindControl("lbcheckdecided");
            Label lbChecknote = (Label)e.Item.FindControl("lbchecknote");
            Label lbChecktime = (Label)e.Item.FindControl("lbchecktime");
            Image I1 = (Image)e.Item.FindControl("Image1");
            Image I2 = (Image)e.Item.FindControl("Image2");
            Panel planCheckOver = (Panel)e.Item.FindControl("plCheckOver");
            // Reset before the switch so pending records and unlisted states never show the
            // closing image or panel.
            I2.ImageUrl = "";
            planCheckOver.Visible = false;
            // A decided text not listed below leaves lbShow empty.
            switch (lbCheckdecided.Text)
            {
                case "审核通过":
                    strStatei = lbCheckername.Text + "审核通过，";
                    if (!string.IsNullOrWhiteSpace(lbChecknote.Text))
                    {
                        strStatei += "审核留言：" + lbChecknote.Text + " ";
                    }
                    strStatei += "审核时间：" + lbChecktime.Text;
                    if (e.Item.ItemIndex > 0)
                    {
                        I1.ImageUrl = "/css/images/shixian.png";
                    }

                    if (e.Item.ItemIndex == Convert.ToInt16(lbCheckerCount.Text, mg.Cu()) - 1)
                    {
                        I2.ImageUrl = "/css/images/shixian.png";
                        planCheckOver.Visible = true;
                    }
                    break;
                case "审批通过":
                    strStatei = lbCheckername.Text + "审批通过，";
                    if (!string.IsNullOrWhiteSpace(lbChecknote.Text))
                    {
                        strStatei += "审批留言：" + lbChecknote.Text + " ";
                    }
                    strStatei += "审批时间：" + lbChecktime.Text;
                    if (e.Item.ItemIndex > 0)
                    {
                        I1.ImageUrl = "/css/images/shixian.png";
                    }

                    if (e.Item.ItemIndex == Convert.ToInt16(lbCheckerCount.Text, mg.Cu()) - 1)
                    {
                        I2.ImageUrl = "/css/images/shixian.png";
                        planCheckOver.Visible = true;
                    }
                    break;
                case "待审核":
                    // Pending states get a dashed link and never close the timeline, even when
                    // they are the last record.
                    strStatei = @"等待" + lbCheckername.Text + "审核";
                    if (e.Item.ItemIndex > 0)
                    {
                        I1.ImageUrl = "/css/images/xuxian.png";
                    }

                    break;
                case "待审批":
                    strStatei = @"等待" + lbCheckername.Text + "审批";
                    if (e.Item.ItemIndex > 0)
                    {
                        I1.ImageUrl = "/css/images/xuxian.png";
                    }

                    break;
                case "审核未通过":
                    strStatei = lbCheckername.Text + "审核未通过，";
                    if (!string.IsNullOrWhiteSpace(lbChecknote.Text))
                    {
                        strStatei += "审核留言：" + lbChecknote.Text + " ";
                    }
                    strStatei += "审核时间：" + lbChecktime.Text;
                    if (e.Item.ItemIndex > 0)
                    {
                        I1.ImageUrl = "/css/images/shixian.png";
                    }

                    if (e.Item.ItemIndex == Convert.ToInt16(lbCheckerCount.Text, mg.Cu()) - 1)
                    {
                        I2.ImageUrl = "/css/images/shixian.png";
                        planCheckOver.Visible = true;
                    }
                    break;
                case "审批未通过":
                    strStatei = lbCheckername.Text + "审批未通过，";
                    if (!string.IsNullOrWhiteSpace(lbChecknote.Text))
                    {
                        strStatei += "审批留言：" + lbChecknote.Text + " ";
                    }
                    strStatei += "审批时间：" + lbChecktime.Text;
                    if (e.Item.ItemIndex > 0)
                    {
                        I1.ImageUrl = "/css/images/shixian.png";
                    }

                    if (e.Item.ItemIndex == Convert.ToInt16(lbCheckerCount.Text, mg.Cu()) - 1)
                    {
                        I2.ImageUrl = "/css/images/shixian.png";
                        planCheckOver.Visible = true;
                    }
                    break;
                case "转审":
                    // Transfer records show their note under 说明 and follow the same closing rule
                    // as finished states.
                    strStatei = lbCheckername.Text + @"：转审，";
                    if (!string.IsNullOrWhiteSpace(lbChecknote.Text))
                    {
                        strStatei += "说明：" + lbChecknote.Text + " ";
                    }
                    strStatei += "操作时间：" + lbChecktime.Text;
                    if (e.Item.ItemIndex > 0)
                    {
                        I1.ImageUrl = "/css/images/shixian.png";
                    }

                    if (e.Item.ItemIndex == Convert.ToInt16(lbCheckerCount.Text, mg.Cu()) - 1)
                    {
                        I2.ImageUrl = "/css/images/shixian.png";
                        planCheckOver.Visible = true;
                    }
                    break;
            }
            lbShow.Text = strStatei;
        }
    }
}
