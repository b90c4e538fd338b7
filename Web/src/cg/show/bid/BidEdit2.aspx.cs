/*
 * Edits the second stage of the same bid record. It shows the first-stage title, department, agent
 * and contacts read-only, with the plan files as a clickable download list. The user edits the
 * notice id, an attachment list, the web address, two dates, and the winner, price and
 * winner-notice file. Attachments live in `cblFileList` under category "bid"; the single winner
 * notice is tracked by name in `LinkButton2.Text` under "winbid". Saving validates dates and price
 * by parsing them and, for the completion state, requires winner, price and notice. It then writes
 * the record, deletes unchecked attachments and redirects to the contract page on completion or to
 * Bid.aspx otherwise.
 */
using System;
using System.Web;
using System.Web.UI.WebControls;
using CG.BLL;
using GARTATRO.Model;

namespace Web.cg.show.bid
{
    public class BidEdit2 : System.Web.UI.Page
    {

        protected System.Web.UI.HtmlControls.HtmlHead Head1;
        protected System.Web.UI.HtmlControls.HtmlForm fom;
        protected System.Web.UI.HtmlControls.HtmlGenericControl zong;
        protected System.Web.UI.WebControls.LinkButton linklist;
        protected System.Web.UI.WebControls.Label lbBidid;
        protected System.Web.UI.WebControls.Label lbTitle;
        protected System.Web.UI.WebControls.Label lbDepartment;
        protected System.Web.UI.WebControls.BulletedList blFangan;
        protected System.Web.UI.WebControls.Label lbBidagent;
        protected System.Web.UI.WebControls.Label lbContacts;
        protected System.Web.UI.WebControls.Label lbBidagenttel;
        protected System.Web.UI.WebControls.Label lbBidagentemail;
        protected System.Web.UI.WebControls.TextBox tbBidnoticeid;
        protected System.Web.UI.WebControls.RegularExpressionValidator RegularExpressionValidator27;
        protected System.Web.UI.WebControls.FileUpload FileUpload1;
        protected System.Web.UI.WebControls.Button btUpload;
        protected System.Web.UI.WebControls.Label lbFileNameList;
        protected System.Web.UI.WebControls.CheckBoxList cblFileList;
        protected System.Web.UI.WebControls.TextBox tbBidweb;
        protected System.Web.UI.WebControls.TextBox tbBiddatestar;
        protected System.Web.UI.WebControls.RegularExpressionValidator RegularExpressionValidator5;
        protected System.Web.UI.WebControls.RequiredFieldValidator RequiredFieldValidator1;
        protected System.Web.UI.WebControls.TextBox tbBidopendate;
        protected System.Web.UI.WebControls.RegularExpressionValidator RegularExpressionValidator6;
        protected System.Web.UI.WebControls.RequiredFieldValidator RequiredFieldValidator2;
        protected System.Web.UI.WebControls.TextBox tbWinbider;
        protected System.Web.UI.WebControls.TextBox tbWinbidprice;
        protected System.Web.UI.WebControls.RegularExpressionValidator RegularExpressionValidator17;
        protected System.Web.UI.WebControls.FileUpload FileUpload2;
        protected System.Web.UI.WebControls.Button BtUpload2;
        protected System.Web.UI.WebControls.Label Label2;
        protected System.Web.UI.WebControls.LinkButton LinkButton2;
        protected System.Web.UI.WebControls.Button BtDel2;
        protected System.Web.UI.WebControls.DropDownList ddlState;
        protected System.Web.UI.WebControls.Button btAddNotice;
        /// <summary>
        /// These fields are recreated per request, as in the first-stage page; only control view
        /// state carries values across postbacks.
        /// </summary>
        private readonly CGPermissioncCategories permissioncategoriesBLL = new CGPermissioncCategories();
        private readonly CGBidlist bidlistBLL = new CGBidlist();
        private GARTATRO.Model.DataSetInfo dsinfo = new GARTATRO.Model.DataSetInfo();
        private GARTATRO.Model.TransitInfo trinfo = new GARTATRO.Model.TransitInfo();
        private GARTATRO.Model.Mg mg = new GARTATRO.Model.Mg();
        private readonly CgClass CgC = new CgClass();
        private readonly string FileType = "bid";
        private readonly string FileTypeWin = "winbid";

        #region 页面事件

