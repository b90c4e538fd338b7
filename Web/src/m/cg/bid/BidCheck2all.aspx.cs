/*
 * Shows bid applications in state "待审批" to a user who holds the "竞争性采购管理" permission, and records
 * that user's decision on one of them. Page_Load checks the session user and the permission, and
 * then GvShow fills dlShow, but only when the system share-check setting equals "是". Choosing a
 * row (DlShowItemCommand) fills plList with that application's title, department and plan files,
 * then calls ShowCheck, which binds the check history and asks ShowChecking whether to show the
 * decision table. BtTijiaoClick records the decision through AppCheck, and first takes over the
 * pending step when another user holds it. The open application's id stays in lbAppiouid across
 * postbacks, and every later handler reads it from there.
 */
using System;
using System.Data;

namespace Web.m.cg.bid
{
public class BidCheck2all : System.Web.UI.Page
{
	protected System.Web.UI.HtmlControls.HtmlHead Head1;
	protected System.Web.UI.HtmlControls.HtmlForm fom;
	protected System.Web.UI.WebControls.HyperLink HyperLink3;
	protected System.Web.UI.WebControls.HyperLink HyperLink1;
	protected System.Web.UI.WebControls.DataList dlShow;
	protected System.Web.UI.WebControls.Panel plList;
	protected System.Web.UI.WebControls.Label lbAppiouid;
	protected System.Web.UI.WebControls.Button btBack;
	protected System.Web.UI.WebControls.Label lbTitle;
	protected System.Web.UI.WebControls.Label lbDepartment;
	protected System.Web.UI.WebControls.Label lbFujian;
	protected System.Web.UI.WebControls.BulletedList BulletedList1;
	protected System.Web.UI.WebControls.Label lbCheckTitle;
	protected System.Web.UI.WebControls.Label lbCheckerCount;
	protected System.Web.UI.WebControls.DataList dlCheck;
	protected System.Web.UI.HtmlControls.HtmlTable tableChecking;
	protected System.Web.UI.WebControls.RadioButtonList rblAudited;
	protected System.Web.UI.WebControls.TextBox tbChecknote;
	protected System.Web.UI.WebControls.Button btTijiao;

	readonly CG.BLL.CGSystem CgSystemBLL = new CG.BLL.CGSystem();
	readonly CgClass cg_class = new CgClass();
	readonly CG.BLL.CGBidlist BidListBLL = new CG.BLL.CGBidlist();
	readonly CG.BLL.CGCheck checkBLL = new CG.BLL.CGCheck();
	readonly CG.BLL.CGPermissioncCategories permissioncategoriesBLL = new CG.BLL.CGPermissioncCategories();
	/// <summary>
	/// dsinfo and trinfo are overwritten by each query. Callers test StrException before using the
	/// result, and a non-null value means the call failed.
	/// </summary>
	GARTATRO.Model.DataSetInfo dsinfo = new GARTATRO.Model.DataSetInfo();
	GARTATRO.Model.TransitInfo trinfo = new GARTATRO.Model.TransitInfo();
	readonly LsClass LsC = new LsClass();
	/// <summary>
	/// Filled from Session["mg"] by Page_Load, BtTijiaoClick and AppCheck. Each request builds a
	/// new page instance, so the value does not carry over between postbacks.
	/// </summary>
	GARTATRO.Model.Mg mg = new GARTATRO.Model.Mg();

	/// <summary>
	/// type is passed to every checkBLL call, which keeps the history rows limited to this
	/// procurement kind. role is the permission name that ExistStaff tests.
	/// </summary>
	const string type = "竞争性采购";
	const string role = "竞争性采购管理";

