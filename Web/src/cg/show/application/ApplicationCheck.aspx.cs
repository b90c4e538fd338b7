/*
 * Lets a signed-in user review pending applications of type "申请": lists the ones waiting for them,
 * shows one in detail, and records approve or reject decisions. On first load the session and
 * review permission are checked, then GvShow binds the pending list. Selecting a row loads its
 * details, attachments, plan list and check history into labels and lists, and ShowChecking
 * decides whether the decision form appears. Single submits (BtTijiaoClick) and batch submits
 * (BtCheckedClick) both go through AppCheck, then rebind the list. Labels such as lbAppiouid,
 * lbDepartment, lbBudget and lbCheckerCount carry the selected application's values between
 * postbacks through view state.
 */
using System;
using System.Data;
using System.Web.UI.WebControls;
using GARTATRO.Model;

namespace Web.cg.show.application
{
    public partial class ApplicationCheck : System.Web.UI.Page
    {
        readonly GARTATRO.BLL.LSPublic lspublicBLL = new GARTATRO.BLL.LSPublic();
        readonly CgClass cgClass = new CgClass();
        readonly CG.BLL.CGPermissioncCategories permissioncategoriesBLL = new CG.BLL.CGPermissioncCategories();
        readonly CG.BLL.CGApplication applicationBLL = new CG.BLL.CGApplication();
        /// <summary>
        /// Reused to hold the result of the latest BLL query; its StrException is checked before Ds
        /// is read.
        /// </summary>
        DataSetInfo dsinfo = new DataSetInfo();
        /// <summary>
        /// Reused to hold the result of the latest BLL update; a non-null StrException aborts the
        /// current step.
        /// </summary>
        TransitInfo trinfo = new TransitInfo();
        readonly CG.BLL.CGCheck checkBLL = new CG.BLL.CGCheck();
        /// <summary>
        /// Replaced with the object from Session["mg"] by each method that checks the session;
        /// until then it is this fresh instance.
        /// </summary>
        Mg mg = new Mg();

        /// <summary>
        /// Passed as the application type to every application and check query.
        /// </summary>
        readonly string type = "申请";
        /// <summary>
        /// Passed as the role to the permission checks; it holds the same text as type.
        /// </summary>
        readonly string role = "申请";
        
        protected void Page_Load(object sender, EventArgs e)
        {
            // Permission and list loading happen only on the first request; postbacks rely on view
            // state.
            if (!Page.IsPostBack)
            {
                if (Session["mg"] == null)
                {
                    // Response.Redirect(string) ends the response, so the cast below runs only
                    // when a session object exists.
                    Response.Redirect("/Default.aspx");
                }
                mg = (Mg)Session["mg"];
                // Without permission the alert script redirects in the browser and GvShow is
                // skipped, so the grid is never bound.
                if (!permissioncategoriesBLL.ExistStaff(mg.MgId, role))
                {
                    ClientScript.RegisterStartupScript(GetType(), "",
                        "<script language=javascript>alert('您没有审核权限。');window.location.href='/cg/show/application/Application.aspx'</script>");
                    return;
                }

                GvShow();
            }
        }
        private void GvShow()
        {
            if (Session["mg"] == null)
            {
                Response.Redirect("/Default.aspx");
            }
            mg = (Mg)Session["mg"];
            // Only applications in state "待审核" for this user and type are listed.
            dsinfo = applicationBLL.SelectApplicationApping(mg.MgId, "待审核", type);
            if (dsinfo.StrException != null)
            {
                // On a BLL error the grid keeps its earlier binding and the batch table's
                // visibility is unchanged.
                Page.ClientScript.RegisterStartupScript(GetType(), "",
                    "<script>alert('" + dsinfo.StrException + "')</script>");
                return;
            }
            GridView1.DataSource = dsinfo.Ds;
            GridView1.DataBind();

            // The batch-decision table appears only when at least one pending row is listed.
            if (GridView1.Rows.Count > 0)
            {
                tb_checdedmore.Visible = true;
            }
            else
            {
                tb_checdedmore.Visible = false;
            }
        }