        protected void Page_Load(object sender, EventArgs e)
        {
            if (Session["mg"] == null)
            {
                Response.Redirect("/Default.aspx");
            }

            mg = (Mg)Session["mg"];
            if (!permissioncategoriesBLL.ExistStaff(mg.MgId, "采购"))
            {
                Response.Write("<script language=javascript>alert('您没有管理权限。');window.location.href='/cg/show/application/Application.aspx'</script>");
                Response.End();
            }
            // Loading only on the first GET keeps the user's edits and uploaded file names from
            // view state on postback.
            if (!Page.IsPostBack)
            {
                ShowBid();
            }
        }

        protected void BtAddNoticeClick(object sender, EventArgs e)
        {
            if (Session["mg"] == null)
            {
                Response.Redirect("/Default.aspx");
            }

            mg = (Mg)Session["mg"];
            if (!permissioncategoriesBLL.ExistStaff(mg.MgId, "采购"))
            {
                ClientScript.RegisterStartupScript(GetType(), "", "<script language=javascript>alert('您没有管理权限。');window.location.href='/cg/show/application/Application.aspx'</script>");
                return;
            }
            string strAppiouid = lbBidid.Text;
            string strBidnoticeid = tbBidnoticeid.Text.Trim();
            string strAttachment = "";
            var toDelete = new System.Collections.Generic.List<string>();
            // A chosen but unsent attachment is uploaded on save only while the list is empty.
            // Otherwise the chosen file is ignored.
            if (!string.IsNullOrWhiteSpace(FileUpload1.FileName))
            {
                if (cblFileList.Items.Count == 0)
                {
                    CgC.UploadFile(FileUpload1, cblFileList, lbBidid.Text, FileType);
                }
            }
            if (cblFileList.Items.Count > 0)
            {
                if (cblFileList.Items.Count > 0)
                {
                    // For example, checked `x.pdf` and unchecked `y.doc` give `strAttachment` =
                    // `"x.pdf"` after the trim and `toDelete` = [`y.doc`].
                    for (int i = 0; i < cblFileList.Items.Count; i++)
                    {
                        if (cblFileList.Items[i].Selected)
                        {
                            strAttachment = strAttachment + cblFileList.Items[i].Text + "|";
                        }
                        else
                        {
                            toDelete.Add(cblFileList.Items[i].Text);
                        }
                    }

                    strAttachment = strAttachment.TrimEnd('|');
                }

            }

            string strBidweb = tbBidweb.Text.Trim();
            // The parse only validates: the parsed value is discarded, and the trimmed text itself
            // is saved. A blank date skips the check and is sent as an empty string.
            if (!string.IsNullOrWhiteSpace(tbBiddatestar.Text))
            {
                try
                {
                    // Parsing uses the value from `mg.Cu()`, so the accepted formats depend on it;
                    // any parse failure lands in the catch.
                    Convert.ToDateTime(tbBiddatestar.Text.Trim(), mg.Cu());
                }
                catch
                {
                    Page.ClientScript.RegisterStartupScript(GetType(), "", "<script>alert('发布日期格式不正确。')</script>");
                    return;
                }
            }

            if (!string.IsNullOrWhiteSpace(tbBidopendate.Text))
            {
                try
                {
                    Convert.ToDateTime(tbBidopendate.Text.Trim(), mg.Cu());
                }
                catch
                {
                    Page.ClientScript.RegisterStartupScript(GetType(), "", "<script>alert('开标日期格式不正确。')</script>");
                    return;
                }
            }

            // A newly chosen winner notice is uploaded now and its returned name stored. Otherwise
            // the name already in `LinkButton2` is kept, whether it was loaded, set by
            // `BtUpload2Click` or emptied by `BtDel2Click`.
            string strWinatt;
            if (!string.IsNullOrWhiteSpace(FileUpload2.FileName))
            {
                strWinatt = CgC.UploadFile(FileUpload2, lbBidid.Text, FileTypeWin);
            }
            else
            {
                strWinatt = LinkButton2.Text;
            }

            string strWinider = tbWinbider.Text.Trim();
            // Only the completion state demands a winner, a price and a notice name; other states
            // save with these blank.
            if (string.Equals(ddlState.SelectedValue, "完成", StringComparison.Ordinal))
            {
                if (string.IsNullOrWhiteSpace(strWinider))
                {
                    Page.ClientScript.RegisterStartupScript(GetType(), "", "<script>alert('成交（中标）单位不能为空。')</script>");
                    return;
                }
                if (string.IsNullOrWhiteSpace(tbWinbidprice.Text))
                {
                    Page.ClientScript.RegisterStartupScript(GetType(), "", "<script>alert('成交（中标）金额不能为空。')</script>");
                    return;
                }
                if (string.IsNullOrWhiteSpace(strWinatt))
                {
                    Page.ClientScript.RegisterStartupScript(GetType(), "", "<script>alert('请上传成交（中标）通知书。')</script>");
                    return;
                }
            }
            decimal dWinbidprice;
            try
            {
                 // A blank price becomes 0, which can only reach the save outside the completion
                 // state. `"12500.50"` parses to 12500.50, while `"abc"` or an out-of-range number
                 // throws and is caught.
                 dWinbidprice = string.IsNullOrWhiteSpace(tbWinbidprice.Text) ? 0m : Convert.ToDecimal(tbWinbidprice.Text.Trim(), mg.Cu());
            }
            catch
            {
                Page.ClientScript.RegisterStartupScript(GetType(), "", "<script>alert('成交金额不是数字')</script>");
                return;
            }

            // The two date texts go to the record as typed and trimmed, not as the parsed values.
            trinfo = bidlistBLL.UpdateBidList(strAppiouid, strBidnoticeid, strAttachment, strBidweb, tbBiddatestar.Text.Trim(), tbBidopendate.Text.Trim(), strWinider, dWinbidprice, strWinatt, mg.MgId, mg.MgName, ddlState.SelectedValue);
            // Returning before the deletions keeps unchecked attachments on disk if the write
            // failed.
            if (trinfo.StrException != null)
            {
                Page.ClientScript.RegisterStartupScript(GetType(), "", "<script>alert('" + trinfo.StrException + "')</script>");
                return;
            }
            // Unchecked files leave the disk only once the record no longer lists them.
            foreach (string file in toDelete)
            {
                CgC.DelFile(lbBidid.Text, file);
            }
            // Completion moves the user on to the contract list; any other state returns to the
            // bid list.
            if (string.Equals(ddlState.SelectedValue, "完成", StringComparison.Ordinal))
            {
                Response.Redirect("/cg/show/contract/Contract.aspx");
            }
            else
            {
                Response.Redirect("Bid.aspx");
            }
        }
        #endregion

