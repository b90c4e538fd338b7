/*
 * Runs a procurement contract page: it lists the user's contracts and the bid and application
 * records that can still get a contract, shows one contract's details with its approval chain,
 * routes edits, downloads attachments and creates new contracts. Page_Load checks the session user
 * and the "采购" permission, then binds the three grids on the first load only. Selecting a contract
 * fills the detail labels and keeps the contract id in lbid, which showcheck and the attachment
 * download then read. The business objects write every query result into the shared dsinfo field
 * and every write result into trinfo, so each call overwrites the previous one.
 */
using System;
using System.Data;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using System.Web.UI.HtmlControls;

namespace Web.cg.show
{
    public partial class contract : System.Web.UI.Page
    {
        /// <summary>
        /// Business objects used for the queries and writes below.
        /// </summary>
        CG.BLL.CG_Application applicationBLL = new CG.BLL.CG_Application();
        CG.BLL.CG_Bidlist bidlistBLL = new CG.BLL.CG_Bidlist();
        CG.BLL.CG_Check checkBLL = new CG.BLL.CG_Check();
        lspublic lspub = new lspublic();
        CG.BLL.CG_Contract contractBLL = new CG.BLL.CG_Contract();
        /// <summary>
        /// Shared query result holder; each query method replaces it, so read it right after the
        /// call that filled it.
        /// </summary>
        GARTATRO.Model.datasetinfo dsinfo = new GARTATRO.Model.datasetinfo();
        /// <summary>
        /// Current user, copied from Session["mg"]; its mgid and mgname scope the queries and are
        /// recorded on new contracts.
        /// </summary>
        GARTATRO.Model.mg mg = new GARTATRO.Model.mg();
        CG.BLL.CG_Permissioncategories permissioncategoriesBLL = new CG.BLL.CG_Permissioncategories();
        /// <summary>
        /// Holds the result of the last insert or update; a non-null strException means the write
        /// failed.
        /// </summary>
        GARTATRO.Model.transitinfo trinfo = new GARTATRO.Model.transitinfo();
        /// <summary>
        /// Checks access before anything is bound. A failed permission query and an empty
        /// permission result both show the same alert and redirect to application.aspx.
        /// </summary>
        protected void Page_Load(object sender, EventArgs e)
        {
            // Response.Redirect(string) ends the response, so the cast below never runs with a
            // null session value.
            if (Session["mg"] == null) { Response.Redirect("/default.aspx"); }
            mg = (GARTATRO.Model.mg)Session["mg"];
            dsinfo = permissioncategoriesBLL.selectPermission_staff(mg.mgid, "采购");
            if (dsinfo.strException != null)
            {
                Response.Write("<script language=javascript>alert('您没有管理权限。');window.location.href='application.aspx'</script>");
                Response.End();
            }
            if (dsinfo.ds.Tables[0].Rows.Count > 0)
            {
                // Grids are bound only on the first request; postbacks rely on view state, so
                // rebinding here would reset grid selection before the event handlers run.
                if (!Page.IsPostBack)
                {
                    gvshowBid();
                    gvshownotbid();
                    gvshow();
                }
            }
            else
            {
                Response.Write("<script language=javascript>alert('您没有管理权限。');window.location.href='application.aspx'</script>");
                Response.End();
            }
        }

        /// <summary>
        /// Binds the contract list for the current user, passing an empty string as the second
        /// filter.
        /// </summary>
        private void gvshow()
        {
            if (Session["mg"] == null) { Response.Redirect("/default.aspx"); }
            mg = (GARTATRO.Model.mg)Session["mg"];
            dsinfo = contractBLL.selectContractlist(mg.mgid, "");
            if (dsinfo.strException != null)
            {
                // The script key is the empty string for every alert on this page, and a second
                // registration with the same type and key in one request is ignored, so only the
                // first error alert of a request is shown.
                Page.ClientScript.RegisterStartupScript(GetType(), "", "<script>alert('" + dsinfo.strException + "')</script>");
                return;
            }
            GridView1.DataSource = dsinfo.ds;
            GridView1.DataBind();
        }

