/*
 * Read-only lookup of bid applications, showing for a chosen one its agent contacts, notice,
 * files, bid dates, winner, state, manager and check history. The query value t sets both the
 * breadcrumb link and the checker filter: "1" limits the list to the session user, "2" passes an
 * empty checker, and any other value leaves the list unloaded. Choosing a row stores its id in
 * lbAppiouid, fills plList from SelectBidList and binds the history through ShowCheck. The three
 * file lists share BlFujianClick, which picks the download folder from the clicked list's ID.
 */
using System;
using System.Data;

namespace Web.m.cg.bid
{
public class BidCheckSearch : System.Web.UI.Page
{
	protected System.Web.UI.HtmlControls.HtmlHead Head1;
	protected System.Web.UI.HtmlControls.HtmlForm fom;
	protected System.Web.UI.WebControls.HyperLink HyperLink3;
	protected System.Web.UI.WebControls.DataList dlShow;
	protected System.Web.UI.WebControls.Panel plList;
	protected System.Web.UI.WebControls.Label lbAppiouid;
	protected System.Web.UI.WebControls.Label lbTitle;
	protected System.Web.UI.WebControls.BulletedList blFangan;
	protected System.Web.UI.WebControls.Label lbBidagent;
	protected System.Web.UI.WebControls.Label lbContacts;
	protected System.Web.UI.WebControls.Label lbBidagenttel;
	protected System.Web.UI.WebControls.Label lbBidagentemail;
	protected System.Web.UI.WebControls.Label lbBidnoticeid;
	protected System.Web.UI.WebControls.BulletedList blFujian;
	protected System.Web.UI.WebControls.HyperLink hlBidWeb;
	protected System.Web.UI.WebControls.Label lbBiddatestar;
	protected System.Web.UI.WebControls.Label lbBidopendate;
	protected System.Web.UI.WebControls.Label lbWinbider;
	protected System.Web.UI.WebControls.Label lbWinbidprice;
	protected System.Web.UI.WebControls.BulletedList blWinbidnotice;
	protected System.Web.UI.WebControls.Label lbState;
	protected System.Web.UI.WebControls.Label lbManager;
	protected System.Web.UI.WebControls.Label lbManagername;
	protected System.Web.UI.WebControls.Label lbManagertime;
	protected System.Web.UI.WebControls.Label lbCheckTitle;
	protected System.Web.UI.WebControls.Label lbCheckerCount;
	protected System.Web.UI.WebControls.DataList dlCheck;
	protected System.Web.UI.WebControls.Button btBack;

	readonly CG.BLL.CGCheck checkBLL = new CG.BLL.CGCheck();
	readonly CG.BLL.CGBidlist bidlistBLL = new CG.BLL.CGBidlist();
	GARTATRO.Model.DataSetInfo dsinfo = new GARTATRO.Model.DataSetInfo();
	GARTATRO.Model.Mg mg = new GARTATRO.Model.Mg();
	readonly LsClass LsC = new LsClass();

    protected void Page_Load(object sender, EventArgs e)
    {
        if (!Page.IsPostBack)
        {
            if (!string.IsNullOrWhiteSpace(Request.QueryString["t"]))
            {
                // Only "1" and "2" change the breadcrumb. Other values keep the link text and URL
                // set in the markup.
                switch (Request.QueryString["t"])
                {
                    case "1":
                        HyperLink3.Text = "竞争性采购审核";
                        HyperLink3.NavigateUrl = "BidCheck1.aspx";
                        break;
                    case "2":
                        HyperLink3.Text = "竞争性采购审批";
                        HyperLink3.NavigateUrl = "BidCheck2.aspx";
                        break;
                    default:
                        break;
                }
            }
            GvShow();
        }
    }

