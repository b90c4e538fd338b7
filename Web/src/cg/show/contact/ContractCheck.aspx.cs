/*
 * Lets a user with contract review permission work through contracts waiting on them, one at a
 * time or in bulk. The first request checks the session user against the role and has GvShow bind
 * the pending list. Selecting a row switches to the detail panel, fills in the contract and its
 * attachments, and has ShowCheck bind the review chain and decide whether the decision controls
 * appear. Single and batch decisions both go through AppCheck, which records the decision, updates
 * the contract state and sends a message. The contract id and department live in lbIouid and
 * lbDepartment between postbacks, and later steps read them back.
 */
using System;
using System.Data;
using CG.BLL;
using GARTATRO.BLL;
using GARTATRO.Model;

namespace Web.cg.show.contact
{
    public partial class ContractCheck : System.Web.UI.Page
    {
        private readonly LSPublic LsPublicBLL = new LSPublic();
        private readonly CgClass CgC = new CgClass();
        private readonly CGCheck CheckBLL = new CGCheck();
        private readonly CGPermissioncCategories permissioncategoriesBLL = new CGPermissioncCategories();
        private DataSetInfo dsinfo = new DataSetInfo();
        private TransitInfo trinfo = new TransitInfo();
        private readonly CGContract ContractBLL = new CGContract();
        /// <summary>
        /// Reloaded from Session["mg"] inside the methods that need the user; handlers that skip
        /// that reload use the instance created here.
        /// </summary>
        private Mg mg = new Mg();
        /// <summary>
        /// type and role hold the same text but fill different parameters: role is the permission
        /// category and reviewer role, and type is the record kind used to select, check and delete
        /// review rows.
        /// </summary>
        private readonly string type = "合同";
        private readonly string role = "合同";
        protected void Page_Load(object sender, EventArgs e)
        {

            // Only the first request checks access and binds the list; on postbacks the grid comes
            // back from view state and each handler does its own rebinding.
            if (!Page.IsPostBack)
            {
                // Response.Redirect ends the request here, so the cast below runs only when a
                // session user exists.
                if (Session["mg"] == null) { Response.Redirect("/Default.aspx"); }
                mg = (Mg)Session["mg"];
                if (!permissioncategoriesBLL.ExistStaff(mg.MgId, role))
                {
                    // Without permission the list is never bound; the script shows an alert and
                    // sends the browser to the application page.
                    ClientScript.RegisterStartupScript(GetType(), "", "<script language=javascript>alert('您没有审核权限。');window.location.href='/cg/show/application/Application.aspx'</script>");
                }
                else
                {
                    GvShow();
                }
            }
        }
       