        protected void GridView1SelectedIndexChanging(object sender, GridViewSelectEventArgs e)
        {
            // Relies on the grid's column order: cell 1 holds the application id, and
            // BtCheckedClick also reads cell 3 (amount) and cell 6 (department).
            lbAppiouid.Text = GridView1.Rows[e.NewSelectedIndex].Cells[1].Text;
            dsinfo = applicationBLL.SelectApplicationAppIouid(lbAppiouid.Text);
            if (dsinfo.StrException != null)
            {
                Page.ClientScript.RegisterStartupScript(GetType(), "",
                    "<script>alert('" + dsinfo.StrException + "')</script>");
                return;
            }
            if (dsinfo.Ds.Tables[0].Rows.Count > 0)
            {
                // Renders a call to the client function doSubmit2 with this response.
                Literal1.Text = "<script language='javascript'>doSubmit2();</script>";
                lbStaffid.Text = dsinfo.Ds.Tables[0].Rows[0]["staffid"].ToString();
                lbStaff.Text = dsinfo.Ds.Tables[0].Rows[0]["staff"].ToString();
                lbDepartment.Text = dsinfo.Ds.Tables[0].Rows[0]["department"].ToString();
                lbApplicationdate.Text = dsinfo.Ds.Tables[0].Rows[0]["applicationdate"].ToString();
                lbState.Text = dsinfo.Ds.Tables[0].Rows[0]["state"].ToString();
                lbTitle.Text = dsinfo.Ds.Tables[0].Rows[0]["title"].ToString();

                // Cleared first so attachments of a previously selected application do not remain.
                BulletedList1.Items.Clear();
                if (!string.IsNullOrWhiteSpace(dsinfo.Ds.Tables[0].Rows[0]["attachment"].ToString()))
                {
                    lbFujian.Visible = true;
                    // The attachment field is a '|'-separated list of file names; "a.doc|b.pdf"
                    // yields two list items. Trim applies only to the whole string, not to each
                    // name.
                    string[] strFujian = dsinfo.Ds.Tables[0].Rows[0]["attachment"].ToString().Trim().Split('|');
                    for (int n = 0; n < strFujian.Length; n++)
                    {
                        BulletedList1.Items.Add(strFujian[n]);
                    }
                }
                else
                {
                    lbFujian.Visible = false;
                }

                // ShowAppList must run first: it fills lbBudget, which BtTijiaoClick later parses
                // as the amount.
                ShowAppList(); 
                ShowCheck(); 
            }
        }
        /// <summary>
        /// Submits the single decision from the detail form for the application in lbAppiouid.
        /// </summary>
        protected void BtTijiaoClick(object sender, EventArgs e)
        {
            decimal dCount;
            try
            {
                // The budget label text is parsed with mg.Cu() as the format provider; a failure
                // stops before any decision is recorded.
                dCount = Convert.ToDecimal(lbBudget.Text, mg.Cu());
            }
            catch
            {
                Page.ClientScript.RegisterStartupScript(GetType(), "",
                    "<script>alert('读取数据错误')</script>");
                return;
            }
            AppCheck(lbAppiouid.Text, rblAudited.SelectedValue, tbChecknote.Text.Trim(), lbDepartment.Text, dCount);

            // The list is rebound after AppCheck even if AppCheck stopped with an alert.
            GvShow();
            Literal1.Text = "<script language='javascript'>btnclose();</script>";
        }
        /// <summary>
        /// Binds the check history twice. On the first pass lbCheckerCount is "0", so no item index
        /// equals count − 1 and no end marker is shown. After the count is known, the second pass
        /// lets DlCheckItemDataBound mark the last record; with 3 records, item 2 gets the end
        /// marker.
        /// </summary>
        private void ShowCheck()
        {
            lbCheckerCount.Text = "0";
            dlCheck.DataSource = checkBLL.Select(lbAppiouid.Text, type);
            dlCheck.DataBind();
            lbCheckerCount.Text = dlCheck.Items.Count.ToString();
            dlCheck.DataSource = checkBLL.Select(lbAppiouid.Text, type);
            dlCheck.DataBind();
            ShowChecking();
        }
        /// <summary>
        /// Records one user's decision and moves the application forward. The decision is saved
        /// first through checkBLL.Up; each later step runs only if earlier updates returned no
        /// exception.
        /// </summary>
        private void AppCheck(string strAppiouid, string strAudited, string strChecknote, string strDepartment, decimal dCount) //审核方法
        {
            if (Session["mg"] == null)
            {
                Response.Redirect("/Default.aspx");
            }
            mg = (Mg)Session["mg"];
            trinfo = checkBLL.Up(strAppiouid, mg.MgId, strAudited, strChecknote, role, strDepartment, type); //审核方法
            if (trinfo.StrException != null)
            {
                Page.ClientScript.RegisterStartupScript(GetType(), "",
                    "<script>alert('" + trinfo.StrException + "')</script>");
                return;
            }
            // A rejection ends the flow at once: the application takes the rejected state, pending
            // check records are removed, and a message is sent, whoever the current checker is.
            if (strAudited == "审核未通过")
            {
                trinfo = applicationBLL.UpdateApplicationIouid(strAppiouid, strAudited);
                if (trinfo.StrException != null)
                {
                    Page.ClientScript.RegisterStartupScript(GetType(), "",
                        "<script>alert('" + trinfo.StrException + "')</script>");
                    return;
                }
                trinfo = checkBLL.DelNotCheck(strAppiouid, type);//删除未审核记录
                if (trinfo.StrException != null)
                {
                    Page.ClientScript.RegisterStartupScript(GetType(), "",
                        "<script>alert('" + trinfo.StrException + "')</script>");
                    return;
                }
                cgClass.SendMessageApp(strAppiouid, strAudited, "审核");
                return;
            }

            // Ordinal comparison: the application is finalized only when GetChecker returns
            // exactly this user's MgId.
            if (string.Equals(checkBLL.GetChecker(strAppiouid, type), mg.MgId, StringComparison.Ordinal)) //如果是最后一个审核人
            {
                trinfo = applicationBLL.UpdateApplicationIouid(strAppiouid, strAudited);
                if (trinfo.StrException != null)
                {
                    Page.ClientScript.RegisterStartupScript(GetType(), "",
                        "<script>alert('" + trinfo.StrException + "')</script>");
                    return;
                }
                // Sqgl receives the amount parsed by the caller; any non-blank text it returns is
                // shown as an alert.
                string yusuan = applicationBLL.Sqgl(strAppiouid, dCount);
                if (!string.IsNullOrWhiteSpace(yusuan))
                {
                    Page.ClientScript.RegisterStartupScript(GetType(), "",
                        "<script>alert('" + yusuan + "')</script>");
                    return;
                }
            }
            else
            {
                // When the user is not the last checker, the application moves to "审核中" and
                // SendMessageApp is called with the id only.
                trinfo = applicationBLL.UpdateApplicationIouid(strAppiouid, "审核中");
                cgClass.SendMessageApp(strAppiouid);
            }
        }