    /// <summary>
    /// Returns the checker filter for SelectBid, or the marker "error" when t is missing or
    /// unknown. GvShow compares against that marker, so it must stay distinct from any real id.
    /// When the session has no user, it redirects to /m/Default.aspx.
    /// </summary>
    private string Checker()
    {
        if (Session["mg"] is null)
        {
            Response.Redirect("/m/Default.aspx");
        }
        mg = (GARTATRO.Model.Mg)Session["mg"];

        string Checker = "error";
        if (!string.IsNullOrWhiteSpace(Request.QueryString["t"]))
        {
            switch (Request.QueryString["t"])
            {
                case "1":
                    Checker = mg.MgId;
                    break;
                case "2":
                    Checker = "";
                    break;
                default:
                    break;
            }
        }
        return Checker;
    }
    /// <summary>
    /// Both other SelectBid arguments are fixed at "所有". With "error", nothing is bound and the
    /// panels keep their visibility. On a query error the message is alerted and the list is not
    /// rebound.
    /// </summary>
    private void GvShow()
    {
        string strChecker = Checker();
        if (!string.Equals(strChecker, "error", StringComparison.Ordinal))
        {
            dsinfo = bidlistBLL.SelectBid("所有", "所有", strChecker);
            if (dsinfo.StrException != null)
            {
                Page.ClientScript.RegisterStartupScript(this.GetType(), "", "<script>alert('" + dsinfo.StrException + "')</script>");
                return;
            }
            dlShow.DataSource = dsinfo.Ds;
            dlShow.DataBind();
            dlShow.Visible = true;
            plList.Visible = false;
        }
    }
    protected void DlShowItemCommand(object source, System.Web.UI.WebControls.DataListCommandEventArgs e)
    {
        // The panels switch before the query runs, so the detail panel is already showing when an
        // error is alerted or no row comes back.
        dlShow.Visible = false;
        plList.Visible = true;
        // Later postbacks such as Back read the open application from this label.
        lbAppiouid.Text = ((System.Web.UI.WebControls.Label)(e.Item.FindControl("lbAppiouid"))).Text;

        dsinfo = bidlistBLL.SelectBidList(lbAppiouid.Text);
        if (dsinfo.StrException != null)
        {
            Page.ClientScript.RegisterStartupScript(this.GetType(), "", "<script>alert('" + dsinfo.StrException + "')</script>");
            return;
        }
        if (dsinfo.Ds.Tables[0].Rows.Count > 0)
        {
            var dt = dsinfo.Ds.Tables[0];
            lbBidagent.Text = dt.Rows[0]["bidagent"].ToString();
            lbContacts.Text = dt.Rows[0]["contacts"].ToString();
            lbBidagenttel.Text = dt.Rows[0]["bidagenttel"].ToString();
            lbBidagentemail.Text = dt.Rows[0]["bidagentemail"].ToString();

            lbTitle.Text = dt.Rows[0]["bidnoticetitle"].ToString();
            lbBidnoticeid.Text = dt.Rows[0]["bidnoticeid"].ToString();
            blFangan.Items.Clear();
            // Each file field is a list of names joined by '|', so "x.doc|y.pdf" gives two items.
            // Every list is cleared first so that a previously opened application's files do not
            // remain, and a blank field leaves the list empty.
            if (!string.IsNullOrWhiteSpace(dt.Rows[0]["bidplan"].ToString()))
            {
                string[] arr = dt.Rows[0]["bidplan"].ToString().Trim().Split(new char[] { '|' });
                for (int i = 0; i < arr.Length; i++)
                {
                    blFangan.Items.Add(arr[i]);
                }
            }

            blFujian.Items.Clear();
            if (!string.IsNullOrWhiteSpace(dt.Rows[0]["attachment"].ToString()))
            {

                string[] arr = dt.Rows[0]["attachment"].ToString().Trim().Split(new char[] { '|' });
                for (int i = 0; i < arr.Length; i++)
                {
                    blFujian.Items.Add(arr[i]);
                }
            }
            // The bid website link is hidden when the field is blank, rather than pointing to an
            // empty URL.
            if (!string.IsNullOrWhiteSpace(dt.Rows[0]["bidweb"].ToString()))
            {
                hlBidWeb.Visible = true;
                hlBidWeb.NavigateUrl = dt.Rows[0]["bidweb"].ToString();
            }
            else
            {
                hlBidWeb.Visible = false;
            }
            lbBiddatestar.Text = dt.Rows[0]["biddatestar"].ToString();
            lbBidopendate.Text = dt.Rows[0]["bidopendate"].ToString();
            lbWinbider.Text = dt.Rows[0]["winbider"].ToString();
            // The suffix "元" is added only to a non-blank price. With a blank price the label is
            // not assigned at all.
            if (!string.IsNullOrWhiteSpace(dt.Rows[0]["winbidprice"].ToString()))
            {
                lbWinbidprice.Text = dt.Rows[0]["winbidprice"].ToString() + "元";
            }

            blWinbidnotice.Items.Clear();
            if (!string.IsNullOrWhiteSpace(dt.Rows[0]["winattachment"].ToString()))
            {
                string[] arr = dt.Rows[0]["winattachment"].ToString().Trim().Split(new char[] { '|' });
                for (int i = 0; i < arr.Length; i++)
                {
                    blWinbidnotice.Items.Add(arr[i]);
                }
            }

            lbState.Text = dt.Rows[0]["state"].ToString();
            lbManager.Text = dt.Rows[0]["manager"].ToString();
            lbManagername.Text = dt.Rows[0]["managername"].ToString();
            lbManagertime.Text = dt.Rows[0]["managertime"].ToString();
            // The history is keyed by the same id stored in lbAppiouid.
            ShowCheck(lbAppiouid.Text);
        }
    }