        private void GvShow()
        {
            // Showing the list panel and hiding the detail panel means a call here also leaves the
            // detail view.
            pnApp.Visible = true;
            pnApplist.Visible = false;
            if (Session["mg"] == null) { Response.Redirect("/Default.aspx"); }
            mg = (Mg)Session["mg"];


            // Selects the user's contracts in state "待审核"; a non-null StrException means the query
            // failed, and the grid keeps whatever it showed before.
            dsinfo = ContractBLL.Select(mg.MgId, "待审核");
            if (dsinfo.StrException != null)
            {
                Page.ClientScript.RegisterStartupScript(GetType(), "", "<script>alert('" + dsinfo.StrException + "')</script>");
                return;
            }
            GridView1.DataSource = dsinfo.Ds;
            GridView1.DataBind();
            // The bulk decision table is shown only when at least one row can be ticked.
            if (GridView1.Rows.Count > 0)
            {
                tb_checdedmore.Visible = true;
            }
            else
            {
                tb_checdedmore.Visible = false;
            }
        }
        private void ShowChecking()
        {
            if (Session["mg"] == null) { Response.Redirect("/Default.aspx"); }
            mg = (Mg)Session["mg"];
            // The decision controls appear only when PermitCheckState returns more than zero for
            // this contract, role, user, department and state "待审核".
            if (CheckBLL.PermitCheckState(lbIouid.Text, role, mg.MgId, lbDepartment.Text, "待审核", type) > 0)
            {
                tableChecking.Visible = true;
            }
            else
            {
                tableChecking.Visible = false;
            }
        }
        protected void GridView1SelectedIndexChanging(object sender, System.Web.UI.WebControls.GridViewSelectEventArgs e)
        {
            // Cell 1 of the chosen row is taken as the contract id and kept in lbIouid, which
            // ShowCheck, the submit button and attachment downloads read on later postbacks.
            lbIouid.Text = GridView1.Rows[e.NewSelectedIndex].Cells[1].Text;


            DataTable dt = ContractBLL.Select(lbIouid.Text);
            // If no contract row comes back, the page stays on the list unchanged.
            if (dt.Rows.Count > 0)
            {
                pnApp.Visible = false;
                pnApplist.Visible = true;
                lbCompany.Text = dt.Rows[0]["company"].ToString();
                lbPrice.Text = dt.Rows[0]["price"].ToString();
                lbNumChinese.Text = LsPublicBLL.NumtoChinese(lbPrice.Text);
                lbBiaoti.Text = dt.Rows[0]["conname"].ToString();

                BulletedList1.Items.Clear();

                // contractplan holds attachment names joined by '|', so "a.doc|b.pdf" gives two
                // items. Trim strips only the ends, so spaces around an inner '|' stay in the
                // names. A blank field leaves the list empty.
                if (!string.IsNullOrWhiteSpace(dt.Rows[0]["contractplan"].ToString()))
                {
                    string[] strShenpifujian = dt.Rows[0]["contractplan"].ToString().Trim().Split('|');
                    for (var i = 0; i < strShenpifujian.Length; i++)
                    {
                        BulletedList1.Items.Add(strShenpifujian[i]);
                    }
                }
                // Must be set before ShowCheck, because ShowChecking passes the department to
                // PermitCheckState and the submit button passes it to AppCheck.
                lbDepartment.Text = dt.Rows[0]["department"].ToString();
                ShowCheck();
            }
        }
        private void ShowCheck()
        {
            // The list binds twice. The first bind runs DlCheckItemDataBound while lbCheckerCount
            // is "0", so no item matches count minus one. After the real count is stored, the
            // second bind marks the last item: with three review rows, item index 2 gets the end
            // image and plCheckOver.
            dlCheck.DataSource = CheckBLL.Select(lbIouid.Text, type);
            lbCheckerCount.Text = "0";
            dlCheck.DataBind();
            lbCheckerCount.Text = dlCheck.Items.Count.ToString();
            dlCheck.DataBind();
            // Runs last so the decision controls follow the review rows just bound.
            ShowChecking();
        }
        //审核人单个审核
        protected void BtTijiaoClick(object sender, EventArgs e)
        {
            // The note is trimmed; the department comes from the label filled when the contract
            // was selected.
            AppCheck(lbIouid.Text, rblAudited.SelectedValue, tbChecknote.Text.Trim(), lbDepartment.Text);
            ShowCheck();
        }
        //审核人单个审核
        private void AppCheck(string strAppiouid, string strAudited, string strChecknote, string strDepartment)
        {
            if (Session["mg"] == null) { Response.Redirect("/Default.aspx"); }
            mg = (Mg)Session["mg"];
            // The user's decision is written to their review row first; if that fails, the
            // contract state is left alone.
            trinfo = CheckBLL.Up(strAppiouid, mg.MgId, strAudited, strChecknote, role, strDepartment, type);
            if (trinfo.StrException != null)
            {
                // Every alert on this page registers under the same type and empty key, and
                // ClientScriptManager keeps only the first script per key, so during a batch only
                // the first error reaches the browser.
                Page.ClientScript.RegisterStartupScript(GetType(), "", "<script>alert('" + trinfo.StrException + "')</script>");
                return;
            }

            // A rejection closes the contract at once: the contract takes the rejected value, the
            // remaining unchecked review rows are deleted, and the message is sent with "审核".
            if (strAudited == "审核未通过")
            {
                trinfo = ContractBLL.Up1(strAppiouid, strAudited);
                if (trinfo.StrException != null)
                {
                    Page.ClientScript.RegisterStartupScript(GetType(), "", "<script>alert('" + trinfo.StrException + "')</script>");
                    return;
                }

                trinfo = CheckBLL.DelNotCheck(strAppiouid, type);
                if (trinfo.StrException != null)
                {
                    Page.ClientScript.RegisterStartupScript(GetType(), "", "<script>alert('" + trinfo.StrException + "')</script>");
                    return;
                }
                CgC.SendMessageApp(strAppiouid, strAudited, "审核");
            }
            else
            {
                // Any other decision is final only when no "待审核" review rows remain for the
                // contract; in that case the contract takes the decision value itself.
                if (CheckBLL.PermitCheckState(strAppiouid, "待审核", type) == 0)
                {
                    trinfo = ContractBLL.Up1(strAppiouid, strAudited);
                    if (trinfo.StrException != null)
                    {
                        Page.ClientScript.RegisterStartupScript(GetType(), "", "<script>alert('" + trinfo.StrException + "')</script>");
                        return;
                    }
                    // A non-empty string from Htgl is shown as an alert, and the method returns
                    // before the message is sent.
                    string strHtgl = ContractBLL.Htgl(strAppiouid);
                    if (!string.IsNullOrWhiteSpace(strHtgl))
                    {
                        Page.ClientScript.RegisterStartupScript(GetType(), "", "<script>alert('"+strHtgl+"')</script>");
                        return;
                    }
                    CgC.SendMessageApp(strAppiouid, strAudited, "审批");
                }
                else
                {
                    // While reviewers are still pending, the contract is set to "审核中" and the
                    // one-argument SendMessageApp is called.
                    trinfo = ContractBLL.Up1(strAppiouid, "审核中");
                    if (trinfo.StrException != null)
                    {
                        Page.ClientScript.RegisterStartupScript(GetType(), "", "<script>alert('" + trinfo.StrException + "')</script>");
                        return;
                    }
                    CgC.SendMessageApp(strAppiouid);
                }
            }
        }
        protected void GridView1RowDataBound(object sender, System.Web.UI.WebControls.GridViewRowEventArgs e)
        {
            if (e.Row.RowType == System.Web.UI.WebControls.DataControlRowType.DataRow)
            {
                // mouseover saves the old colour in a page-global variable c so mouseout can
                // restore it; all rows share that one variable.
                e.Row.Attributes.Add("onmouseover", "c=this.style.backgroundColor;this.style.backgroundColor='#99CCFF'");
                e.Row.Attributes.Add("onmouseout", "this.style.backgroundColor=c");
            }
        }
        //checkbos选择框全选
        protected void CheckBox2CheckedChanged(object sender, EventArgs e)//全选
        {
            // Sets every row checkbox to the header checkbox's current state.
            if (((System.Web.UI.WebControls.CheckBox)GridView1.HeaderRow.FindControl("CheckBox2")).Checked)
            {
                for (var i = 0; i < GridView1.Rows.Count; i++)
                {
                    ((System.Web.UI.WebControls.CheckBox)GridView1.Rows[i].FindControl("CheckBox1")).Checked = true;
                }
            }
            else
            {
                for (var i = 0; i < GridView1.Rows.Count; i++)
                {
                    ((System.Web.UI.WebControls.CheckBox)GridView1.Rows[i].FindControl("CheckBox1")).Checked = false;
                }
            }
        }
        //下载附件
        protected void BulletedList1Click(object sender, System.Web.UI.WebControls.BulletedListEventArgs e)//下载附件
        {
            // The clicked item's text is passed as the file name, so names split from contractplan
            // go back exactly as they were stored.
            CgC.DownFile(lbIouid.Text, BulletedList1.Items[e.Index].Text, Page);
        }
        //审核人批量审核
        protected void BtCheckedClick(object sender, EventArgs e)//批量审核
        {
            // Each ticked row is decided with the bulk radio value and an empty note. Cell 1 gives
            // the contract id and cell 6, hidden in RowCreated, gives the department. A failure
            // inside AppCheck only returns from that call, so the loop goes on to the next row.
            for (var i = 0; i < GridView1.Rows.Count; i++)
            {
                bool ch = ((System.Web.UI.WebControls.CheckBox)GridView1.Rows[i].FindControl("CheckBox1")).Checked;
                if (ch)
                {
                    AppCheck(GridView1.Rows[i].Cells[1].Text, rblAudited_more.SelectedValue, "", GridView1.Rows[i].Cells[6].Text);
                }
            }
            // Rebinds the pending list once all ticked rows have been processed.
            GvShow();
        }
        //选择审核后返回
        protected void BtBackClick(object sender, EventArgs e)//返回
        {
            pnApp.Visible = true;
            pnApplist.Visible = false;
            lbIouid.Text = "";
            lbCompany.Text = "";
            lbPrice.Text = "";
            lbNumChinese.Text = "";
            lbBiaoti.Text = "";
            // Binding a null source empties the review chain list.
            dlCheck.DataSource = null;
            dlCheck.DataBind();
            GvShow();
        }