        //查看
        protected void GridView1_SelectedIndexChanging(object sender, GridViewSelectEventArgs e)
        {
            // Cell 0 holds the contract id. Keeping it in lbid lets showcheck and later postbacks
            // read it from view state.
            lbid.Text = GridView1.Rows[e.NewSelectedIndex].Cells[0].Text;
            dsinfo = contractBLL.selectContract(lbid.Text);
            if (dsinfo.strException != null)
            {
                Page.ClientScript.RegisterStartupScript(GetType(), "", "<script>alert('" + dsinfo.strException + "')</script>");
                return;
            }
            // With no matching row the list panel stays visible and nothing changes.
            if (dsinfo.ds.Tables[0].Rows.Count > 0)
            {
                plList.Visible = false;
                pn.Visible = true;
                DataTable dt = dsinfo.ds.Tables[0];
                lbTitle.Text = dt.Rows[0]["conname"].ToString();
                lbOtherid.Text = dt.Rows[0]["conotherid"].ToString();
                lbCompany.Text = dt.Rows[0]["company"].ToString();
                lbCorporate.Text = dt.Rows[0]["corporate"].ToString();
                lbConsigner.Text = dt.Rows[0]["consigner"].ToString();
                lbAddress.Text = dt.Rows[0]["address"].ToString();
                lbTel.Text = dt.Rows[0]["tel"].ToString();
                lbEmail.Text = dt.Rows[0]["email"].ToString();
                lbDepositbank.Text = dt.Rows[0]["depositbank"].ToString();
                lbBankaccount.Text = dt.Rows[0]["bankaccount"].ToString();
                lbBusinesslicense.Text = dt.Rows[0]["businesslicense"].ToString();
                // Cleared first so that viewing a second contract doesn't add to the previous
                // one's attachments.
                blFujian.Items.Clear();
                if (!string.IsNullOrWhiteSpace(dt.Rows[0]["attachment"].ToString()))
                {
                    // The attachment field holds file names separated by '|'; for example
                    // "a.doc|b.pdf" becomes two list items, and blFujian_Click uses each item's
                    // text as the file name.
                    string[] str = dt.Rows[0]["attachment"].ToString().Trim().Split('|');
                    for (int i = 0; i < str.Length; i++)
                    {
                        blFujian.Items.Add(str[i]);
                    }
                }
                lbPrice.Text = dt.Rows[0]["price"].ToString() + "元";
                lbSignname.Text = dt.Rows[0]["signname"].ToString();
                lbSigndate.Text = dt.Rows[0]["signdate"].ToString();
                lbEnddate.Text = dt.Rows[0]["enddate"].ToString();
                lbState.Text = dt.Rows[0]["state"].ToString();
                lbManager.Text = dt.Rows[0]["managerid"].ToString();
                lbManagername.Text = dt.Rows[0]["managername"].ToString();
                lbManagertime.Text = dt.Rows[0]["managerdate"].ToString();

                // Must run after lbid is set, because the approval query reads the id from that
                // label.
                showcheck();
            }
        }

        //返回
        protected void btBack_Click(object sender, EventArgs e)
        {
            pn.Visible = false;
            plList.Visible = true;

            lbid.Text = "";
            lbTitle.Text = "";
            lbOtherid.Text = "";
            lbCompany.Text = "";
            lbCorporate.Text = "";
            lbConsigner.Text = "";
            lbAddress.Text = "";
            lbTel.Text = "";
            lbEmail.Text = "";
            lbDepositbank.Text = "";
            lbBankaccount.Text = "";
            lbBusinesslicense.Text = "";
            blFujian.Items.Clear();
            lbPrice.Text = "";
            lbSignname.Text = "";
            lbSigndate.Text = "";
            lbEnddate.Text = "";
            lbState.Text = "";
            lbManager.Text = "";
            lbManagername.Text = "";
            lbManagertime.Text = "";

            // Binding null empties the approval list.
            dlCheck.DataSource = null;
            dlCheck.DataBind();
        }

        //gridview样式
        protected void GridView1_RowDataBound(object sender, GridViewRowEventArgs e)
        {
            // Header and footer rows are skipped; only data rows get the hover effect.
            if (e.Row.RowType == DataControlRowType.DataRow)
            {
                // Saves the row's current color in the page-level script variable c, and
                // onmouseout restores it.
                e.Row.Attributes.Add("onmouseover", "c=this.style.backgroundColor;this.style.backgroundColor='#99CCFF'");
                e.Row.Attributes.Add("onmouseout", "this.style.backgroundColor=c");
            }
        }

