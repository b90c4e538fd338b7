/*
 * Lists the applications waiting for the signed-in user's approval in GridView1 and lets that user
 * approve one at a time, approve several at once, or hand selected ones to another holder of the
 * same role. The first load checks the session and the role permission, then fills the grid, the
 * share-check link and the handover dropdown. Selecting a row loads that application's details,
 * plan items and check history into a detail panel and emits client script to open it. The submit,
 * batch-approve and handover handlers each re-read the session, act through the business-layer
 * objects, then rebind GridView1 so handled rows drop out of the list. The id held in lbAppiouid's
 * text across postbacks is what ties the detail-panel handlers to one record.
 */
using System;
using System.Data;
using System.Web;
using System.Web.UI.HtmlControls;
using System.Web.UI.WebControls;

namespace Web.cg.show.application
{
    public class ApplicationCheck2 : System.Web.UI.Page
    {
        protected HtmlHead Head1;
        protected HtmlForm fom;
        protected HyperLink HyperLink1;
        protected GridView GridView1;
        protected HtmlTable tb_checdedmore;
        protected RadioButtonList rblAudited_more;
        protected Button btCheck;
        protected Panel plSqgl;
        protected DropDownList ddlSqgl;
        protected Button btSqgl;
        protected HtmlGenericControl thisBG;
        protected HtmlGenericControl showMask;
        protected Label lbTitle;
        protected Label lbAppiouid;
        protected Label lbBudget;
        protected Label lbNumChinese;
        protected Label lbStaffid;
        protected Label lbStaff;
        protected Label lbDepartment;
        protected Label lbApplicationdate;
        protected Label lbState;
        protected Label lbFujian;
        protected BulletedList BulletedList1;
        protected GridView gvAppList;
        protected Label lbCheckTitle;
        protected Label lbCheckerCount;
        protected DataList dlCheck;
        protected HtmlTable tableChecking;
        protected RadioButtonList rblAudited;
        protected TextBox tbChecknote;
        protected Button btTijiao;
        protected Button BtC;
        protected Literal Literal1;

        /// <summary>
        /// Business-layer objects are created fresh for each request, as the page instance is;
        /// dsinfo, trinfo and mg are plain working fields that the methods below overwrite rather
        /// than state carried between requests.
        /// </summary>
        private readonly GARTATRO.BLL.LSPublic lspublicBLL = new GARTATRO.BLL.LSPublic();
        private readonly CG.BLL.CGSystem CgSystemBLL = new CG.BLL.CGSystem();
        private readonly CG.BLL.CGPermissioncCategories permissioncategoriesBLL = new CG.BLL.CGPermissioncCategories();
        private readonly CG.BLL.CGApplication applicationBLL = new CG.BLL.CGApplication();
        private GARTATRO.Model.DataSetInfo dsinfo = new GARTATRO.Model.DataSetInfo();
        private GARTATRO.Model.TransitInfo trinfo = new GARTATRO.Model.TransitInfo();
        private readonly CG.BLL.CGCheck checkBLL = new CG.BLL.CGCheck();
        private GARTATRO.Model.Mg mg = new GARTATRO.Model.Mg();
        /// <summary>
        /// type scopes every check-record query to "申请" records, and role is the permission
        /// category tested in Page_Load and used to build the handover list.
        /// </summary>
        private readonly string type = "申请";
        private readonly string role = "申请管理";
        private readonly CgClass cgClass = new CgClass();

        protected void Page_Load(object sender, EventArgs e)
        {
            if (!Page.IsPostBack)
            {
                // Every handler repeats this session test before casting, because mg is not kept
                // between postbacks and must be reloaded from Session each time.
                if (Session["mg"] == null) { Response.Redirect("/Default.aspx"); }
                mg = (GARTATRO.Model.Mg)Session["mg"];
                // Users without the role get an alert and are sent back to the application list;
                // the return skips all binding, so the grid stays empty.
                if (!permissioncategoriesBLL.ExistStaff(mg.MgId, role))
                {
                    ClientScript.RegisterStartupScript(this.GetType(), "", "<script language=javascript>alert('您没有审批权限。');window.location.href='/cg/show/application/Application.aspx'</script>");
                    return;
                }

                // These run only on the first request; on postbacks the grid and dropdown are
                // rebuilt only by handlers that call GvShow.
                ShowCheckAll();
                GvShow();
                SqglShow();
            }
        }

