/*
 * Lists the loss requests still marked "未审核" for the logged-in manager, shows one request's
 * details when its row is clicked, and saves the manager's decision. Page_Load checks the session
 * and permissions and binds the grid through GvShow on the first request only. GvShow caches the
 * listed table in Session["dt1"], which BtSearchClick filters and rebinds. Selecting a row fills
 * the detail labels from SelectLossId, and BtTijiaoClick reads those labels back, so a row must be
 * selected before submitting. For "借用报损" requests, Lendinfo compares the loss count with the
 * quantity still lent out, and the decision may be replaced by "不同意报损".
 */
using System;
using System.Data;
using GARTATRO.BLL;
using GARTATRO.Model;
using SB.BLL;

namespace Web.sb.admin
{
    public class LLossCheck : System.Web.UI.Page
    {
        protected System.Web.UI.HtmlControls.HtmlHead Head1;
        protected System.Web.UI.HtmlControls.HtmlForm form1;
        protected System.Web.UI.WebControls.Label lbMessage;
        protected System.Web.UI.HtmlControls.HtmlGenericControl divSearch;
        protected System.Web.UI.WebControls.TextBox tbSearch;
        protected System.Web.UI.WebControls.Button btSearch;
        protected System.Web.UI.WebControls.GridView GridView1;
        protected System.Web.UI.HtmlControls.HtmlGenericControl thisBG;
        protected System.Web.UI.HtmlControls.HtmlGenericControl showMask;
        protected System.Web.UI.WebControls.Label lbDevicenumber;
        protected System.Web.UI.WebControls.Label lbId;
        protected System.Web.UI.WebControls.Label lbOriginaldataid;
        protected System.Web.UI.WebControls.Label lbDevicename;
        protected System.Web.UI.WebControls.Label lbCategories;
        protected System.Web.UI.WebControls.Label lbType;
        protected System.Web.UI.WebControls.Label lbConfiguration;
        protected System.Web.UI.WebControls.Label lbLossnumber;
        protected System.Web.UI.WebControls.Label lbUnit;
        protected System.Web.UI.WebControls.Label lbLosscause;
        protected System.Web.UI.WebControls.Label lbLossnote;
        protected System.Web.UI.WebControls.Label lbApplicantkinds;
        protected System.Web.UI.WebControls.Label lbStaffnumber;
        protected System.Web.UI.WebControls.Label lbStaff;
        protected System.Web.UI.WebControls.Label lbApplicanttime;
        protected System.Web.UI.WebControls.Label lbManagerdecided;
        protected System.Web.UI.WebControls.Label lbCheckdecided;
        protected System.Web.UI.WebControls.DropDownList ddlManagerdecided;
        protected System.Web.UI.WebControls.TextBox tbManagernote;
        protected System.Web.UI.WebControls.Button btTijiao;
        protected System.Web.UI.WebControls.Literal Literal1;

        private readonly LsClass LsC = new LsClass();
        private readonly SBLoss lossBLL = new SBLoss();
        private readonly SBLendandreturn sb_LendandreturnBLL = new SBLendandreturn();
        /// <summary>
        /// Holds the result of the last update made in BtTijiaoClick; its StrException and
        /// SuccessRows decide which message the page shows.
        /// </summary>
        private TransitInfo trinfo = new TransitInfo();
        /// <summary>
        /// Shared by Lendinfo, GvShow and the row-selection handler, and overwritten by each of
        /// them, so every query replaces the previous result.
        /// </summary>
        private DataSetInfo dsinfo = new DataSetInfo();
        /// <summary>
        /// Reloaded from Session["mg"] in each handler; its Rank picks the query and update path,
        /// and its Cu() serves as the number format provider in GridView1RowCreated.
        /// </summary>
        private Mg mg = new Mg();
        private readonly LSPublic pubBLL = new LSPublic();