        #region 方法

        /// <summary>
        /// Fills every field only when the first row exists. Unlike the first stage, it does not
        /// consult the agent list, because agent details are shown as stored.
        /// </summary>
        private void ShowBid()
        {
            string iouid = Request.QueryString["iouid"];
            dsinfo = bidlistBLL.SelectBidList(iouid);
            if (dsinfo.StrException != null)
            {
                Page.ClientScript.RegisterStartupScript(GetType(), "", "<script>alert('" + dsinfo.StrException + "')</script>");
                return;
            }

            if (dsinfo.Ds.Tables[0].Rows.Count > 0)
            {
                lbBidid.Text = dsinfo.Ds.Tables[0].Rows[0]["bidid"].ToString();
                lbTitle.Text = dsinfo.Ds.Tables[0].Rows[0]["bidnoticetitle"].ToString();
                lbDepartment.Text = dsinfo.Ds.Tables[0].Rows[0]["department"].ToString();
                lbBidagent.Text = dsinfo.Ds.Tables[0].Rows[0]["bidagent"].ToString();
                lbContacts.Text = dsinfo.Ds.Tables[0].Rows[0]["contacts"].ToString();
                lbBidagenttel.Text = dsinfo.Ds.Tables[0].Rows[0]["bidagenttel"].ToString();
                lbBidagentemail.Text = dsinfo.Ds.Tables[0].Rows[0]["bidagentemail"].ToString();
                tbBidnoticeid.Text = dsinfo.Ds.Tables[0].Rows[0]["bidnoticeid"].ToString();
                blFangan.Items.Clear();
                // Plan files from the first stage are listed for download only; they cannot be
                // unchecked or deleted here.
                if (!string.IsNullOrWhiteSpace(dsinfo.Ds.Tables[0].Rows[0]["bidplan"].ToString()))
                {
                    string[] file = dsinfo.Ds.Tables[0].Rows[0]["bidplan"].ToString().Trim().Split('|');
                    for (int i = 0; i < file.Length; i++)
                    {
                        blFangan.Items.Add(file[i]);
                    }
                }
                cblFileList.Items.Clear();
                if (!string.IsNullOrWhiteSpace(dsinfo.Ds.Tables[0].Rows[0]["attachment"].ToString()))
                {
                    lbFileNameList.Visible = true;
                    // Each stored attachment name becomes a checked item, so saving without
                    // changes writes back the same list.
                    string[] file = dsinfo.Ds.Tables[0].Rows[0]["attachment"].ToString().Trim().Split('|');
                    for (int i = 0; i < file.Length; i++)
                    {
                        cblFileList.Items.Add(file[i]);
                        cblFileList.Items.FindByValue(file[i]).Selected = true;
                    }
                }

                tbBidweb.Text = dsinfo.Ds.Tables[0].Rows[0]["bidweb"].ToString();
                tbBiddatestar.Text = dsinfo.Ds.Tables[0].Rows[0]["biddatestar"].ToString();
                tbBidopendate.Text = dsinfo.Ds.Tables[0].Rows[0]["bidopendate"].ToString();
                tbWinbider.Text = dsinfo.Ds.Tables[0].Rows[0]["winbider"].ToString();
                tbWinbidprice.Text = dsinfo.Ds.Tables[0].Rows[0]["winbidprice"].ToString();
                // The delete button and its label are visible only when a winner notice is on
                // record.
                if (!string.IsNullOrWhiteSpace(dsinfo.Ds.Tables[0].Rows[0]["winattachment"].ToString()))
                {
                    LinkButton2.Text = dsinfo.Ds.Tables[0].Rows[0]["winattachment"].ToString();
                    Label2.Visible = true;
                    BtDel2.Visible = true;
                }
                else
                {
                    LinkButton2.Text = string.Empty;
                    Label2.Visible = false;
                    BtDel2.Visible = false;
                }
            }
        }
        #endregion

