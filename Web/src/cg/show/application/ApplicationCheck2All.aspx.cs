/*
 * Shows applications waiting for approval ("待审批") in GridView1 and lets a permitted user decide
 * them, either one at a time through a detail panel or many at once through row checkboxes.
 * Page_Load requires Session["mg"], the shared-check setting "是" and the role "申请管理" before it
 * binds the list. Selecting a row loads its header, attachments, plan lines and approval history
 * into labels. Both decision buttons first move a pending check held by someone else onto the
 * current user, then call UpdateAppCheck1, then rebind the list. The fields dsinfo, trinfo and mg
 * are rebuilt on each request and hold only the latest call's result and the session object.
 */
using System;
using CG.BLL;
using GARTATRO.BLL;
using GARTATRO.Model;
using System.Web.UI.WebControls;

namespace Web.cg.show.application
{
    public partial class ApplicationCheck2All : System.Web.UI.Page
    {
        readonly LSPublic lspublicBLL = new LSPublic();
        readonly CgClass cgClass = new CgClass();
        readonly CGSystem CgSystemBLL = new CGSystem();
        readonly CGPermissioncCategories permissioncategoriesBLL = new CGPermissioncCategories();
        readonly CGApplication applicationBLL = new CGApplication();
        /// <summary>
        /// Holds the DataSet and error text of the latest query; a non-null StrException is shown
        /// in an alert and stops the caller.
        /// </summary>
        DataSetInfo dsinfo = new DataSetInfo();
        /// <summary>
        /// Holds the error text of the latest write (Up, Ins, UpdateAppCheck1), checked after each
        /// call before going on.
        /// </summary>
        TransitInfo trinfo = new TransitInfo();
        readonly CGCheck checkBLL = new CGCheck();//审批人
        /// <summary>
        /// Replaced from Session["mg"] in each handler; its MgId and MgName identify who acts, and
        /// Cu() supplies the format provider.
        /// </summary>
        Mg mg = new Mg();
        /// <summary>
        /// Record category passed to every checkBLL call, so only checks of this kind are read or
        /// changed.
        /// </summary>
        readonly string type = "申请";
        /// <summary>
        /// Role name checked with ExistStaff on load and again before each decision.
        /// </summary>
        readonly string role = "申请管理";
        protected void Page_Load(object sender, EventArgs e)
        {
            if (!Page.IsPostBack)
            {
                if (Session["mg"] == null) { Response.Redirect("/Default.aspx"); }
                mg = (Mg)Session["mg"];
                // When the shared-check setting is not "是", ShowCheckAll sees the same value,
                // shows an alert and sends the browser back to Application.aspx, so the list is
                // never bound.
                if (CgSystemBLL.GetShareCheck() != "是") { ShowCheckAll(); return; }
                //权限
                if (!permissioncategoriesBLL.ExistStaff(mg.MgId, role)) { ClientScript.RegisterStartupScript(GetType(), "", "<script language=javascript>alert('您没有审批权限。');window.location.href='/cg/show/application/Application.aspx'</script>"); return; }
                GvShow();
            }
        }
        private void ShowCheckAll()//查看共享审
        {
            if (CgSystemBLL.GetShareCheck() != "是") { ClientScript.RegisterStartupScript(GetType(), "", "<script language=javascript>alert('您没有查看权限。');window.location.href='/cg/show/application/Application.aspx'</script>"); return; }
        }
        private void GvShow()
        {
            // Only applications in the "待审批" state are listed; after a decision the row drops out
            // on the next call.
            dsinfo = applicationBLL.SelectApplicationApping("待审批");
            if (dsinfo.StrException != null) { Page.ClientScript.RegisterStartupScript(GetType(), "", "<script>alert('" + dsinfo.StrException + "')</script>"); return; }
            GridView1.DataSource = dsinfo.Ds; GridView1.DataBind();
            // The bulk-decision table is hidden when nothing is pending.
            tb_checdedmore.Visible = GridView1.Rows.Count > 0;
        }
        protected void GridView1SelectedIndexChanging(object sender, GridViewSelectEventArgs e)
        {
            // Column 1 of the grid holds the application id, and lbAppiouid keeps it across
            // postbacks for the detail, download and submit handlers.
            lbAppiouid.Text = GridView1.Rows[e.NewSelectedIndex].Cells[1].Text;
            dsinfo = applicationBLL.SelectApplicationAppIouid(lbAppiouid.Text);
            if (dsinfo.StrException != null) { Page.ClientScript.RegisterStartupScript(GetType(), "", "<script>alert('" + dsinfo.StrException + "')</script>"); return; }
            if (dsinfo.Ds.Tables[0].Rows.Count > 0)
            {
                // Adds a startup call to doSubmit2 on the rendered page; it is written only when
                // the id was found.
                Literal1.Text = "<script language='javascript'>doSubmit2();</script>";
                lbStaffid.Text = dsinfo.Ds.Tables[0].Rows[0]["staffid"].ToString();
                lbStaff.Text = dsinfo.Ds.Tables[0].Rows[0]["staff"].ToString();
                lbDepartment.Text = dsinfo.Ds.Tables[0].Rows[0]["department"].ToString();
                lbApplicationdate.Text = dsinfo.Ds.Tables[0].Rows[0]["applicationdate"].ToString();
                lbState.Text = dsinfo.Ds.Tables[0].Rows[0]["state"].ToString();
                lbTitle.Text = dsinfo.Ds.Tables[0].Rows[0]["title"].ToString();
                BulletedList1.Items.Clear();
                // Attachments are stored as one '|'-separated string, e.g. "a.pdf|b.xls" gives two
                // list items; an empty or blank value hides the attachment label.
                if (!string.IsNullOrWhiteSpace(dsinfo.Ds.Tables[0].Rows[0]["attachment"].ToString()))
                {
                    lbFujian.Visible = true;
                    string[] split = dsinfo.Ds.Tables[0].Rows[0]["attachment"].ToString().Trim().Split(new char[] { '|' });
                    for (int i = 0; i < split.Length; i++)
                    {
                        BulletedList1.Items.Add(split[i]);
                    }
                }
                else
                {
                    lbFujian.Visible = false;
                }
                // Both calls read lbAppiouid, so it must already be set as above.
                ShowAppList();
                ShowCheck();//审批紀錄
            }
        }
        protected void BtTijiaoClick(object sender, EventArgs e)
        {
            if (Session["mg"] == null) { Response.Redirect("/Default.aspx"); }
            mg = (Mg)Session["mg"];
            if (CgSystemBLL.GetShareCheck() != "是" || !permissioncategoriesBLL.ExistStaff(mg.MgId, role)) { return; }
            // Returns the id of whoever holds the pending check for this application.
            string strbeforechecker = checkBLL.GetChecker(lbAppiouid.Text, type, "待审批");
            // When someone else holds it, their pending record is marked "转审" with a note naming
            // the acting user, and a new pending record is inserted for the acting user, so the
            // update below acts on a check owned by them. When the acting user already holds it,
            // both writes are skipped.
            if (strbeforechecker != mg.MgId)//如果当前批准人和转审的不一致，带审状态改为转审
            {
                trinfo = checkBLL.Up(lbAppiouid.Text, strbeforechecker, "转审", "由" + mg.MgId + " " + mg.MgName + "操作转审", "待审批", type);
                if (trinfo.StrException != null) { Page.ClientScript.RegisterStartupScript(GetType(), "", "<script>alert('" + trinfo.StrException + "')</script>"); return; }
                trinfo = checkBLL.Ins(type, lbAppiouid.Text, mg.MgId, mg.MgName, "0", "待审批", "");
                if (trinfo.StrException != null) { Page.ClientScript.RegisterStartupScript(GetType(), "", "<script>alert('" + trinfo.StrException + "')</script>"); return; }
            }
            //更改单据状态
            AppCheck(lbAppiouid.Text, rblAudited.SelectedValue, tbChecknote.Text.Trim());
            // Closes the detail panel on the client and rebinds the list so the decided
            // application disappears.
            Literal1.Text = "<script language='javascript'>btnclose();</script>";
            GvShow();
        }
        private void ShowCheck()//审批紀錄
        {
            dlCheck.DataSource = checkBLL.Select(lbAppiouid.Text, type);
            // The history is bound twice: the first bind runs with a count of "0", so no item
            // matches count-1 and none gets the end marker. The second bind runs with the real
            // count, e.g. 3, so item 2 can be marked as last in DlCheckItemDataBound.
            lbCheckerCount.Text = "0";
            dlCheck.DataBind();
            lbCheckerCount.Text = dlCheck.Items.Count.ToString();
            dlCheck.DataBind();
            // The decision table is shown only if PermitCheckState reports more than zero pending
            // checks for this application.
            tableChecking.Visible = checkBLL.PermitCheckState(lbAppiouid.Text, "待审批", type) > 0;
        }
        private void AppCheck(string strAppiouid, string strAudited, string strChecknote)
        {
            if (Session["mg"] == null) { Response.Redirect("/Default.aspx"); }
            mg = (Mg)Session["mg"];
            // Writes the decision value from the radio list and the note for this application
            // under the acting user's id.
            trinfo = applicationBLL.UpdateAppCheck1(strAppiouid, mg.MgId, strAudited, strChecknote);
            if (trinfo.StrException != null)
            { Page.ClientScript.RegisterStartupScript(GetType(), "", "<script>alert('" + trinfo.StrException + "')</script>"); return; }
        }
        protected void GridView1RowDataBound(object sender, GridViewRowEventArgs e)//绑定GridView1的数据时调用
        {
            if (e.Row.RowType == DataControlRowType.DataRow)
            {
                // Keeps the row's former color in the page-global variable c so onmouseout can
                // restore it.
                e.Row.Attributes.Add("onmouseover", "c=this.style.backgroundColor;this.style.backgroundColor='#99CCFF'");
                e.Row.Attributes.Add("onmouseout", "this.style.backgroundColor=c");
            }
        }
        protected void CheckBox2CheckedChanged(object sender, EventArgs e)
        {
            // The header checkbox sets or clears every row's CheckBox1 to match its own state.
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
        protected void BulletedList1Click(object sender, BulletedListEventArgs e)
        {
            // The clicked item's text is used as the file name, with the application id selecting
            // where DownFile looks.
            cgClass.DownFile(lbAppiouid.Text, BulletedList1.Items[e.Index].Text, Page);//下载
        }
        protected void BtCheckedClick(object sender, EventArgs e)
        {
            if (Session["mg"] == null) { Response.Redirect("/Default.aspx"); }
            mg = (Mg)Session["mg"];
            if (CgSystemBLL.GetShareCheck() != "是" || !permissioncategoriesBLL.ExistStaff(mg.MgId, role)) { return; }
            // Each checked row gets the same hand-over and decision as a single submit, using
            // rblAudited_more and an empty note. A failed Up or Ins returns at once, so rows after
            // it are skipped and the list is not rebound, while rows already decided stay decided.
            for (int i = 0; i < GridView1.Rows.Count; i++)
            {
                if (((CheckBox)GridView1.Rows[i].FindControl("CheckBox1")).Checked)
                {
                    string strbeforechecker = checkBLL.GetChecker(GridView1.Rows[i].Cells[1].Text, type, "待审批");
                    if (strbeforechecker != mg.MgId)//如果当前批准人和转审的不一致，带审状态改为转审
                    {
                        trinfo = checkBLL.Up(GridView1.Rows[i].Cells[1].Text, strbeforechecker, "转审", "由" + mg.MgId + " " + mg.MgName + "操作转审", "待审批", type);
                        if (trinfo.StrException != null) { Page.ClientScript.RegisterStartupScript(GetType(), "", "<script>alert('" + trinfo.StrException + "')</script>"); return; }
                        trinfo = checkBLL.Ins(type, GridView1.Rows[i].Cells[1].Text, mg.MgId, mg.MgName, "0", "待审批", "");
                        if (trinfo.StrException != null) { Page.ClientScript.RegisterStartupScript(GetType(), "", "<script>alert('" + trinfo.StrException + "')</script>"); return; }
                    }
                    //更改单据状态
                    AppCheck(GridView1.Rows[i].Cells[1].Text, rblAudited_more.SelectedValue, "");
                }
            }
            GvShow();
        }
        protected void BtCClick(object sender, EventArgs e)
        {
            // Closes the panel, clears the detail fields and history, and rebinds the list.
            Literal1.Text = "<script language='javascript'>btnclose();</script>";
            lbAppiouid.Text = "";
            lbStaffid.Text = "";
            lbApplicationdate.Text = "";
            lbTitle.Text = "";
            tbChecknote.Text = "";
            dlCheck.DataSource = null;
            dlCheck.DataBind();
            gvAppList.DataSource = null;
            gvAppList.DataBind();
            GvShow();
        }
        private void ShowAppList()
        {
            // The budget label shows GetPlanSum for the application, and its text is passed to
            // NumtoChinese for the second label.
            lbBudget.Text = applicationBLL.GetPlanSum(lbAppiouid.Text).ToString();
            lbNumChinese.Text = lspublicBLL.NumtoChinese(lbBudget.Text);
            gvAppList.DataSource = applicationBLL.SelectAppList(lbAppiouid.Text);
            gvAppList.DataBind();
        }
        protected void GridView1RowCreated(object sender, GridViewRowEventArgs e)
        {
            e.Row.Style.Add("word-break", "overflow-wrap");
            // Columns share the width equally by integer division, e.g. 7 cells give 14% each, 98%
            // in total.
            int i = 100 / e.Row.Cells.Count;
            for (int f = 0; f < e.Row.Cells.Count; f++)
            {
                e.Row.Cells[f].Attributes.Add("style", "width:" + i.ToString(mg.Cu()) + "%");
            }
        }
        protected void DlCheckItemDataBound(object sender, DataListItemEventArgs e)
        {
            // The text stays empty for a status that matches no case below.
            string strExplain = "";
            Label lbShow = (Label)e.Item.FindControl("lbShow");
            Label lbcheckername = (Label)e.Item.FindControl("lbcheckername");
            Label lbcheckdecided = (Label)e.Item.FindControl("lbcheckdecided");
            Label lbchecknote = (Label)e.Item.FindControl("lbchecknote");
            Label lbchecktime = (Label)e.Item.FindControl("lbchecktime");
            Image Image1 = (Image)e.Item.FindControl("Image1");
            Image Image2 = (Image)e.Item.FindControl("Image2");
            Panel plCheckOver = (Panel)e.Item.FindControl("plCheckOver");
            // Reset so only a decided last item turns the end marker on.
            Image2.ImageUrl = "";
            plCheckOver.Visible = false;
            // Decided statuses ("审核通过", "审批通过", "审核未通过", "审批未通过", "转审") get a note and time,
            // shixian.png above every item but the first, and the end marker on the last item.
            // Pending statuses ("待审核", "待审批") get a waiting text and xuxian.png, and never the end
            // marker. For example, with 审批通过, 转审, 待审批, item 1 gets shixian.png, item 2 gets
            // xuxian.png, and no end marker is shown.
            switch (lbcheckdecided.Text)
            {
                case "审核通过":
                    strExplain = lbcheckername.Text + "审核通过，";
                    if (!string.IsNullOrWhiteSpace(lbchecknote.Text))
                    {
                        strExplain += "审核留言：" + lbchecknote.Text + " ";
                    }
                    strExplain += "审核时间：" + lbchecktime.Text;
                    if (e.Item.ItemIndex > 0)
                    {
                        Image1.ImageUrl = "/css/images/shixian.png";
                    }
                    // lbCheckerCount is set in ShowCheck between the two binds; here it decides
                    // whether this item is the last one.
                    if (e.Item.ItemIndex == Convert.ToInt16(lbCheckerCount.Text,mg.Cu()) - 1)
                    {
                        Image2.ImageUrl = "/css/images/shixian.png";
                        plCheckOver.Visible = true;
                    }
                    break;
                case "审批通过":
                    strExplain = lbcheckername.Text + "审批通过，";
                    if (!string.IsNullOrWhiteSpace(lbchecknote.Text))
                    {
                        strExplain += "审批留言：" + lbchecknote.Text + " ";
                    }
                    strExplain += "审批时间：" + lbchecktime.Text;
                    if (e.Item.ItemIndex > 0)
                    {
                        Image1.ImageUrl = "/css/images/shixian.png";
                    }
                    if (e.Item.ItemIndex == Convert.ToInt16(lbCheckerCount.Text, mg.Cu()) - 1)
                    {
                        Image2.ImageUrl = "/css/images/shixian.png";
                        plCheckOver.Visible = true;
                    }
                    break;
                case "待审核":
                    strExplain = "等待" + lbcheckername.Text + "审核";
                    if (e.Item.ItemIndex > 0)
                    {
                        Image1.ImageUrl = "/css/images/xuxian.png";
                    }
                    break;
                case "待审批":
                    strExplain = "等待" + lbcheckername.Text + "审批";
                    if (e.Item.ItemIndex > 0)
                    {
                        Image1.ImageUrl = "/css/images/xuxian.png";
                    }
                    break;
                case "审核未通过":
                    strExplain = lbcheckername.Text + "审核未通过，";
                    if (!string.IsNullOrWhiteSpace(lbchecknote.Text))
                    {
                        strExplain += "审核留言：" + lbchecknote.Text + " ";
                    }
                    strExplain += "审核时间：" + lbchecktime.Text;
                    if (e.Item.ItemIndex > 0)
                    {
                        Image1.ImageUrl = "/css/images/shixian.png";
                    }
                    if (e.Item.ItemIndex == Convert.ToInt16(lbCheckerCount.Text, mg.Cu()) - 1)
                    {
                        Image2.ImageUrl = "/css/images/shixian.png";
                        plCheckOver.Visible = true;
                    }
                    break;
                case "审批未通过":
                    strExplain = lbcheckername.Text + "审批未通过，";
                    if (!string.IsNullOrWhiteSpace(lbchecknote.Text))
                    {
                        strExplain += "审批留言：" + lbchecknote.Text + " ";
                    }
                    strExplain += "审批时间：" + lbchecktime.Text;
                    if (e.Item.ItemIndex > 0)
                    {
                        Image1.ImageUrl = "/css/images/shixian.png";
                    }
                    if (e.Item.ItemIndex == Convert.ToInt16(lbCheckerCount.Text, mg.Cu()) - 1)
                    {
                        Image2.ImageUrl = "/css/images/shixian.png";
                        plCheckOver.Visible = true;
                    }
                    break;
                case "转审":
                    strExplain = lbcheckername.Text + "：转审，";
                    if (!string.IsNullOrWhiteSpace(lbchecknote.Text))
                    {
                        strExplain += "说明：" + lbchecknote.Text + " ";
                    }
                    strExplain += "操作时间：" + lbchecktime.Text;
                    if (e.Item.ItemIndex > 0)
                    {
                        Image1.ImageUrl = "/css/images/shixian.png";
                    }
                    if (e.Item.ItemIndex == Convert.ToInt16(lbCheckerCount.Text, mg.Cu()) - 1)
                    {
                        Image2.ImageUrl = "/css/images/shixian.png";
                        plCheckOver.Visible = true;
                    }
                    break;
            }
            lbShow.Text = strExplain;
        }
    }
}