        protected void GridView1RowCreated(object sender, System.Web.UI.WebControls.GridViewRowEventArgs e)
        {
            // Cell 6 is hidden but still counted in the width split: with 8 cells each gets 100 /
            // 8 = 12% by integer division, and the seven visible cells total 84%.
            e.Row.Cells[6].Visible = false;
            e.Row.Style.Add("word-break", "overflow-wrap");//单词间换行
            int intCell = (100 / e.Row.Cells.Count);
            for (var i = 0; i < e.Row.Cells.Count; i++)
            {
                e.Row.Cells[i].Attributes.Add("style", "width:" + intCell.ToString(mg.Cu()) + "%");
            }
        }

        protected void DlCheckItemDataBound(object sender, System.Web.UI.WebControls.DataListItemEventArgs e)
        {
            string strResult = "";
            var labShow = (System.Web.UI.WebControls.Label)e.Item.FindControl("lbShow");
            var labcheckername = (System.Web.UI.WebControls.Label)e.Item.FindControl("lbcheckername");
            var labcheckdecided = (System.Web.UI.WebControls.Label)e.Item.FindControl("lbcheckdecided");
            var labchecknote = (System.Web.UI.WebControls.Label)e.Item.FindControl("lbchecknote");
            var labchecktime = (System.Web.UI.WebControls.Label)e.Item.FindControl("lbchecktime");
            var image1 = (System.Web.UI.WebControls.Image)e.Item.FindControl("Image1");
            var image2 = (System.Web.UI.WebControls.Image)e.Item.FindControl("Image2");
            var plCheckOver = (System.Web.UI.WebControls.Panel)e.Item.FindControl("plCheckOver");
            // Reset for each item, so only the last item, and only when it is decided, shows the
            // end image and panel.
            image2.ImageUrl = "";
            plCheckOver.Visible = false;
            // Decided states build "name, result, optional note, time" text and draw image1 with
            // shixian.png, while waiting states show a waiting text with xuxian.png. The first
            // item never gets image1, and an unknown state leaves the text empty.
            switch (labcheckdecided.Text)
            {
                case "审核通过":
                    strResult = labcheckername.Text + "审核通过，";
                    if (!string.IsNullOrWhiteSpace(labchecknote.Text))
                        strResult += "审核留言：" + labchecknote.Text + " ";
                    strResult += "审核时间：" + labchecktime.Text;
                    if (e.Item.ItemIndex > 0)
                        image1.ImageUrl = "/css/images/shixian.png";
                    // This relies on lbCheckerCount holding the item count before the bind (see
                    // ShowCheck); when the final item matches, the end image and plCheckOver are
                    // shown.
                    if (e.Item.ItemIndex == Convert.ToInt16(lbCheckerCount.Text, mg.Cu()) - 1)
                    {
                        image2.ImageUrl = "/css/images/shixian.png";
                        plCheckOver.Visible = true;
                    }
                    break;
                case "审批通过":
                    strResult = labcheckername.Text + "审批通过，";
                    if (!string.IsNullOrWhiteSpace(labchecknote.Text))
                        strResult += "审批留言：" + labchecknote.Text + " ";
                    strResult += "审批时间：" + labchecktime.Text;
                    if (e.Item.ItemIndex > 0)
                        image1.ImageUrl = "/css/images/shixian.png";
                    if (e.Item.ItemIndex == Convert.ToInt16(lbCheckerCount.Text, mg.Cu()) - 1)
                    {
                        image2.ImageUrl = "/css/images/shixian.png";
                        plCheckOver.Visible = true;
                    }
                    break;
                case "待审核":
                    // Waiting items never get the end image or panel, even when they are last.
                    strResult = "等待" + labcheckername.Text + "审核";
                    if (e.Item.ItemIndex > 0)
                        image1.ImageUrl = "/css/images/xuxian.png";
                    break;
                case "待审批":
                    strResult = "等待" + labcheckername.Text + "审批";
                    if (e.Item.ItemIndex > 0)
                        image1.ImageUrl = "/css/images/xuxian.png";
                    break;
                case "审核未通过":
                    strResult = labcheckername.Text + "审核未通过，";
                    if (!string.IsNullOrWhiteSpace(labchecknote.Text))
                        strResult += "审核留言：" + labchecknote.Text + " ";
                    strResult += "审核时间：" + labchecktime.Text;
                    if (e.Item.ItemIndex > 0)
                        image1.ImageUrl = "/css/images/shixian.png";
                    if (e.Item.ItemIndex == Convert.ToInt16(lbCheckerCount.Text, mg.Cu()) - 1)
                    {
                        image2.ImageUrl = "/css/images/shixian.png";
                        plCheckOver.Visible = true;
                    }
                    break;
                case "审批未通过":
                    strResult = labcheckername.Text + "审批未通过，";
                    if (!string.IsNullOrWhiteSpace(labchecknote.Text))
                        strResult += "审批留言：" + labchecknote.Text + " ";
                    strResult += "审批时间：" + labchecktime.Text;
                    if (e.Item.ItemIndex > 0)
                        image1.ImageUrl = "/css/images/shixian.png";
                    if (e.Item.ItemIndex == Convert.ToInt16(lbCheckerCount.Text, mg.Cu()) - 1)
                    {
                        image2.ImageUrl = "/css/images/shixian.png";
                        plCheckOver.Visible = true;
                    }
                    break;
                case "转审":
                    strResult = labcheckername.Text + "：转审，";
                    if (!string.IsNullOrWhiteSpace(labchecknote.Text))
                        strResult += "说明：" + labchecknote.Text + " ";
                    strResult += "操作时间：" + labchecktime.Text;
                    if (e.Item.ItemIndex > 0)
                        image1.ImageUrl = "/css/images/shixian.png";
                    if (e.Item.ItemIndex == Convert.ToInt16(lbCheckerCount.Text, mg.Cu()) - 1)
                    {
                        image2.ImageUrl = "/css/images/shixian.png";
                        plCheckOver.Visible = true;
                    }
                    break;
                default: break;
            }
            labShow.Text = strResult;
        }
    }
}