        #region 控件事件
        protected void BtUploadClick(object sender, EventArgs e)
        {
            CgC.UploadFile(FileUpload1, cblFileList, lbBidid.Text, FileType);
            if (cblFileList.Items.Count > 0)
            {
                lbFileNameList.Visible = true;
            }
        }

        protected void BtUpload2Click(object sender, EventArgs e)
        {
            // The name returned by the upload becomes the notice name the save sends, unless a new
            // file is chosen at save time. A blank return hides the delete button.
            LinkButton2.Text = CgC.UploadFile(FileUpload2, lbBidid.Text, FileTypeWin);
            if (string.IsNullOrWhiteSpace(LinkButton2.Text))
            {
                BtDel2.Visible = false;
                lbFileNameList.Text = string.Empty;
            }
            else
            {
                BtDel2.Visible = true;
            }
        }

        protected void BtDel2Click(object sender, EventArgs e)
        {
            // The file leaves the disk at once, while the record keeps the old name until the form
            // is saved with the now-empty name.
            CgC.DelFile(lbBidid.Text, LinkButton2.Text);
            LinkButton2.Text = "";
            BtDel2.Visible = false;
            lbFileNameList.Text = string.Empty;
        }

        protected void LinkButton2Click(object sender, EventArgs e)
        {
            // The direct cast throws for a sender that is not a `LinkButton`, so the null test
            // only guards a null sender.
            LinkButton linkbutton = (LinkButton)sender;
            if (linkbutton != null)
            {
                // Downloads the stored winner notice by bid id and the name shown on the link.
                CgC.DownFile(lbBidid.Text, linkbutton.Text, Page);
            }
        }

        /// <summary>
        /// Handles request-validation errors as the first-stage page does and lets other errors
        /// pass on.
        /// </summary>
        protected void Page_Error(object sender, EventArgs e)
        {
            Exception objErr = Server.GetLastError();
            var exception = HttpContext.Current.Server.GetLastError();
            if (exception is HttpRequestValidationException)
            {
                HttpContext.Current.Response.Write("请输入合法字符。<a href=\"javascript:history.back(0);\">返回</a>");
                HttpContext.Current.Server.ClearError();
            }
        }

        protected void LinkListAddClick(object sender, EventArgs e)
        {
            Response.Redirect("Bid.aspx");
        }
        protected void BlFanganClick(object sender, BulletedListEventArgs e)
        {
            // `e.Index` is the position of the clicked item in `blFangan`, so the plan file with
            // that name is downloaded.
            CgC.DownFile(lbBidid.Text, blFangan.Items[e.Index].Text, Page);
        }
        #endregion
    }
}