    private void ShowCheck(string Iouid)
    {
        // Same two-pass bind as the approval page: the count from the first pass goes into
        // lbCheckerCount so the second pass can find the last item. The literal "竞争性采购" keeps the
        // history to this procurement kind.
        dlCheck.DataSource = checkBLL.Select(Iouid, "竞争性采购");
        dlCheck.DataBind();
        lbCheckerCount.Text = dlCheck.Items.Count.ToString();
        dlCheck.DataBind();
    }

    /// <summary>
    /// Handles clicks on all three file lists, and the sender tells which one. "blFangan" maps to
    /// cg\bidplan\, "blWinbidnotice" to cg\winbid\ and "blFujian" to cg\bid\, while any other ID
    /// leaves Path empty. The clicked item's text is the file name.
    /// </summary>
    protected void BlFujianClick(object sender, System.Web.UI.WebControls.BulletedListEventArgs e)
    {
        string Path = "";
        var bl = (System.Web.UI.WebControls.BulletedList)sender;
        if (bl != null)
        {
            switch (bl.ID)
            {
                case "blFangan":
                    Path = "cg\\bidplan\\";
                    break;
                case "blWinbidnotice":
                    Path = "cg\\winbid\\";
                    break;
                case "blFujian":
                    Path = "cg\\bid\\";
                    break;
            }
            LsC.DownFile(Path, bl.Items[e.Index].Text, this.Page);
        }
    }
    protected void BtBackClick(object sender, EventArgs e)
    {
        // Returns to the list. It resets the id and title, reloads through GvShow, which reads t
        // and the session user again, and then clears the history by binding null.
        dlShow.Visible = true;
        plList.Visible = false;
        lbAppiouid.Text = "";
        lbTitle.Text = "";
        GvShow();
        dlCheck.DataSource = null;
        dlCheck.DataBind();
    }
    /// <summary>
    /// Builds one sentence per history row in lbShow. Image1 links an item to the one above it,
    /// solid for finished steps and dashed for pending ones, and it is not set for item 0. Image2
    /// and plCheckOver mark the last finished row.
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
        // These are reset for each item so earlier rows never show the end marker.
        sj2.ImageUrl = "";
        plCheckOver.Visible = false;

        // An unmatched decision text leaves lbShow empty.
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
                // With lbCheckerCount "2", only ItemIndex 1 gets the closing image and the end
                // panel.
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
            // Pending steps draw a dashed link and never make the last-item test, so they never
            // show the end panel.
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
            // "转审" rows label the note "说明" and the time "操作时间", but they close the chain like a
            // finished step.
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