        //修改
        protected void GridView1_RowEditing(object sender, GridViewEditEventArgs e)
        {
            // Uses the contract id in cell 0 and the status text in cell 8 to decide where editing
            // happens. EditIndex is never set, so the grid stays in display mode and this event
            // only routes. "审核通过" opens contractedit2, "审核未通过" and "编辑" open contractedit1, four
            // other statuses show an alert, and any other text does nothing.
            string id = GridView1.Rows[e.NewEditIndex].Cells[0].Text;
            string str = GridView1.Rows[e.NewEditIndex].Cells[8].Text;
            switch (str)
            {
                case "审核通过":
                    Response.Redirect("contractedit2.aspx?conid=" + id);
                    break;
                case "审核未通过":
                    Response.Redirect("contractedit1.aspx?conid=" + id);
                    break;
                case "编辑":
                    Response.Redirect("contractedit1.aspx?conid=" + id);
                    break;
                case "待审核":
                    Page.ClientScript.RegisterStartupScript(GetType(), "", "<script>alert('合同在待审核状态，不能修改。')</script>");
                    break;
                case "审核中":
                    Page.ClientScript.RegisterStartupScript(GetType(), "", "<script>alert('合同审核中，不能修改。')</script>");
                    break;
                case "完成":
                    Page.ClientScript.RegisterStartupScript(GetType(), "", "<script>alert('合同已经完成，不能修改。')</script>");
                    break;
                case "验收通过":
                    Page.ClientScript.RegisterStartupScript(GetType(), "", "<script>alert('合同已经完成，不能修改。')</script>");
                    break;
                default: break;
            }
        }