        /// <summary>
        /// Fills ddlSqgl with every holder of the role except the current user, compared ordinally
        /// by staff id; with three holders including the user, two items are added and the handover
        /// panel is shown.
        /// </summary>
        private void SqglShow()
        {
            var dt = permissioncategoriesBLL.Select(role, "所有");
            for (var i = 0; i < dt.Rows.Count; i++)
            {
                if (!string.Equals(dt.Rows[i]["staffid"].ToString(), mg.MgId, StringComparison.Ordinal))
                {
                    var li = new ListItem { Text = dt.Rows[i]["staff"].ToString(), Value = dt.Rows[i]["staffid"].ToString() };
                    ddlSqgl.Items.Add(li);
                }
            }
            if (ddlSqgl.Items.Count > 0) { plSqgl.Visible = true; }
        }

        /// <summary>
        /// Loads the current user's "待审批" records into GridView1; on a reported exception it alerts
        /// and returns, leaving the grid and batch table as they were.
        /// </summary>
        private void GvShow()
        {
            if (Session["mg"] == null) { Response.Redirect("/Default.aspx"); }
            mg = (GARTATRO.Model.Mg)Session["mg"];

            dsinfo = applicationBLL.SelectApplicationApping(mg.MgId, "待审批", type);
            if (dsinfo.StrException != null)
            {
                Page.ClientScript.RegisterStartupScript(this.GetType(), "", "<script>alert('" + dsinfo.StrException + "')</script>");
                return;
            }
            GridView1.DataSource = dsinfo.Ds;
            GridView1.DataBind();
            // The batch-approve table only makes sense when there are rows to tick, so it is
            // hidden for an empty list.
            if (GridView1.Rows.Count > 0)
                tb_checdedmore.Visible = true;
            else
                tb_checdedmore.Visible = false;
        }

        private void ShowCheckAll()
        {
            // The link is shown only when the setting is exactly "是"; any other value, including
            // different whitespace or case, hides it.
            if (string.Equals(CgSystemBLL.GetShareCheck(), "是", StringComparison.Ordinal)) { HyperLink1.Visible = true; }
            else { HyperLink1.Visible = false; }
        }

        /// <summary>
        /// Reads the record id from the text of the row's second cell, so the column order in the
        /// grid markup must keep the id there.
        /// </summary>
        protected void GridView1SelectedIndexChanging(object sender, GridViewSelectEventArgs e)
        {
            lbAppiouid.Text = GridView1.Rows[e.NewSelectedIndex].Cells[1].Text;
            dsinfo = applicationBLL.SelectApplicationAppIouid(lbAppiouid.Text);
            if (dsinfo.StrException != null)
            {
                Page.ClientScript.RegisterStartupScript(this.GetType(), "", "<script>alert('" + dsinfo.StrException + "')</script>");
                return;
            }
            // When no record is found nothing is filled and the panel-opening script is not
            // emitted, so the previous detail values remain.
            if (dsinfo.Ds.Tables[0].Rows.Count > 0)
            {
                Literal1.Text = "<script language='javascript'>doSubmit2();</script>";
                lbStaffid.Text = dsinfo.Ds.Tables[0].Rows[0]["staffid"].ToString();
                // Only staff and title are HTML-encoded here; the other labels receive the raw
                // column text.
                lbStaff.Text = HttpUtility.HtmlEncode(dsinfo.Ds.Tables[0].Rows[0]["staff"].ToString());
                lbDepartment.Text = dsinfo.Ds.Tables[0].Rows[0]["department"].ToString();
                lbApplicationdate.Text = dsinfo.Ds.Tables[0].Rows[0]["applicationdate"].ToString();
                lbState.Text = dsinfo.Ds.Tables[0].Rows[0]["state"].ToString();
                lbTitle.Text = HttpUtility.HtmlEncode(dsinfo.Ds.Tables[0].Rows[0]["title"].ToString());
                // Cleared first so attachments from a previously selected record do not accumulate
                // in the list.
                BulletedList1.Items.Clear();
                if (!string.IsNullOrWhiteSpace(dsinfo.Ds.Tables[0].Rows[0]["attachment"].ToString()))
                {
                    lbFujian.Visible = true;
                    // The attachment column holds names joined by '|'; "a.doc|b.pdf" gives two
                    // list items, and an empty segment such as in "a||b" still adds an empty item.
                    string[] fujian = dsinfo.Ds.Tables[0].Rows[0]["attachment"].ToString().Trim().Split('|');
                    for (int i = 0; i < fujian.Length; i++)
                    {
                        BulletedList1.Items.Add(fujian[i]);
                    }
                }
                else
                {
                    lbFujian.Visible = false;
                }

                // lbDepartment must already be set at this point because ShowChecking passes it to
                // the permission test.
                ShowAppList();
                ShowCheck();
            }
        }

