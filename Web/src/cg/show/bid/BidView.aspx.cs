/*
 * Shows a read-only view of one bid record, chosen by the "iouid" query value, for signed-in
 * users. On the first request, Page_Load checks the session and calls ViewBid. ViewBid loads the
 * record through the bid list logic, copies its first row into labels and file lists, and then
 * calls ShowCheck. ShowCheck binds the review history twice so that DlCheckItemDataBound can find
 * the last row. Clicking a file list item downloads that file for the same iouid.
 */
using System;
using System.Data;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.HtmlControls;
using GARTATRO.Model;
using System.Web.UI.WebControls.WebParts;
using System.Linq;

namespace Web.cg.show.bid
{
    public partial class BidView : System.Web.UI.Page
    {
        /// <summary>
        /// Each request builds its own page, so these logic helpers live only for that request.
        /// </summary>
        readonly GARTATRO.BLL.LSPublic LsPublicBLL = new GARTATRO.BLL.LSPublic();
        readonly CgClass CgC = new CgClass();
        readonly CG.BLL.CGCheck checkBLL = new CG.BLL.CGCheck();
        readonly CG.BLL.CGBidlist bidlistBLL = new CG.BLL.CGBidlist();
        /// <summary>
        /// Gets replaced by the result of SelectBidList in ViewBid.
        /// </summary>
        private GARTATRO.Model.DataSetInfo dsinfo = new GARTATRO.Model.DataSetInfo();
        readonly GARTATRO.Model.Mg mg = new GARTATRO.Model.Mg();
        protected void Page_Load(object sender, EventArgs e)
        {
            // Runs only on the first GET; postbacks from file clicks rely on view state to keep
            // the filled controls.
            if (Page.IsPostBack == false)
            {

                if (Session["mg"] == null)
                {
                    // Response.Redirect with one argument ends the response, so ViewBid is not
                    // reached without a session.
                    Response.Redirect("/Default.aspx");
                }

                ViewBid();

            }



        }