        //下载附件
        protected void blFujian_Click(object sender, BulletedListEventArgs e)
        {
            // The clicked item's text is the file name inside the cg\ht\ folder under
            // lspub.filemappath().
            string filename = lspub.filemappath() + @"cg\ht\" + blFujian.Items[e.Index].Text;
            try
            {
                // Both paths are made absolute so that a name such as "..\x.txt" resolves to its
                // real location. Any result outside the folder is refused with the failure alert.
                string folder = System.IO.Path.GetFullPath(lspub.filemappath() + @"cg\ht\");
                filename = System.IO.Path.GetFullPath(filename);
                if (!filename.StartsWith(folder, StringComparison.OrdinalIgnoreCase))
                {
                    Page.ClientScript.RegisterStartupScript(GetType(), "", "<script>alert('下载失败。')</script>");
                    return;
                }
                string sec = "";
                string fn = blFujian.Items[e.Index].Text;
                // The extension runs from the last dot and is lowercased, so "Report.PDF" gives
                // ".pdf" and "application/pdf". A name without a dot leaves docType as an empty
                // string, and unknown extensions get application/octet-stream.
                int i = fn.LastIndexOf(".");
                string docType = "";
                if (i >= 0)
                {
                    sec = fn.Substring(i).ToLower();
                    switch (sec)
                    {
                        case ".doc":
                            docType = "application/msword";
                            break;
                        case ".docx":
                            docType = "application/msword";
                            break;
                        case ".xls":
                            docType = "application/ms-excel";
                            break;
                        case ".xlsx":
                            docType = "application/ms-excel";
                            break;
                        case ".ppt":
                            docType = "application/vnd.ms-powerpoint";
                            break;
                        case ".pptx":
                            docType = "application/vnd.ms-powerpoint";
                            break;
                        case ".pdf":
                            docType = "application/pdf";
                            break;
                        case ".jpg":
                            docType = "image/jpeg";
                            break;
                        case ".gif":
                            docType = "image/gif";
                            break;
                        case ".png":
                            docType = "image/png";
                            break;
                        default:
                            docType = "application/octet-stream";
                            break;
                    }
                }
                using (System.IO.FileStream fileStream = new System.IO.FileStream(filename, System.IO.FileMode.OpenOrCreate))
                {
                    // Clears whatever page output is already buffered so that the response body
                    // holds only the file bytes.
                    Response.Clear();
                    Response.Buffer = true;
                    Response.Charset = "GB2312";
                    // The name is URL-encoded so that non-ASCII file names survive in the header.
                    Response.AppendHeader("Content-Disposition", "attachment;filename=" + HttpUtility.UrlEncode(blFujian.Items[e.Index].Text));//附件的名称
                    Response.ContentEncoding = System.Text.Encoding.GetEncoding("GB2312");
                    Response.ContentType = docType;
                    // The whole file is read into memory with one Read call sized to the stream
                    // length, then written out as the response body.
                    byte[] data = new byte[fileStream.Length];
                    fileStream.Read(data, 0, (int)fileStream.Length);
                    Response.BinaryWrite(data);
                    Response.Flush();
                    Response.End();
                    fileStream.Close();
                    fileStream.Dispose();
                }
            }
            catch
            {
                Page.ClientScript.RegisterStartupScript(GetType(), "", "<script>alert('下载失败。')</script>");
                return;
            }
        }

        //显示审核信息
        private void showcheck()
        {
            // Loads the approval records of type "合同" for the contract in lbid.
            dsinfo = checkBLL.selectCheck(lbid.Text, "合同");
            if (dsinfo.strException != null)
            {
                Page.ClientScript.RegisterStartupScript(GetType(), "", "<script>alert('" + dsinfo.strException + "')</script>");
                return;
            }
            // The row count is stored before DataBind because dlCheck_ItemDataBound reads this
            // label to recognise the last approver.
            lbCheckerCount.Text = dsinfo.ds.Tables[0].Rows.Count.ToString();
            dlCheck.DataSource = dsinfo.ds;
            dlCheck.DataBind();
            // The approval section shows only when at least one approver record exists.
            if (dsinfo.ds.Tables[0].Rows.Count > 0)
            {
                divcheck.Visible = true;
            }
            else
            {
                divcheck.Visible = false;
            }
        }

        /// <summary>
        /// Runs once per approval row, after the template labels are bound. It builds the status
        /// sentence and picks the connector images drawn between steps.
        /// </summary>
        protected void dlCheck_ItemDataBound(object sender, DataListItemEventArgs e)
        {
            string strs = "";
            Label lbShow = (Label)e.Item.FindControl("lbShow");
            Label lbcheckername = (Label)e.Item.FindControl("lbcheckername");
            Label lbcheckdecided = (Label)e.Item.FindControl("lbcheckdecided");
            Label lbchecknote = (Label)e.Item.FindControl("lbchecknote");
            Label lbchecktime = (Label)e.Item.FindControl("lbchecktime");
            Image image1 = (Image)e.Item.FindControl("Image1");
            Image image2 = (Image)e.Item.FindControl("Image2");
            Panel plCheckOver = (Panel)e.Item.FindControl("plCheckOver");
            // These reset for every item, so only the last decided item shows the end image and
            // the finished panel.
            image2.ImageUrl = "";
            plCheckOver.Visible = false;
            // A non-empty decision means this approver has acted: the text gives name, decision,
            // an optional note and the time. Items after the first get a solid connector.
            if (!string.IsNullOrWhiteSpace(lbcheckdecided.Text))
            {
                strs = lbcheckername.Text + "审核：" + lbcheckdecided.Text + "，";
                if (!string.IsNullOrWhiteSpace(lbchecknote.Text))
                {
                    strs = strs + "审核留言：" + lbchecknote.Text + " ";
                }
                strs = strs + "审核时间：" + lbchecktime.Text;
                if (e.Item.ItemIndex > 0)
                {
                    image1.ImageUrl = "/css/images/shixian.png";
                }
                // Marks the chain as finished when the last item has a decision. For example, with
                // a count of "3" only ItemIndex 2 qualifies, so a chain whose last approver is
                // still waiting never shows plCheckOver.
                if (e.Item.ItemIndex == Convert.ToInt16(lbCheckerCount.Text) - 1)
                {
                    image2.ImageUrl = "/css/images/shixian.png";
                    plCheckOver.Visible = true;
                }
            }
            else
            {
                // A pending approver gets a waiting message, and a dashed connector when it is not
                // the first item.
                strs = "等待" + lbcheckername.Text + "审核";
                if (e.Item.ItemIndex > 0)
                {
                    image1.ImageUrl = "/css/images/xuxian.png";
                }
            }
            lbShow.Text = strs;
        }


        #region 新建
        /// <summary>
        /// Lists the bid records for which the user can still create a contract. The panel is
        /// hidden when the list is empty.
        /// </summary>
        private void gvshowBid()
        {
            if (Session["mg"] == null) { Response.Redirect("/default.aspx"); }
            mg = (GARTATRO.Model.mg)Session["mg"];
            dsinfo = bidlistBLL.selectBidlist_contractadd(mg.mgid);
            if (dsinfo.strException != null)
            {
                Page.ClientScript.RegisterStartupScript(GetType(), "", "<script>alert('" + dsinfo.strException + "')</script>");
                return;
            }
            gvBid.DataSource = dsinfo.ds;
            gvBid.DataBind();
            if (dsinfo.ds.Tables[0].Rows.Count > 0)
            {
                plBid.Visible = true;
            }
            else
            {
                plBid.Visible = false;
            }
        }
        /// <summary>
        /// Lists applications without bid records that can get a contract. It uses mg as set in
        /// Page_Load, so it must run after that assignment.
        /// </summary>
        private void gvshownotbid()
        {
            dsinfo = applicationBLL.selectapplication__contractadd(mg.mgid);
            if (dsinfo.strException != null)
            {
                Page.ClientScript.RegisterStartupScript(GetType(), "", "<script>alert('" + dsinfo.strException + "')</script>");
                return;
            }
            gvBidNot.DataSource = dsinfo.ds;
            gvBidNot.DataBind();
            if (dsinfo.ds.Tables[0].Rows.Count > 0)
            {
                plNoBid.Visible = true;
            }
            else
            {
                plNoBid.Visible = false;
            }
        }

        //没有记录的新建合同
        protected void gvBidNot_SelectedIndexChanging(object sender, GridViewSelectEventArgs e)
        {
            if (Session["mg"] == null) { Response.Redirect("/default.aspx"); }
            mg = (GARTATRO.Model.mg)Session["mg"];
            string strid = gvBidNot.Rows[e.NewSelectedIndex].Cells[0].Text;
            string title = gvBidNot.Rows[e.NewSelectedIndex].Cells[1].Text;
            string title1 = gvBidNot.Rows[e.NewSelectedIndex].Cells[3].Text;
            string appid = gvBidNot.Rows[e.NewSelectedIndex].Cells[4].Text;
            string strjg = "";
            double dblprice = 0;
            // Cell 0 is passed first and cell 4 second. The gvBid handler passes its ids in the
            // other order, and both redirect with the first argument as conid.
            trinfo = contractBLL.insContract(strid, appid, dblprice, strjg, mg.mgid, mg.mgname, "编辑", title1);
            if (trinfo.strException != null)
            {
                Page.ClientScript.RegisterStartupScript(GetType(), "", "<script>alert('" + trinfo.strException + "')</script>");
                return;
            }
            Response.Redirect("contractedit1.aspx?conid=" + strid);
        }


        //有记录的
        protected void gvBid_SelectedIndexChanging(object sender, GridViewSelectEventArgs e)
        {
            // Creates a contract from a bid record and moves the bid and the application to
            // "签订合同".
            if (Session["mg"] == null) { Response.Redirect("/default.aspx"); }
            mg = (GARTATRO.Model.mg)Session["mg"];
            string strid = gvBid.Rows[e.NewSelectedIndex].Cells[0].Text;
            string title = gvBid.Rows[e.NewSelectedIndex].Cells[1].Text;
            string applyid = gvBid.Rows[e.NewSelectedIndex].Cells[2].Text;
            string iouid = gvBid.Rows[e.NewSelectedIndex].Cells[3].Text;
            double dblprice = 0;
            try
            {
                // Cell 4 is parsed with the current culture; for example "1234.5" gives 1234.5.
                // Text that cannot be parsed stops here, before any write.
                dblprice = Convert.ToDouble(gvBid.Rows[e.NewSelectedIndex].Cells[4].Text);
            }
            catch
            {
                Page.ClientScript.RegisterStartupScript(GetType(), "", "<script>alert('价格格式不正确。')</script>");
                return;
            }
            // Three writes run in order: insert the contract, update the bid list, then update the
            // application. Each step returns on failure without undoing the earlier ones.
            trinfo = contractBLL.insContract(applyid, strid, dblprice, iouid, mg.mgid, mg.mgname, "编辑", title);
            if (trinfo.strException != null)
            {
                Page.ClientScript.RegisterStartupScript(GetType(), "", "<script>alert('" + trinfo.strException + "')</script>");
                return;
            }

            trinfo = bidlistBLL.updateBidlist(applyid, "签订合同");
            if (trinfo.strException != null)
            {
                Page.ClientScript.RegisterStartupScript(GetType(), "", "<script>alert('" + trinfo.strException + "')</script>");
                return;
            }
            trinfo = applicationBLL.UpdateApplicationIouid(applyid, "签订合同");
            if (trinfo.strException != null)
            {
                Page.ClientScript.RegisterStartupScript(GetType(), "", "<script>alert('" + trinfo.strException + "')</script>");
                return;
            }
            // Redirects with applyid, the id passed first to insContract above.
            Response.Redirect("contractedit1.aspx?conid=" + applyid);
        }

        #endregion
    }
}