        protected void GridView1RowDataBound(object sender, GridViewRowEventArgs e)
        {
            if (e.Row.RowType == DataControlRowType.DataRow)
            {
                // Stores the row's previous background in the script variable c so onmouseout can
                // restore it.
                e.Row.Attributes.Add("onmouseover", "c=this.style.backgroundColor;this.style.backgroundColor='#99CCFF'");
                e.Row.Attributes.Add("onmouseout", "this.style.backgroundColor=c");
            }
        }

        /// <summary>
        /// Sets every row's CheckBox1 to the state of the header's CheckBox2.
        /// </summary>
        protected void CheckBox2CheckedChanged(object sender, EventArgs e)
        {
            CheckBox bt = (CheckBox) GridView1.HeaderRow.FindControl("CheckBox2");
            if (bt.Checked)
            {
                for (int i = 0; i < GridView1.Rows.Count; i++)
                {
                    CheckBox cb = (CheckBox) GridView1.Rows[i].FindControl("CheckBox1");
                    cb.Checked = true;
                }
            }
            else
            {
                for (int i = 0; i < GridView1.Rows.Count; i++)
                {
                    CheckBox cb = (CheckBox) GridView1.Rows[i].FindControl("CheckBox1");
                    cb.Checked = false;
                }
            }
        }

        protected void BulletedList1Click(object sender, BulletedListEventArgs e)
        {
            // Downloads the clicked attachment by name, scoped to the application currently held
            // in lbAppiouid.
            cgClass.DownFile(lbAppiouid.Text, BulletedList1.Items[e.Index].Text, Page);
        }