    /// <summary>
    /// Checks and loading run only on the first GET, and postbacks rely on the handlers.
    /// Response.Redirect ends the request when there is no session user, so the cast below only
    /// runs when one exists.
    /// </summary>
    protected void Page_Load(object sender, EventArgs e)
    {
        if (!Page.IsPostBack)
        {
            if (Session["mg"] is null)
            {
                Response.Redirect("/m/Default.aspx");
            }
            mg = (GARTATRO.Model.Mg)Session["mg"];
            // Without the role, the alert script sends the browser to Application.aspx and the
            // list is never loaded.
            if (!permissioncategoriesBLL.ExistStaff(mg.MgId, role))
            {
                this.ClientScript.RegisterStartupScript(this.GetType(), "", "<script language=javascript>alert('您没有审批权限。');window.location.href='/m/cg/application/Application.aspx'</script>");
                return;
            }
            ShowCheckAll();
            // ShowCheckAll only registers a redirecting alert. The same setting is tested again
            // here so that the list is not bound when the alert will navigate away.
            if (!string.Equals(CgSystemBLL.GetShareCheck(), "是", StringComparison.Ordinal))
            {
                return;
            }
            GvShow();
        }
    }
    /// <summary>
    /// Switches to the list view and binds every bid in state "待审批". On a query error the message
    /// is alerted and the list is not rebound. An empty result still binds, which clears the list,
    /// and then warns that nothing is waiting.
    /// </summary>
    private void GvShow()
    {
        this.dlShow.Visible = true;
        this.plList.Visible = false;
        dsinfo = BidListBLL.SelectBid("待审批");
        if (dsinfo.StrException != null)
        {
            Page.ClientScript.RegisterStartupScript(this.GetType(), "", "<script>alert('" + dsinfo.StrException + "')</script>");
            return;
        }
        dlShow.DataSource = dsinfo.Ds;
        dlShow.DataBind();
        if (dlShow.Items.Count == 0)
        {
            this.ClientScript.RegisterStartupScript(this.GetType(), "", "<script language=javascript>alert('暂时没有需要审批的采购申请。')</script>");
        }
    }

    /// <summary>
    /// Registers an alert that also navigates to Application.aspx when the share-check setting is
    /// not "是". It does not stop the caller, so Page_Load repeats the test.
    /// </summary>
    private void ShowCheckAll()
    {
        if (!string.Equals(CgSystemBLL.GetShareCheck(), "是", StringComparison.Ordinal))
        {
            this.ClientScript.RegisterStartupScript(this.GetType(), "", "<script language=javascript>alert('您没有查看权限。');window.location.href='/m/cg/application/Application.aspx'</script>");
            return;
        }
    }

    protected void DlShowItemCommand(object source, System.Web.UI.WebControls.DataListCommandEventArgs e)
    {
        // Copies the row's application id into the page-level lbAppiouid. Submit, download and
        // back postbacks all read the open application from there.
        lbAppiouid.Text = ((System.Web.UI.WebControls.Label)(e.Item.FindControl("lbAppiouid"))).Text;

        dsinfo = BidListBLL.SelectBidList(lbAppiouid.Text);
        if (dsinfo.StrException != null)
        {
            Page.ClientScript.RegisterStartupScript(this.GetType(), "", "<script>alert('" + dsinfo.StrException + "')</script>");
            return;
        }
        // When no row comes back for that id, the page stays on the list.
        if (dsinfo.Ds.Tables[0].Rows.Count > 0)
        {
            dlShow.Visible = false;
            plList.Visible = true;
            var dt = dsinfo.Ds.Tables[0];
            lbTitle.Text = dt.Rows[0]["bidnoticetitle"].ToString();
            lbDepartment.Text = dt.Rows[0]["department"].ToString();

            // The list is cleared first so that files from a previously opened application do not
            // remain. The plan field holds names joined by '|', so "a.doc|b.pdf" becomes two items
            // and "a||b" gives an empty middle item. A blank field leaves the list empty.
            BulletedList1.Items.Clear();
            if (!string.IsNullOrWhiteSpace(dt.Rows[0]["bidplan"].ToString()))
            {
                string[] arr = dt.Rows[0]["bidplan"].ToString().Trim().Split(new char[] { '|' });
                for (int i = 0; i < arr.Length; i++)
                {
                    BulletedList1.Items.Add(arr[i]);
                }
            }
            ShowCheck();
        }
    }