        /// <summary>
        /// Applies the decision only when the current pending checker of the shown record is this
        /// user; otherwise nothing is written, yet the panel is still closed and the grid rebound.
        /// </summary>
        protected void BtTijiaoClick(object sender, EventArgs e)
        {
            if (Session["mg"] == null) { Response.Redirect("/Default.aspx"); }
            mg = (GARTATRO.Model.Mg)Session["mg"];

            if (string.Equals(checkBLL.GetChecker(lbAppiouid.Text, type, "待审批"), mg.MgId, StringComparison.Ordinal))
            {
                AppCheck(lbAppiouid.Text, rblAudited.SelectedValue, tbChecknote.Text.Trim());
            }
            Literal1.Text = "<script language='javascript'>btnclose();</script>";
            GvShow();
        }

        /// <summary>
        /// The count label is set to "0" before the first bind so the item handler can parse it
        /// and, with count minus one equal to -1, marks no item as last; the second bind runs with
        /// the real count so the last item gets its end markers, e.g. with three records item index
        /// 2.
        /// </summary>
        private void ShowCheck()
        {
            dlCheck.DataSource = checkBLL.Select(lbAppiouid.Text, type);
            lbCheckerCount.Text = "0";
            dlCheck.DataBind();
            lbCheckerCount.Text = dlCheck.Items.Count.ToString();
            dlCheck.DataBind();
            ShowChecking();
        }

        /// <summary>
        /// The decision table is shown only when PermitCheckState returns a positive number for
        /// this user, record, department and state.
        /// </summary>
        private void ShowChecking()
        {
            if (Session["mg"] == null) { Response.Redirect("/Default.aspx"); }
            mg = (GARTATRO.Model.Mg)Session["mg"];

            if (checkBLL.PermitCheckState(lbAppiouid.Text, role, mg.MgId, lbDepartment.Text, "待审批", type) > 0)
                tableChecking.Visible = true;
            else
                tableChecking.Visible = false;
        }

        /// <summary>
        /// Writes one approve or reject decision; errors are shown as an alert, and callers rebind
        /// the grid afterwards either way.
        /// </summary>
        private void AppCheck(string strAppiouid, string strAudited, string strChecknote)
        {
            if (Session["mg"] == null) { Response.Redirect("/Default.aspx"); }
            mg = (GARTATRO.Model.Mg)Session["mg"];

            trinfo = applicationBLL.UpdateAppCheck1(strAppiouid, mg.MgId, strAudited, strChecknote);//第二当审批人审核该显示的  批准 不批准
            if (trinfo.StrException != null)
            {
                Page.ClientScript.RegisterStartupScript(this.GetType(), "", "<script>alert('" + trinfo.StrException + "')</script>");
                return;
            }
        }

        /// <summary>
        /// Hover highlighting for data rows; the previous background is kept in the client-side
        /// variable c and restored on mouseout.
        /// </summary>
        protected void GridView1RowDataBound(object sender, GridViewRowEventArgs e)
        {
            if (e.Row.RowType != DataControlRowType.DataRow) return;
            e.Row.Attributes.Add("onmouseover", "c=this.style.backgroundColor;this.style.backgroundColor='#99CCFF'");
            e.Row.Attributes.Add("onmouseout", "this.style.backgroundColor=c");
        }

        /// <summary>
        /// Copies the header checkbox state to every row's CheckBox1.
        /// </summary>
        protected void CheckBox2CheckedChanged(object sender, EventArgs e)//全选
        {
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
            // Uses the record id in lbAppiouid together with the clicked item's name, so a row
            // must have been selected first for the download to target the right record.
            cgClass.DownFile(lbAppiouid.Text, BulletedList1.Items[e.Index].Text, this.Page);
        }

        /// <summary>
        /// For each ticked row whose current pending checker is this user, applies the batch
        /// decision from rblAudited_more with an empty note; other ticked rows are skipped without
        /// notice.
        /// </summary>
        protected void BtCheckedClick(object sender, EventArgs e)
        {
            if (Session["mg"] == null) { Response.Redirect("/Default.aspx"); }
            mg = (GARTATRO.Model.Mg)Session["mg"];
            for (int i = 0; i < GridView1.Rows.Count; i++)
            {
                if (((CheckBox)GridView1.Rows[i].FindControl("CheckBox1")).Checked)
                {
                    if (string.Equals(checkBLL.GetChecker(GridView1.Rows[i].Cells[1].Text, type, "待审批"), mg.MgId, StringComparison.Ordinal))
                    {
                        // An error inside AppCheck only returns from AppCheck, so the loop goes on
                        // with the next row; because every alert uses the same type and key,
                        // ASP.NET registers only the first one.
                        AppCheck(GridView1.Rows[i].Cells[1].Text, rblAudited_more.SelectedValue, "");
                    }
                }
            }
            GvShow();
        }