        /// <summary>
        /// Applies the batch decision in rblAudited_more to every checked row, with an empty note
        /// and the row's own amount and department.
        /// </summary>
        protected void BtCheckedClick(object sender, EventArgs e)
        {
            if (Session["mg"] == null)
            {
                Response.Redirect("/Default.aspx");
            }
            mg = (Mg)Session["mg"];
            for (int i = 0; i < GridView1.Rows.Count; i++)
            {
                CheckBox cb = (CheckBox) GridView1.Rows[i].FindControl("CheckBox1");
                if (cb.Checked)
                {
                    decimal dCount;
                    try
                    {
                        // Cell 3 must hold the amount; if one row fails to parse, the loop stops
                        // there, and rows already processed keep their decisions.
                        dCount = Convert.ToDecimal(GridView1.Rows[i].Cells[3].Text, mg.Cu());
                    }
                    catch
                    {
                        Page.ClientScript.RegisterStartupScript(GetType(), "",
                            "<script>alert('读取数据错误')</script>");
                        return;
                    }
                    AppCheck(GridView1.Rows[i].Cells[1].Text, rblAudited_more.SelectedValue, "",
                        GridView1.Rows[i].Cells[6].Text, dCount);
                }
            }
            // Rebinding once after the loop removes rows that are no longer pending.
            GvShow();
        }