        /// <summary>
        /// 页面加载
        /// </summary>
        protected void Page_Load(object sender, System.EventArgs e)
        {
            // 判断是否登录
            if (Session["mg"] == null)
            {
                // Response.Redirect(string) ends the response by default, so the cast below runs
                // only when a manager is stored in the session.
                Response.Redirect("/admin/Default.aspx");
            }
            mg = (Mg)Session["mg"];
            // The permission check runs on every request, postbacks included.
            LsC.PermissionsAdmin(Page, "设备", mg.MgLogin, mg.MgRank);
            // Only the first request binds the grid here; handlers such as BtTijiaoClick and
            // BtSearchClick rebind it themselves on postback.
            if (!Page.IsPostBack)
            {
                GvShow();
            }
        }
        /// <summary>
        /// 检查借用记录是否有设备需要报损
        /// 先判断是否借用过，再判断是否需要归还
        /// </summary>
        /// <returns>结果数组，第一个元素是否借用过（-1表示没有），第二个时借用数量，第三个是归还数量</returns>
        protected decimal[] Lendinfo()
        {
            // d[0] stays 0 when a lend record is found and is set to -1 when the query reports an
            // error or returns no rows. For example, a record with lendnumber 5 and returnnumber 2
            // gives {0, 5, 2}.
            decimal[] d = new decimal[3];
            // The lend record is looked up by lbOriginaldataid, which
            // GridView1SelectedIndexChanging fills, so the result depends on the currently
            // selected request.
            dsinfo = sb_LendandreturnBLL.SelectLendid(lbOriginaldataid.Text);
            if (dsinfo.StrException != null)
            {
                d[0] = -1;
            }
            if (dsinfo.Ds.Tables[0].Rows.Count > 0)
            {
                // Only the first returned row is read, even if the query returns more than one.
                d[1] = Convert.ToDecimal(dsinfo.Ds.Tables[0].Rows[0]["lendnumber"]);
                d[2] = Convert.ToDecimal(dsinfo.Ds.Tables[0].Rows[0]["returnnumber"]);
            }
            else
            {
                d[0] = -1;
            }
            return d;
        }
        /// <summary>
        /// 提交审核结果
        /// 检查类型，更新数据库
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        protected void BtTijiaoClick(object sender, System.EventArgs e)
        {
            if (Session["mg"] == null)
            {
                Response.Redirect("/admin/Default.aspx");
            }
            mg = (Mg)Session["mg"];
            // These start as the manager's own choices and are replaced below when a borrowed-item
            // loss fails the lend check.
            var managerdecided = ddlManagerdecided.Text;
            var managernote = tbManagernote.Text;
            // The count comes from the label filled on row selection, so the label must hold a
            // number for Convert.ToDecimal to succeed.
            decimal lossnumber = Convert.ToDecimal(lbLossnumber.Text.Trim());
            if (string.Equals(lbApplicantkinds.Text, "借用报损", StringComparison.Ordinal))
            {
                decimal[] lendnumbers = Lendinfo();
                // A negative d[0] means no lend record was found. Otherwise the loss may not
                // exceed lent minus returned: lent 5 and returned 2 allow at most 3, so a loss of
                // 4 is refused.
                if (lendnumbers[0] < 0)
                {
                    managerdecided = "不同意报损";
                    managernote = "没有报损的设备";
                    // The alert is registered and the method continues, so the refused decision
                    // and its note are passed to whichever update call follows.
                    Page.ClientScript.RegisterStartupScript(GetType(), "", "<script>alert('没有报损的设备。')</script>");
                }
                else if (lossnumber > lendnumbers[1] - lendnumbers[2])
                {
                    managerdecided = "不同意报损";
                    managernote = "报损数量大于借用数量";
                    Page.ClientScript.RegisterStartupScript(GetType(), "", "<script>alert('报损数量大于借用数量。')</script>");
                }
            }
            // Users with rank "超级管理员" take the checker path and may change the lend record state;
            // every other rank records only a manager decision.
            if (string.Equals(mg.MgRank, "超级管理员", StringComparison.Ordinal))
            {
                // The checker update runs only when the earlier manager decision was not "不同意报损";
                // otherwise no update call is made in this branch.
                if (!string.Equals(lbManagerdecided.Text, "不同意报损", StringComparison.Ordinal))
                {
                    // Lendinfo is queried again here because this branch also applies to ranks
                    // whose request was not checked above.
                    decimal[] lendnumbers = Lendinfo();
                    if (string.Equals(lbApplicantkinds.Text, "借用报损", StringComparison.Ordinal))
                    {
                        string state = "已借";
                        // When the loss covers everything still out, the lend record becomes "已还";
                        // for example, lent 5, returned 2 and lost 3. A smaller loss leaves the
                        // record "已借".
                        if (lossnumber == lendnumbers[1] - lendnumbers[2])
                        {
                            state = "已还";
                        }
                        trinfo = lossBLL.UpdateLossChecker(lossnumber, mg.MgName, managerdecided, managernote, lbOriginaldataid.Text, lbId.Text, state);
                    }
                    else
                    {
                        // Losses that are not "借用报损" are updated by device number, with no lend
                        // record involved.
                        trinfo = lossBLL.UpdateLossCheckerM(lbDevicenumber.Text, lossnumber, mg.MgName, managerdecided, managernote, lbId.Text);
                    }
                }
            }
            else
            {
                trinfo = lossBLL.UpdateLossManager(mg.MgName, managerdecided, managernote, lbId.Text);
            }
            // On an error the message is shown and the details and selection are left in place, so
            // the manager can resubmit.
            if (trinfo.StrException != null)
            {
                Page.ClientScript.RegisterStartupScript(GetType(), "", "<script>alert('" + trinfo.StrException + "')</script>");
                return;
            }
            if (trinfo.SuccessRows > 0)
            {
                // Literal1 carries a call to the page script btnclose() into the response; the
                // grid is then requeried so that it lists only requests still "未审核", and the
                // detail fields are cleared.
                Literal1.Text = "<script language='javascript'>btnclose();</script>";
                Page.ClientScript.RegisterStartupScript(GetType(), "", "<script>alert('报损审核成功。')</script>");
                GvShow();
                ResetDevice();
            }
        }
        /// <summary>
        /// 选中报损申请，显示详细信息
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        protected void GridView1SelectedIndexChanging(object sender, System.Web.UI.WebControls.GridViewSelectEventArgs e)
        {
            // Cell 0 is the column that GridView1RowCreated hides, and its text is used as the
            // request id for SelectLossId.
            dsinfo = lossBLL.SelectLossId(GridView1.Rows[e.NewSelectedIndex].Cells[0].Text);
            if (dsinfo.StrException != null)
            {
                Page.ClientScript.RegisterStartupScript(GetType(), "", "<script>alert('" + dsinfo.StrException + "')</script>");
                return;
            }
            if (dsinfo.Ds.Tables[0].Rows.Count > 0)
            {
                // Literal1 carries a call to the page script doSubmit2() into the response, once
                // the request has been found.
                Literal1.Text = "<script language='javascript'>doSubmit2();</script>";
                DataTable dt = dsinfo.Ds.Tables[0];
                // Label text is kept in view state across postbacks, which is how BtTijiaoClick
                // later reads lbId, lbOriginaldataid, lbLossnumber, lbApplicantkinds,
                // lbManagerdecided and lbDevicenumber.
                lbId.Text = dt.Rows[0]["id"].ToString();
                lbDevicenumber.Text = dt.Rows[0]["devicenumber"].ToString();
                lbDevicename.Text = dt.Rows[0]["devicename"].ToString();
                lbType.Text = dt.Rows[0]["type"].ToString();
                lbCategories.Text = dt.Rows[0]["categoriesname"].ToString();
                lbConfiguration.Text = dt.Rows[0]["configuration"].ToString();
                lbLossnumber.Text = dt.Rows[0]["lossnumber"].ToString();
                lbUnit.Text = dt.Rows[0]["unit"].ToString();
                lbLosscause.Text = dt.Rows[0]["losscause"].ToString();
                lbLossnote.Text = dt.Rows[0]["lossnote"].ToString();
                lbApplicantkinds.Text = dt.Rows[0]["applicantkinds"].ToString();
                lbStaffnumber.Text = dt.Rows[0]["lossapplicantid"].ToString();
                lbStaff.Text = dt.Rows[0]["lossapplicant"].ToString();
                lbApplicanttime.Text = dt.Rows[0]["applicanttime"].ToString();
                lbOriginaldataid.Text = dt.Rows[0]["originaldataid"].ToString();
                lbManagerdecided.Text = dt.Rows[0]["managerdecided"].ToString();
                lbCheckdecided.Text = dt.Rows[0]["checkdecided"].ToString();
            }
        }