        /// <summary>
        /// Closes the detail panel and blanks the id, staff id, date, title, note and both bound
        /// lists before rebinding the grid.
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

        private void ShowAppList()
        {
            // The sum is turned into text first, and that text is what NumtoChinese converts, so
            // the sum's string format determines the wording shown.
            lbBudget.Text = applicationBLL.GetPlanSum(lbAppiouid.Text).ToString();
            lbNumChinese.Text = lspublicBLL.NumtoChinese(lbBudget.Text);

            gvAppList.DataSource = applicationBLL.SelectAppList(lbAppiouid.Text);
            gvAppList.DataBind();
        }

        /// <summary>
        /// Builds one line of check history from the template's labels, choosing the wording and
        /// connector images from the decision text.
        /// </summary>
        protected void DlCheckItemDataBound(object sender, DataListItemEventArgs e)
        {
            string strZhuangTai = "";
            Label lbShow = (Label)e.Item.FindControl("lbShow");
            Label lbcheckername = (Label)e.Item.FindControl("lbcheckername");
            Label lbcheckdecided = (Label)e.Item.FindControl("lbcheckdecided");
            Label lbchecknote = (Label)e.Item.FindControl("lbchecknote");
            Label lbchecktime = (Label)e.Item.FindControl("lbchecktime");
            Image Image1 = (Image)e.Item.FindControl("Image1");
            Image Image2 = (Image)e.Item.FindControl("Image2");
            Panel plCheckOver = (Panel)e.Item.FindControl("plCheckOver");
            // Reset for every item so only the item matched below shows the end markers.
            Image2.ImageUrl = "";
            plCheckOver.Visible = false;
            switch (lbcheckdecided.Text)
            {
                case "审核通过":
                    strZhuangTai = lbcheckername.Text + "审核通过，";
                    if (!string.IsNullOrWhiteSpace(lbchecknote.Text)) { strZhuangTai += "审核留言：" + lbchecknote.Text + " "; }
                    strZhuangTai += "审核时间：" + lbchecktime.Text;
                    // Completed decisions draw a solid connector above every item but the first,
                    // and the item whose index equals the record count minus one also gets the
                    // lower connector and the finished panel.
                    if (e.Item.ItemIndex > 0) { Image1.ImageUrl = "/css/images/shixian.png"; }
                    if (e.Item.ItemIndex == Convert.ToInt16(lbCheckerCount.Text, mg.Cu()) - 1)
                    {
                        Image2.ImageUrl = "/css/images/shixian.png";
                        plCheckOver.Visible = true;
                    }
                    break;
                case "审批通过":
                    strZhuangTai = lbcheckername.Text + "审批通过，";
                    if (!string.IsNullOrWhiteSpace(lbchecknote.Text)) { strZhuangTai += "审批留言：" + lbchecknote.Text + " "; }
                    strZhuangTai += "审批时间：" + lbchecktime.Text;
                    if (e.Item.ItemIndex > 0) { Image1.ImageUrl = "/css/images/shixian.png"; }
                    if (e.Item.ItemIndex == Convert.ToInt16(lbCheckerCount.Text, mg.Cu()) - 1)
                    {
                        Image2.ImageUrl = "/css/images/shixian.png";
                        plCheckOver.Visible = true;
                    }
                    break;
                case "待审核":
                    strZhuangTai = "等待" + lbcheckername.Text + "审核";
                    // Pending decisions only draw a dotted connector and never the end markers, so
                    // a history that ends in a pending step shows no finished panel.
                    if (e.Item.ItemIndex > 0) { Image1.ImageUrl = "/css/images/xuxian.png"; }//下虚点连线
                    break;
                case "待审批":
                    strZhuangTai = "等待" + lbcheckername.Text + "审批";
                    if (e.Item.ItemIndex > 0) { Image1.ImageUrl = "/css/images/xuxian.png"; }//下虚点连线
                    break;
                case "审核未通过":
                    strZhuangTai = lbcheckername.Text + "审核未通过，";
                    if (!string.IsNullOrWhiteSpace(lbchecknote.Text)) { strZhuangTai += "审核留言：" + lbchecknote.Text + " "; }
                    strZhuangTai += "审核时间：" + lbchecktime.Text;
                    if (e.Item.ItemIndex > 0) { Image1.ImageUrl = "/css/images/shixian.png"; }
                    if (e.Item.ItemIndex == Convert.ToInt16(lbCheckerCount.Text, mg.Cu()) - 1)
                    {
                        Image2.ImageUrl = "/css/images/shixian.png";
                        plCheckOver.Visible = true;
                    }
                    break;
                case "审批未通过":
                    strZhuangTai = lbcheckername.Text + "审批未通过，";
                    if (!string.IsNullOrWhiteSpace(lbchecknote.Text)) { strZhuangTai += "审批留言：" + lbchecknote.Text + " "; }
                    strZhuangTai += "审批时间：" + lbchecktime.Text;
                    if (e.Item.ItemIndex > 0) { Image1.ImageUrl = "/css/images/shixian.png"; }
                    if (e.Item.ItemIndex == Convert.ToInt16(lbCheckerCount.Text, mg.Cu()) - 1)
                    {
                        Image2.ImageUrl = "/css/images/shixian.png";
                        plCheckOver.Visible = true;
                    }
                    break;
                case "转审":
                    strZhuangTai = lbcheckername.Text + "：转审，";
                    if (!string.IsNullOrWhiteSpace(lbchecknote.Text)) { strZhuangTai += "说明：" + lbchecknote.Text + " "; }
                    strZhuangTai += "操作时间：" + lbchecktime.Text;
                    if (e.Item.ItemIndex > 0) { Image1.ImageUrl = "/css/images/shixian.png"; }
                    if (e.Item.ItemIndex == Convert.ToInt16(lbCheckerCount.Text, mg.Cu()) - 1)
                    {
                        Image2.ImageUrl = "/css/images/shixian.png";
                        plCheckOver.Visible = true;
                    }
                    break;
            }
            // A decision text not listed above leaves the line empty; encoding makes names and
            // notes show as literal text.
            lbShow.Text = HttpUtility.HtmlEncode(strZhuangTai);
        }