    protected void BtTijiaoClick(object sender, EventArgs e)
    {
        // The decision form posts back without Page_Load's first-load checks, so the session,
        // share setting and role are checked again on every submit.
        if (Session["mg"] is null)
        {
            Response.Redirect("/m/Default.aspx");
        }
        mg = (GARTATRO.Model.Mg)Session["mg"];
        if (!string.Equals(CgSystemBLL.GetShareCheck(), "是", StringComparison.Ordinal) || !permissioncategoriesBLL.ExistStaff(mg.MgId, role))
        {
            return;
        }

        string Shr;
        // Shr is the checker id that currently holds the "待审批" step for this application.
        Shr = checkBLL.GetChecker(lbAppiouid.Text, type, "待审批");
        // When another user holds the step, the current user takes it over. That row is set to
        // "转审" with a note naming the acting user, then a new "待审批" row is inserted under the
        // current user's id and name. Up must succeed before Ins runs, and a failure in either
        // stops before AppCheck, so no decision is written.
        if (!string.Equals(Shr, mg.MgId, StringComparison.Ordinal))
        {
            trinfo = checkBLL.Up(lbAppiouid.Text, Shr, "转审", "由" + mg.MgId + " " + mg.MgName + "操作转审", "待审批", type);
            if (trinfo.StrException != null)
            {
                Page.ClientScript.RegisterStartupScript(this.GetType(), "", "<script>alert('" + trinfo.StrException + "')</script>");
                return;
            }
            trinfo = checkBLL.Ins(type, lbAppiouid.Text, mg.MgId, mg.MgName, "0", "待审批", "");
            if (trinfo.StrException != null)
            {
                Page.ClientScript.RegisterStartupScript(this.GetType(), "", "<script>alert('" + trinfo.StrException + "')</script>");
                return;
            }
        }
        // The decision passed on is rblAudited's selected value, and the note is trimmed.
        AppCheck(lbAppiouid.Text, rblAudited.SelectedValue, tbChecknote.Text.Trim());
        // Rebinding shows the new history row and tests again whether the decision table stays
        // visible.
        ShowCheck();
    }
    /// <summary>
    /// 显示审核情况
    /// </summary>
    private void ShowCheck()
    {
        // Binds twice. The first pass only yields the row count, which is stored in
        // lbCheckerCount. The second pass lets DlCheckItemDataBound compare each index with that
        // count; with 3 rows, item 2 is the last one.
        dlCheck.DataSource = checkBLL.Select(lbAppiouid.Text, type);
        dlCheck.DataBind();
        lbCheckerCount.Text = dlCheck.Items.Count.ToString();
        dlCheck.DataBind();
        ShowChecking();
    }
    /// <summary>
    /// 审核处理
    /// </summary>
    private void AppCheck(string strAppiouid, string strAudited, string strChecknote)
    {
        // Writes the decision through UpdateCheck1 under the session user's id. A failure is only
        // alerted, and BtTijiaoClick still rebinds the history afterwards.
        if (Session["mg"] is null)
        {
            Response.Redirect("/m/Default.aspx");
        }
        mg = (GARTATRO.Model.Mg)Session["mg"];

        trinfo = BidListBLL.UpdateCheck1(strAppiouid, mg.MgId, strAudited, strChecknote);
        if (trinfo.StrException != null)
        {
            Page.ClientScript.RegisterStartupScript(this.GetType(), "", "<script>alert('" + trinfo.StrException + "')</script>");
        }
    }

    protected void BulletedList1Click(object sender, System.Web.UI.WebControls.BulletedListEventArgs e)
    {
        // Downloads the clicked plan file from the folder GetCgPath returns for the open
        // application. The file name is the item text built in DlShowItemCommand.
        LsC.DownFile(cg_class.GetCgPath(lbAppiouid.Text), BulletedList1.Items[e.Index].Text, this.Page);
    }