        /// <summary>
        /// Closes the detail dialog, clears the selection labels and bound lists, and reloads the
        /// pending list.
        /// </summary>
        protected void BtCClick(object sender, EventArgs e)
        {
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
        private void ShowAppList() //显示下属列表
        {
            // lbBudget holds GetPlanSum's result as text; BtTijiaoClick parses it back to a
            // decimal.
            lbBudget.Text = applicationBLL.GetPlanSum(lbAppiouid.Text).ToString();
            // lbNumChinese is filled from the budget text via NumtoChinese.
            lbNumChinese.Text = lspublicBLL.NumtoChinese(lbBudget.Text);
            gvAppList.DataSource = applicationBLL.SelectAppList(lbAppiouid.Text);
            gvAppList.DataBind();
        }
        /// <summary>
        /// Builds each check record's display text from its decision label and sets the connector
        /// images. Items after the first get im1 (solid "shixian.png" for finished decisions,
        /// "xuxian.png" for pending ones). The last item, when finished, also gets im2 and the end
        /// panel. A decision text not in the switch leaves the text empty.
        /// </summary>
        protected void DlCheckItemDataBound(object sender, DataListItemEventArgs e)
        {
            string strShow = "";
            Label laShow = (Label) e.Item.FindControl("lbShow");
            Label laCheckerName = (Label) e.Item.FindControl("lbcheckername");
            Label laCheckerDecided = (Label) e.Item.FindControl("lbcheckdecided");
            Label laRemake = (Label) e.Item.FindControl("lbchecknote");
            Label laCheckTime = (Label) e.Item.FindControl("lbchecktime");
            Image im1 = (Image) e.Item.FindControl("Image1");
            Image im2 = (Image) e.Item.FindControl("Image2");
            Panel pl = (Panel) e.Item.FindControl("plCheckOver");

            // Reset per item so only the matching last item shows the end image and panel.
            im2.ImageUrl = "";
            pl.Visible = false;

            switch (laCheckerDecided.Text)
            {
                case "审核通过":
                    strShow = laCheckerName.Text + "审核通过，";
                    if (!string.IsNullOrWhiteSpace(laRemake.Text))
                    {
                        strShow = strShow + "审核留言：" + laRemake.Text + " ";
                    }
                    strShow = strShow + "审核时间：" + laCheckTime.Text;
                    if (e.Item.ItemIndex > 0)
                    {
                        im1.ImageUrl = "/css/images/shixian.png";
                    }
                    // lbCheckerCount is set by ShowCheck before the second binding; with "0" this
                    // test never matches.
                    if (e.Item.ItemIndex == Convert.ToInt16(lbCheckerCount.Text, mg.Cu()) - 1)
                    {
                        im2.ImageUrl = "/css/images/shixian.png";
                        pl.Visible = true;

                    }
                    break;
                case "审批通过":
                    strShow = laCheckerName.Text + "审批通过，";
                    if (!string.IsNullOrWhiteSpace(laRemake.Text))
                    {
                        strShow = strShow + "审批留言：" + laRemake.Text + " ";
                    }
                    strShow = strShow + "审批时间：" + laCheckTime.Text;
                    if (e.Item.ItemIndex > 0)
                    {
                        im1.ImageUrl = "/css/images/shixian.png";
                    }
                    if (e.Item.ItemIndex == Convert.ToInt16(lbCheckerCount.Text, mg.Cu()) - 1)
                    {
                        im2.ImageUrl = "/css/images/shixian.png";
                        pl.Visible = true;

                    }
                    break;
                case "待审核":
                    strShow = "等待" + laCheckerName.Text + "审核";
                    if (e.Item.ItemIndex > 0)
                    {
                        im1.ImageUrl = "/css/images/xuxian.png";
                    }
                    break;
                case "待审批":
                    strShow = "等待" + laCheckerName.Text + "审批";
                    if (e.Item.ItemIndex > 0)
                    {
                        im1.ImageUrl = "/css/images/xuxian.png";
                    }
                    break;
                case "审核未通过":
                    strShow = laCheckerName.Text + "审核未通过，";
                    if (!string.IsNullOrWhiteSpace(laRemake.Text))
                    {
                        strShow = strShow + "审核留言：" + laRemake.Text + " ";
                    }
                    strShow = strShow + "审核时间：" + laCheckTime.Text;
                    if (e.Item.ItemIndex > 0)
                    {
                        im1.ImageUrl = "/css/images/shixian.png";
                    }
                    if (e.Item.ItemIndex == Convert.ToInt16(lbCheckerCount.Text, mg.Cu()) - 1)
                    {
                        im2.ImageUrl = "/css/images/shixian.png";
                        pl.Visible = true;

                    }
                    break;
                case "审批未通过":
                    strShow = laCheckerName.Text + "审批未通过，";
                    if (!string.IsNullOrWhiteSpace(laRemake.Text))
                    {
                        strShow = strShow + "审批留言：" + laRemake.Text + " ";
                    }
                    strShow = strShow + "审批时间：" + laCheckTime.Text;
                    if (e.Item.ItemIndex > 0)
                    {
                        im1.ImageUrl = "/css/images/shixian.png";
                    }
                    if (e.Item.ItemIndex == Convert.ToInt16(lbCheckerCount.Text, mg.Cu()) - 1)
                    {
                        im2.ImageUrl = "/css/images/shixian.png";
                        pl.Visible = true;

                    }
                    break;
                case "转审":
                    strShow = laCheckerName.Text + "：转审，";
                    if (!string.IsNullOrWhiteSpace(laRemake.Text))
                    {
                        strShow = strShow + "说明：" + laRemake.Text + " ";
                    }
                    strShow = strShow + "操作时间：" + laCheckTime.Text;
                    if (e.Item.ItemIndex > 0)
                    {
                        im1.ImageUrl = "/css/images/shixian.png";
                    }
                    if (e.Item.ItemIndex == Convert.ToInt16(lbCheckerCount.Text, mg.Cu()) - 1)
                    {
                        im2.ImageUrl = "/css/images/shixian.png";
                        pl.Visible = true;

                    }
                    break;
            }
            laShow.Text = strShow;
        }
        /// <summary>
        /// Gives every cell an equal integer-percentage width; 7 cells give 100 / 7 = 14, so 14%
        /// each.
        /// </summary>
        protected void GridView1RowCreated(object sender, GridViewRowEventArgs e)
        {
            e.Row.Style.Add("word-break", "overflow-wrap");
            int tdWidth = 100 / e.Row.Cells.Count;
            for (int i = 0; i < e.Row.Cells.Count; i++)
            {
                e.Row.Cells[i].Attributes.Add("style", "width:" + tdWidth.ToString(mg.Cu()) + "%");
            }
        }
        /// <summary>
        /// Shows the decision form only when PermitCheckState returns a positive count for this
        /// application, user, department and the "待审核" state.
        /// </summary>
        private void ShowChecking() //判断是否为当前审核人并显示或者隐藏审核表
        {
            if (Session["mg"] == null)
            {
                Response.Redirect("/Default.aspx");
            }
            mg = (Mg)Session["mg"];
            if (checkBLL.PermitCheckState(lbAppiouid.Text, role, mg.MgId,
                lbDepartment.Text, "待审核", type) > 0)
            {
                tableChecking.Visible = true;
            }
            else
            {
                tableChecking.Visible = false;
            }
        }
    }

}