        protected void GridView1RowCreated(object sender, GridViewRowEventArgs e)
        {
            e.Row.Style.Add("word-break", "overflow-wrap");
            // Integer division gives each cell an equal share; with 6 cells each gets 16%, so the
            // widths add up to 96%.
            int columnWidth = 100 / e.Row.Cells.Count;
            for (int i = 0; i < e.Row.Cells.Count; i++)
            {
                e.Row.Cells[i].Attributes.Add("style", "width:" + columnWidth.ToString(mg.Cu()) + "%");
            }
        }

        /// <summary>
        /// Hands every ticked row to the person chosen in ddlSqgl, which is only reachable when
        /// SqglShow found at least one candidate.
        /// </summary>
        protected void BtSqglClick(object sender, EventArgs e)
        {
            if (Session["mg"] == null) { Response.Redirect("/Default.aspx"); }
            mg = (GARTATRO.Model.Mg)Session["mg"];

            for (int i = 0; i < GridView1.Rows.Count; i++)
            {
                if (((CheckBox)GridView1.Rows[i].FindControl("CheckBox1")).Checked)
                {
                    //由于审核人只能逆序转审，此处可以直接更新此条信息的审核状态位转审，无需判断此条信息审核人是否有转审权限
                    trinfo = checkBLL.Up(GridView1.Rows[i].Cells[1].Text, mg.MgId, "转审", "", "待审批", type);
                    if (trinfo.StrException != null)
                    {
                        Page.ClientScript.RegisterStartupScript(this.GetType(), "", "<script>alert('" + trinfo.StrException + "')</script>");
                        // Returning here skips the remaining rows and the grid rebind, while rows
                        // already handed over stay changed.
                        return;
                    }
                    //新添加一条待审核信息
                    trinfo = checkBLL.Ins(type, GridView1.Rows[i].Cells[1].Text, ddlSqgl.SelectedItem.Value, ddlSqgl.SelectedItem.Text, "0", "待审批", "");
                    if (trinfo.StrException != null)
                    {
                        Page.ClientScript.RegisterStartupScript(this.GetType(), "", "<script>alert('" + trinfo.StrException + "')</script>");
                        return;
                    }
                }
            }
            // Rebinding drops the handed-over rows, because they are no longer pending for this
            // user.
            GvShow();
        }
    }
}