        private void ViewBid()
        {
            // Without an iouid the page stays at its markup defaults.
            if (Request.QueryString["iouid"] != null)
            {
                string iouid = Request.QueryString["iouid"];
                dsinfo = bidlistBLL.SelectBidList(iouid);
                // A non-null StrException means the query failed, so an alert is shown and no
                // table is read.
                if (dsinfo.StrException != null)
                {
                    this.Page.ClientScript.RegisterStartupScript(this.GetType(), "", "<script>alert('" + dsinfo.StrException + "')</script>");
                    return;
                }
                // Only the first row is shown, even if the query returns more than one.
                if (dsinfo.Ds.Tables[0].Rows.Count > 0)
                {
                    DataTable dt = dsinfo.Ds.Tables[0];
                    lbBidid.Text = dt.Rows[0]["bidid"].ToString();
                    lbBidagent.Text = dt.Rows[0]["bidagent"].ToString();
                    lbContacts.Text = dt.Rows[0]["contacts"].ToString();
                    lbBidagenttel.Text = dt.Rows[0]["bidagenttel"].ToString();
                    lbBidagentemail.Text = dt.Rows[0]["bidagentemail"].ToString();
                    lbTitle.Text = dt.Rows[0]["bidnoticetitle"].ToString();
                    lbTitle1.Text = dt.Rows[0]["bidnoticetitle"].ToString() + "采购信息";
                    lbBidnoticeid.Text = dt.Rows[0]["bidnoticeid"].ToString();
                    blFangan.Items.Clear();
                    // Stored file names are joined by '|'. Only the whole string is trimmed, so
                    // pieces keep inner spaces, and "a.doc||b.doc" gives three items, one of them
                    // empty.
                    if (!string.IsNullOrWhiteSpace(dt.Rows[0]["bidplan"].ToString()))
                    {
                        string[] pfiles = dt.Rows[0]["bidplan"].ToString().Trim().Split(new char[] { '|' });
                        for (int i = 0; i < pfiles.Length; i++)
                        {
                            blFangan.Items.Add(pfiles[i]);
                        }
                    }
                    blFujian.Items.Clear();
                    if (!string.IsNullOrWhiteSpace(dt.Rows[0]["attachment"].ToString()))
                    {
                        string[] files = dt.Rows[0]["attachment"].ToString().Trim().Split(new char[] { '|' });
                        for (int i = 0; i < files.Length; i++)
                        {
                            blFujian.Items.Add(files[i]);
                        }
                    }
                    // The link is shown only for a value that IsWebUrl accepts; otherwise it is
                    // hidden, so a stale URL is not left from view state.
                    if (!string.IsNullOrWhiteSpace(dt.Rows[0]["bidweb"].ToString()) && IsWebUrl(dt.Rows[0]["bidweb"].ToString()))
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
                    // With no price, both price labels keep their markup text. NumtoChinese
                    // receives the label text with the "元" suffix already appended.
                    if (!string.IsNullOrWhiteSpace(dt.Rows[0]["winbidprice"].ToString()))
                    {
                        lbWinbidprice.Text = dt.Rows[0]["winbidprice"].ToString() + "元";
                        lbNumChinese.Text = LsPublicBLL.NumtoChinese(lbWinbidprice.Text);
                    }
                    blWinbidnotice.Items.Clear();
                    if (!string.IsNullOrWhiteSpace(dt.Rows[0]["winattachment"].ToString()))
                    {
                        string[] files = dt.Rows[0]["winattachment"].ToString().Trim().Split(new char[] { '|' });
                        for (int i = 0; i < files.Length; i++)
                        {
                            blWinbidnotice.Items.Add(files[i]);
                        }
                    }
                    lbState.Text = dt.Rows[0]["state"].ToString();
                    lbManager.Text = dt.Rows[0]["manager"].ToString();
                    lbManagername.Text = dt.Rows[0]["managername"].ToString();
                    lbManagertime.Text = dt.Rows[0]["managertime"].ToString();
                    //审核/审批记录
                    ShowCheck(iouid);

                }
            }

        }
        private static bool IsWebUrl(string url)
        {
            string s = new string(url.Where(c => !char.IsWhiteSpace(c) && !char.IsControl(c)).ToArray());
            int colon = s.IndexOf(':');
            if (colon < 0) return true;
            int sep = s.IndexOfAny(new[] { '/', '?', '#' });
            if (sep >= 0 && sep < colon) return true;
            string scheme = s.Substring(0, colon).ToLowerInvariant();
            return scheme == "http" || scheme == "https";
        }
        //下载附件
        protected void BlFujianClick(object sender, BulletedListEventArgs e)
        {
            BulletedList obj;
            obj = (BulletedList)sender;
            if (obj != null)
            {
                // The clicked item's text is the stored file name; together with the page's iouid
                // it selects which file CgC sends.
                CgC.DownFile(Request.QueryString["iouid"], obj.Items[e.Index].Text, this.Page);
            }

        }