        private void ResetDevice()
        {
            lbId.Text = "";
            lbDevicenumber.Text = "";
            lbDevicename.Text = "";
            lbType.Text = "";
            lbCategories.Text = "";
            lbConfiguration.Text = "";
            lbLossnumber.Text = "";
            lbUnit.Text = "";
            lbLosscause.Text = "";
            lbLossnote.Text = "";
            lbApplicantkinds.Text = "";
            lbStaffnumber.Text = "";
            lbStaff.Text = "";
            lbApplicanttime.Text = "";
            // The decision list returns to "同意报损" for the next selected request.
            ddlManagerdecided.Text = "同意报损";
            tbManagernote.Text = "";
        }

        /// <summary>
        /// 显示未审核的报损申请
        /// 根据超级管理员和部门管理员分情况显示
        /// </summary>
        private void GvShow()
        {
            if (Session["mg"] == null)
            {
                Response.Redirect("/admin/Default.aspx");
            }
            mg = (Mg)Session["mg"];
            // Rank "超级管理员" sees the checker's queue; every other rank sees the manager's queue.
            // Both are filtered by "未审核".
            if (string.Equals(mg.MgRank, "超级管理员", StringComparison.Ordinal))
            {
                dsinfo = lossBLL.SelectLossChecker("未审核");
            }
            else
            {
                dsinfo = lossBLL.SelectLossManager("未审核");
            }
            if (dsinfo.StrException != null)
            {
                Page.ClientScript.RegisterStartupScript(GetType(), "", "<script>alert('" + dsinfo.StrException + "')</script>");
                return;
            }
            if (dsinfo.Ds.Tables[0].Rows.Count == 0)
            {
                lbMessage.Text = "没有待审核的报损申请。";
            }
            else
            {
                lbMessage.Text = "";
            }
            // The full unfiltered queue is cached here, and BtSearchClick narrows it later.
            Session["dt1"] = dsinfo.Ds.Tables[0];
            GridView1.DataSource = dsinfo.Ds;
            GridView1.DataBind();
        }
        /// <summary>
        /// gridview创建行
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        protected void GridView1RowCreated(object sender, System.Web.UI.WebControls.GridViewRowEventArgs e)
        {
            // RowCreated also fires for the header row, so the id column is hidden in both the
            // header and the body.
            e.Row.Cells[0].Visible = false;
            e.Row.Style.Add("word-break", "overflow-wrap");
            // Integer division spreads the width evenly but can leave a gap: 7 cells get 14% each,
            // 98% in all. The hidden cell 0 is counted in the total.
            int cellW = 100 / e.Row.Cells.Count;
            for (int i = 0; i < e.Row.Cells.Count; i++)
            {
                e.Row.Cells[i].Attributes.Add("style", "width:" + cellW.ToString(mg.Cu()) + "%");
            }
        }
        /// <summary>
        /// 美化界面
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        protected void GridView1RowDataBound(object sender, System.Web.UI.WebControls.GridViewRowEventArgs e)
        {
            if (e.Row.RowType == System.Web.UI.WebControls.DataControlRowType.DataRow)
            {
                e.Row.Attributes.Add("onmouseover", "c=this.style.backgroundColor;this.style.backgroundColor='#99CCFF'");
                e.Row.Attributes.Add("onmouseout", "this.style.backgroundColor=c");
                // e.Row.Parent.Parent is the GridView, so clicking anywhere in a data row posts
                // "Select$index" to it, and that raises GridView1SelectedIndexChanging.
                e.Row.Attributes["OnClick"] = Page.ClientScript.GetPostBackEventReference(e.Row.Parent.Parent, "Select$" + e.Row.RowIndex.ToString());
            }
        }
        /// <summary>
        /// 搜索gv框
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        protected void BtSearchClick(object sender, System.EventArgs e)
        {
            DataTable ldt = (DataTable)Session["dt1"];
            ldt = pubBLL.DtSearch(ldt, tbSearch.Text.Trim());
            // The filtered table replaces the cache, so a second search narrows the previous
            // result; only GvShow reloads the full list.
            Session["dt1"] = ldt;
            GridView1.DataSource = ldt;
            GridView1.DataBind();
            if (GridView1.Rows.Count > 0)
            {
                lbMessage.Text = "";
                divSearch.Visible = true;
            }
            else
            {
                lbMessage.Text = "没有查到数据。";
                divSearch.Visible = false;
            }
        }
    }
}