    protected void BtBackClick(object sender, EventArgs e)
    {
        // Clears the open id, title, note and history before GvShow reloads the list.
        dlShow.Visible = true;
        plList.Visible = false;
        lbAppiouid.Text = "";
        lbTitle.Text = "";
        tbChecknote.Text = "";
        dlCheck.DataSource = null;
        dlCheck.DataBind();
        GvShow();
    }
    /// <summary>
    /// tableChecking holds the decision controls. They appear only when PermitCheckState returns a
    /// positive count for the open application in "待审批".
    /// </summary>
    private void ShowChecking()
    {
        if (checkBLL.PermitCheckState(lbAppiouid.Text, "待审批", type) > 0)
        {
            tableChecking.Visible = true;
        }
        else
        {
            tableChecking.Visible = false;
        }
    }
    /// <summary>
    /// Builds one sentence per history row in lbShow and sets the connector images. Image1 links an
    /// item to the one above it: solid shixian.png for finished steps, dashed xuxian.png for
    /// pending ones, and it is not set for item 0. Image2 and plCheckOver mark the end of the
    /// chain.
    /// </summary>
    protected void DlCheckItemDataBound(object sender, System.Web.UI.WebControls.DataListItemEventArgs e)
    {
        string text = "";
        var lb1 = (System.Web.UI.WebControls.Label)e.Item.FindControl("lbShow");
        var checkername = (System.Web.UI.WebControls.Label)e.Item.FindControl("lbcheckername");
        var checkdecided = (System.Web.UI.WebControls.Label)e.Item.FindControl("lbcheckdecided");
        var chekcnote = (System.Web.UI.WebControls.Label)e.Item.FindControl("lbchecknote");
        var chekctime = (System.Web.UI.WebControls.Label)e.Item.FindControl("lbchecktime");
        var sj1 = (System.Web.UI.WebControls.Image)e.Item.FindControl("Image1");
        var sj2 = (System.Web.UI.WebControls.Image)e.Item.FindControl("Image2");
        var plCheckOver = (System.Web.UI.WebControls.Panel)e.Item.FindControl("plCheckOver");
        // Image2 and plCheckOver are reset for each item so only a last finished row shows them.
        // Image1 is not reset.
        sj2.ImageUrl = "";
        plCheckOver.Visible = false;

        // A decision text that matches none of the cases leaves lbShow empty.
        switch (checkdecided.Text)
        {
            case "审核通过":
                text = checkername.Text + "审核通过，";
                if (!string.IsNullOrWhiteSpace(chekcnote.Text))
                {
                    text += "审核留言：" + chekcnote.Text + " ";
                }
                text += "审核时间：" + chekctime.Text;
                if (e.Item.ItemIndex > 0)
                {
                    sj1.ImageUrl = "/css/images/shixian.png";
                }
                // Last-item test: with lbCheckerCount "4", only ItemIndex 3 draws the closing line
                // and the end panel. The pending cases below never make this test, so a chain that
                // ends in a waiting step shows no end panel.
                if (e.Item.ItemIndex == Convert.ToInt16(lbCheckerCount.Text, mg.Cu()) - 1)
                {
                    sj2.ImageUrl = "/css/images/shixian.png";
                    plCheckOver.Visible = true;
                }
                break;
            case "审批通过":
                text = checkername.Text + "审批通过，";
                if (!string.IsNullOrWhiteSpace(chekcnote.Text))
                {
                    text += "审批留言：" + chekcnote.Text + " ";
                }
                text += "审批时间：" + chekctime.Text;
                if (e.Item.ItemIndex > 0)
                {
                    sj1.ImageUrl = "/css/images/shixian.png";
                }
                if (e.Item.ItemIndex == Convert.ToInt16(lbCheckerCount.Text, mg.Cu()) - 1)
                {
                    sj2.ImageUrl = "/css/images/shixian.png";
                    plCheckOver.Visible = true;
                }
                break;
            case "待审核":
                text = "等待" + checkername.Text + "审核";
                if (e.Item.ItemIndex > 0)
                {
                    sj1.ImageUrl = "/css/images/xuxian.png";
                }
                break;
            case "待审批":
                text = "等待" + checkername.Text + "审批";
                if (e.Item.ItemIndex > 0)
                {
                    sj1.ImageUrl = "/css/images/xuxian.png";
                }
                break;
            case "审核未通过":
                text = checkername.Text + "审核未通过，";
                if (!string.IsNullOrWhiteSpace(chekcnote.Text))
                {
                    text += "审核留言：" + chekcnote.Text + " ";
                }
                text += "审核时间：" + chekctime.Text;
                if (e.Item.ItemIndex > 0)
                {
                    sj1.ImageUrl = "/css/images/shixian.png";
                }
                if (e.Item.ItemIndex == Convert.ToInt16(lbCheckerCount.Text, mg.Cu()) - 1)
                {
                    sj2.ImageUrl = "/css/images/shixian.png";
                    plCheckOver.Visible = true;
                }
                break;
            case "审批未通过":
                text = checkername.Text + "审批未通过，";
                if (!string.IsNullOrWhiteSpace(chekcnote.Text))
                {
                    text += "审批留言：" + chekcnote.Text + " ";
                }
                text += "审批时间：" + chekctime.Text;
                if (e.Item.ItemIndex > 0)
                {
                    sj1.ImageUrl = "/css/images/shixian.png";
                }
                if (e.Item.ItemIndex == Convert.ToInt16(lbCheckerCount.Text, mg.Cu()) - 1)
                {
                    sj2.ImageUrl = "/css/images/shixian.png";
                    plCheckOver.Visible = true;
                }
                break;
            // "转审" rows use their own wording for the note and the time, but they close the chain
            // like a finished step.
            case "转审":
                text = checkername.Text + "：转审，";
                if (!string.IsNullOrWhiteSpace(chekcnote.Text))
                {
                    text += "说明：" + chekcnote.Text + " ";
                }
                text += "操作时间：" + chekctime.Text;
                if (e.Item.ItemIndex > 0)
                {
                    sj1.ImageUrl = "/css/images/shixian.png";
                }
                if (e.Item.ItemIndex == Convert.ToInt16(lbCheckerCount.Text, mg.Cu()) - 1)
                {
                    sj2.ImageUrl = "/css/images/shixian.png";
                    plCheckOver.Visible = true;
                }
                break;
        }
        lb1.Text = text;
    }
}
}