        #region 显示审核记录
        /// <summary>
        /// The first bind runs with the count at "0", so the last-row check in DlCheckItemDataBound
        /// compares against -1 and never matches. The count is then set from the bound items, and
        /// the second bind marks the real last row. For example, with 3 records the count becomes 3
        /// and item 2 gets the end marker.
        /// </summary>
        private void ShowCheck(string Iouid)
        {
            // The fixed category string limits the records to this kind of procurement.
            dlCheck.DataSource = checkBLL.Select(Iouid, "竞争性采购");
            lbCheckerCount.Text = "0";
            dlCheck.DataBind();
            lbCheckerCount.Text = dlCheck.Items.Count.ToString();
            dlCheck.DataBind();
        }
        //审核记录
        protected void DlCheckItemDataBound(object sender, DataListItemEventArgs e)
        {
            string str = "";
            Label lbResult = (Label)e.Item.FindControl("lbShow");
            Label lbchecker = (Label)e.Item.FindControl("lbcheckername");
            Label lbcheckdecided = (Label)e.Item.FindControl("lbcheckdecided");
            Label lbchecknote = (Label)e.Item.FindControl("lbchecknote");
            Label lbchecktime = (Label)e.Item.FindControl("lbchecktime");
            Image img1 = (Image)e.Item.FindControl("Image1");//连线1
            Image img2 = (Image)e.Item.FindControl("Image2");//连线2


            Panel plOver = (Panel)e.Item.FindControl("plCheckOver");

            // Cleared first so that only the branches below decide whether the lower connector and
            // end panel appear; a decision not listed leaves the summary empty and both hidden.
            img2.ImageUrl = "";
            plOver.Visible = false;
            switch (lbcheckdecided.Text)
            {
                case "审核通过":
                    str = lbchecker.Text + "审核通过，";
                    if (!string.IsNullOrWhiteSpace(lbchecknote.Text)) { str = str + "审核留言：" + lbchecknote.Text + " "; }
                    str = str + "审核时间：" + lbchecktime.Text;
                    // The upper connector is drawn only between rows, never above the first row.
                    if (e.Item.ItemIndex > 0)
                    {
                        img1.ImageUrl = "/css/images/shixian.png";
                    }
                    // Only the last row of a finished step shows the lower connector and end
                    // panel. This relies on lbCheckerCount being set before the second bind in
                    // ShowCheck.
                    if (e.Item.ItemIndex == Convert.ToInt16(lbCheckerCount.Text, mg.Cu()) - 1)
                    {
                        img2.ImageUrl = "/css/images/shixian.png";
                        plOver.Visible = true;
                    }
                    break;
                case "审批通过":
                    str = lbchecker.Text + "审批通过，";
                    if (!string.IsNullOrWhiteSpace(lbchecknote.Text)) { str = str + "审批留言：" + lbchecknote.Text + " "; }
                    str = str + "审批时间：" + lbchecktime.Text;
                    if (e.Item.ItemIndex > 0)
                    {
                        img1.ImageUrl = "/css/images/shixian.png";
                    }
                    if (e.Item.ItemIndex == Convert.ToInt16(lbCheckerCount.Text, mg.Cu()) - 1)
                    {
                        img2.ImageUrl = "/css/images/shixian.png";
                        plOver.Visible = true;

                    }
                    break;
                // Pending rows use a different connector image and never show the end panel, even
                // when they are the last row.
                case "待审核":
                    str = "等待" + lbchecker.Text + "审核";
                    if (e.Item.ItemIndex > 0)
                    {
                        img1.ImageUrl = "/css/images/xuxian.png";
                    }
                    break;
                case "待审批":
                    str = "等待" + lbchecker.Text + "审批";
                    if (e.Item.ItemIndex > 0)
                    {
                        img1.ImageUrl = "/css/images/xuxian.png";
                    }
                    break;
                case "审核未通过":
                    str = lbchecker.Text + "审核未通过，";
                    if (!string.IsNullOrWhiteSpace(lbchecknote.Text)) { str = str + "审核留言：" + lbchecknote.Text + " "; }
                    str = str + "审核时间：" + lbchecktime.Text;
                    if (e.Item.ItemIndex > 0)
                    {
                        img1.ImageUrl = "/css/images/shixian.png";
                    }
                    if (e.Item.ItemIndex == Convert.ToInt16(lbCheckerCount.Text, mg.Cu()) - 1)
                    {
                        img2.ImageUrl = "/css/images/shixian.png";
                        plOver.Visible = true;
                    }
                    break;
                case "审批未通过":
                    str = lbchecker.Text + "审批未通过，";
                    if (!string.IsNullOrWhiteSpace(lbchecknote.Text)) { str = str + "审批留言：" + lbchecknote.Text + " "; }
                    str = str + "审批时间：" + lbchecktime.Text;
                    if (e.Item.ItemIndex > 0)
                    {
                        img1.ImageUrl = "/css/images/shixian.png";
                    }
                    if (e.Item.ItemIndex == Convert.ToInt16(lbCheckerCount.Text, mg.Cu()) - 1)
                    {
                        img2.ImageUrl = "/css/images/shixian.png";
                        plOver.Visible = true;
                    }
                    break;
                // A forwarded review is shown like a finished step: it includes its note and time
                // and can close the trail.
                case "转审":
                    str = lbchecker.Text + "：转审，";
                    if (!string.IsNullOrWhiteSpace(lbchecknote.Text)) { str = str + "说明：" + lbchecknote.Text + " "; }
                    str = str + "操作时间：" + lbchecktime.Text;
                    if (e.Item.ItemIndex > 0)
                    {
                        img1.ImageUrl = "/css/images/shixian.png";
                    }
                    if (e.Item.ItemIndex == Convert.ToInt16(lbCheckerCount.Text, mg.Cu()) - 1)
                    {
                        img2.ImageUrl = "/css/images/shixian.png";
                        plOver.Visible = true;
                    }
                    break;

            }

            // Every row gets the built text, including an empty string for an unknown decision.
            lbResult.Text = str;

        }

        #endregion
    }
}
