/*
 * A Web Forms page where staff with a given permission category fill in the bid and award details
 * of a procurement application, identified by the Iouid query string. On the first GET, Page_Load
 * stores the Iouid and fills the agent list. It then loads the bid row, creating one from the
 * application if none exists yet, and copies that row into the form. Saving validates the inputs
 * and joins the checked attachment names into '|' strings. It then writes the row, deletes the
 * files left unchecked and moves on to SupplementContract.aspx. Every handler reads the Iouid back
 * from lbAppiouid rather than from the query string.
 */
using CG.BLL;
using GARTATRO.BLL;
using GARTATRO.Model;
using System;
using System.Web;

namespace Web.cg.show.supplement.cg
{
    public partial class SupplementBid : System.Web.UI.Page
    {
        private readonly CGApplication ApplicationBLL = new CGApplication();
        private readonly CGPermissioncCategories CGPermissioncCategoriesBLL = new CGPermissioncCategories();
        private readonly CGBidlist CGBidlistBLL = new CGBidlist();
        private readonly CG.BLL.CGBidAgent CGBidAgentBLL = new CG.BLL.CGBidAgent();
        /// <summary>
        /// Holds the latest query result; ShowBid reassigns it up to three times and always reads
        /// the row from whichever query ran last.
        /// </summary>
        private DataSetInfo dsinfo = new DataSetInfo();
        /// <summary>
        /// Holds the latest write result; a non-null StrException marks a failed write and its text
        /// is shown to the user.
        /// </summary>
        private TransitInfo trinfo = new TransitInfo();
        private Mg mg = new Mg();
        private readonly LSPublic lspublicBLL = new LSPublic();
        private readonly CgClass CgC = new CgClass();
        /// <summary>
        /// Type tags passed to UploadFile, so announcement attachments and award notices are
        /// uploaded under different tags for the same Iouid.
        /// </summary>
        readonly string FileType = "bid";
        readonly string FileTypeWin = "winbid";

        /// <summary>
        /// Response.End stops the page after the no-permission script is written, so no data loads
        /// for users without the category.
        /// </summary>
        protected void Page_Load(object sender, EventArgs e)
        {
            if (Session["mg"] == null)
            {
                Response.Redirect("/Default.aspx");
            }
            mg = (Mg)Session["mg"];

            if (!CGPermissioncCategoriesBLL.ExistStaff(mg.MgId, "采购"))
            {
                Response.Write("<script language=javascript>alert('您没有管理权限。');window.location.href='/cg/show/application/Application.aspx'</script>");
                Response.End();
            }
            if (!Page.IsPostBack)
            {

                // lbAppiouid keeps its Text in view state, so postback handlers can still read the
                // Iouid after the query string is no longer checked.
                if (!string.IsNullOrWhiteSpace(Request.QueryString["Iouid"]))
                {
                    lbAppiouid.Text = Request.QueryString["Iouid"];

                    // ShowBidAgent must run first, because ShowBid selects the stored agent by
                    // finding its text among the dropdown items.
                    ShowBidAgent();
                    ShowBid();
                }
                else
                {
                    ClientScript.RegisterStartupScript(this.GetType(), "", "<script language=javascript>alert('数据读取异常。');window.location.href='Supplement.aspx'</script>");
                }

            }
        }

        /// <summary>
        /// Repeats the session and permission checks, because a postback can arrive after the
        /// session has expired.
        /// </summary>
        protected void BtAddNoticeClick(object sender, EventArgs e)
        {
            if (Session["mg"] == null)
            {
                Response.Redirect("/Default.aspx");
            }

            mg = (Mg)Session["mg"];

            if (!CGPermissioncCategoriesBLL.ExistStaff(mg.MgId, "采购"))
            {
                ClientScript.RegisterStartupScript(this.GetType(), "", "<script language=javascript>alert('您没有管理权限。');window.location.href='/cg/show/application/Application.aspx'</script>");
                return;
            }

            //添加中标公告
            if (string.Equals(ddlBidagent.Text, "请选择"))
            {
                Page.ClientScript.RegisterStartupScript(this.GetType(), "", "<script>alert('请选择代理机构。')</script>");
                return;
            }
            else
            {
                string BidagentUid = ddlBidagent.Text;
                //input
                string contacts = tbContacts.Text.Trim();
                string bidagenttel = tbBidagenttel.Text.Trim();
                string bidagentemail = tbBidagentemail.Text.Trim();
                string title = tbTitle.Text.Trim();
                string bidnoticeid = tbBidnoticeid.Text.Trim();
                if (string.IsNullOrWhiteSpace(title))
                {
                    Page.ClientScript.RegisterStartupScript(this.GetType(), "", "<script>alert('没有标题。')</script>");
                    return;
                }

                //附件
                string lJsonStrs = "";
                // A file picked but not uploaded with the upload button is uploaded here, but only
                // while the list is still empty.
                if (!string.IsNullOrWhiteSpace(FileUpload1.FileName) && cblFileList.Items.Count == 0)
                {
                    CgC.UploadFile(FileUpload1, cblFileList, lbAppiouid.Text, FileType);
                }
                if (cblFileList.Items.Count > 0 && cblFileList.Items.Count > 0)
                {
                    // Only checked items are kept. For example, checking "a.pdf" and "c.doc" out
                    // of three gives "a.pdf|c.doc", the format ShowBid splits back apart.
                    for (int i = 0; i < cblFileList.Items.Count; i++)
                    {
                        if (cblFileList.Items[i].Selected)
                        {
                            lJsonStrs = lJsonStrs + cblFileList.Items[i].Text + "|";
                        }
                    }
                    lJsonStrs = lJsonStrs.TrimEnd(new char[]{'|'});
                }

                string bidweb = tbBidweb.Text.Trim();
                // The dates are only checked to parse with the culture from mg; the trimmed raw
                // text, not the parsed value, is what gets stored. A blank date is allowed.
                if (!string.IsNullOrWhiteSpace(tbBiddatestar.Text))
                {
                    try
                    {
                        Convert.ToDateTime(tbBiddatestar.Text.Trim(), mg.Cu());
                    }
                    catch
                    {
                        Page.ClientScript.RegisterStartupScript(this.GetType(), "", "<script>alert('发布日期格式不正确。')</script>");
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
                        Page.ClientScript.RegisterStartupScript(this.GetType(), "", "<script>alert('评审日期格式不正确。')</script>");
                        return;
                    }
                }
                string winbider = tbWinbider.Text.Trim();
                if (string.IsNullOrWhiteSpace(winbider))
                {
                    Page.ClientScript.RegisterStartupScript(this.GetType(), "", "<script>alert('请填入成交（中标）供应商名称。')</script>");
                    return;
                }

                // Unlike the dates, the price is required, and its parsed decimal value is passed
                // to the update.
                decimal winbidprice;
                if (string.IsNullOrWhiteSpace( tbWinbidprice.Text))
                {
                    Page.ClientScript.RegisterStartupScript(this.GetType(), "", "<script>alert('请填入成交（中标）金额。')</script>");
                    return;
                }
                else
                {
                    try
                    {
                        winbidprice = Convert.ToDecimal(tbWinbidprice.Text.Trim(),mg.Cu());
                    }
                    catch
                    {
                        Page.ClientScript.RegisterStartupScript(this.GetType(), "", "<script>alert('输入的金额不是数字')</script>");
                        return;
                    }
                }

                string winJsonStrs = "";
                // Same pending-upload rule as the announcement list, applied to the award notice
                // list.
                if (!string.IsNullOrWhiteSpace(FileUpload2.FileName) && cblWinFilelist.Items.Count == 0)
                {
                    CgC.UploadFile(FileUpload2, cblWinFilelist, lbAppiouid.Text, FileTypeWin);
                }
                if (cblWinFilelist.Items.Count > 0 && cblWinFilelist.Items.Count > 0)
                {
                    for (int i = 0; i < cblWinFilelist.Items.Count; i++)
                    {
                        if (cblWinFilelist.Items[i].Selected)
                        {
                            winJsonStrs = winJsonStrs + cblWinFilelist.Items[i].Text + "|";
                        }
                    }
                    winJsonStrs = winJsonStrs.TrimEnd(new char[] { '|' });
                }
                // At least one checked award notice file is required, while announcement
                // attachments may be empty.
                if (string.IsNullOrWhiteSpace(winJsonStrs))
                {
                    Page.ClientScript.RegisterStartupScript(this.GetType(), "", "<script>alert('请上传成交（中标）通知书。')</script>");
                    return;
                }

                if (string.IsNullOrWhiteSpace(title))
                {
                    Page.ClientScript.RegisterStartupScript(this.GetType(), "", "<script>alert('没有标题。')</script>");
                    return;
                }

                // Writes every form field to the bid row for this Iouid, together with the user
                // id, the user name and a fixed operation label.
                trinfo = CGBidlistBLL.UpdateBidList(lbAppiouid.Text, BidagentUid, contacts
                    , bidagenttel, bidagentemail, title, bidnoticeid, lJsonStrs, bidweb
                    , tbBiddatestar.Text.Trim(), tbBidopendate.Text.Trim(), winbider
                    , winbidprice, winJsonStrs, mg.MgId, mg.MgName, "补录编辑");
                if (trinfo.StrException != null)
                {
                    Page.ClientScript.RegisterStartupScript(this.GetType(), "", "<script>alert('" + trinfo.StrException + "')</script>");
                    return;
                }
                // Files are removed only after a successful update, so a failed save keeps every
                // uploaded file. An item unchecked by the user is deleted from storage for good.
                for (int i = 0; i < cblFileList.Items.Count; i++)
                {
                    if (!cblFileList.Items[i].Selected)
                    {
                        CgC.DelFile(lbAppiouid.Text, cblFileList.Items[i].Text);
                    }
                }
                for (int i = 0; i < cblWinFilelist.Items.Count; i++)
                {
                    if (!cblWinFilelist.Items[i].Selected)
                    {
                        CgC.DelFile(lbAppiouid.Text, cblWinFilelist.Items[i].Text);
                    }
                }
                // Goes on to the contract step for the same application.
                Response.Redirect("SupplementContract.aspx?Iouid=" + lbAppiouid.Text);

            }
        }
        /// <summary>
        /// Final item order: the placeholder at index 0, then the agent companies for the user's
        /// MgdDep, then the no-agent entry.
        /// </summary>
        private void ShowBidAgent()
        { 
            if (Session["mg"] == null)
            {
                Response.Redirect("/Default.aspx");
            }
            mg = (Mg)Session["mg"];

            this.ddlBidagent.DataSource = CGBidAgentBLL.SelectDep(mg.MgdDep);
            this.ddlBidagent.DataTextField = "company";
            this.ddlBidagent.DataBind();

            ddlBidagent.Items.Add("无代理");

            this.ddlBidagent.Items.Insert(0, "请选择");
        }

        /// <summary>
        /// Fills the contact, phone and email boxes from the first agent row found for the selected
        /// company name. It clears them for the placeholder, for the no-agent entry or when no row
        /// is found.
        /// </summary>
        private void GetBidAgentInfo()
        {
            if (string.Equals(ddlBidagent.Text, "无代理") || string.Equals(ddlBidagent.Text, "请选择"))
            {
                tbContacts.Text = string.Empty;
                tbBidagenttel.Text = string.Empty;
                tbBidagentemail.Text = string.Empty;
            }
            else
            {
                System.Data.DataTable dt = CGBidAgentBLL.SelectAgentDep(ddlBidagent.SelectedItem.Value);
                if (dt.Rows.Count > 0)
                {
                    tbContacts.Text = dt.Rows[0]["contacts"].ToString();
                    tbBidagenttel.Text = dt.Rows[0]["tel"].ToString();
                    tbBidagentemail.Text = dt.Rows[0]["email"].ToString();
                }
                else
                {
                    tbContacts.Text = string.Empty;
                    tbBidagenttel.Text = string.Empty;
                    tbBidagentemail.Text = string.Empty;
                }
            }
        }
        /// <summary>
        /// Every early return after an error alert leaves the form fields unfilled.
        /// </summary>
        private void ShowBid()
        {
            if (Session["mg"] == null)
            {
                Response.Redirect("/Default.aspx");
            }
            mg = (Mg)Session["mg"];

            dsinfo = CGBidlistBLL.SelectBidList(lbAppiouid.Text);
            if (dsinfo.StrException != null)
            {
                Page.ClientScript.RegisterStartupScript(this.GetType(), "", "<script>alert('" + dsinfo.StrException + "')</script>");
                return;
            }
            // No bid row yet: one is created from the application's title and department, then
            // queried again, so the code below always reads a real bid row.
            if (dsinfo.Ds.Tables[0].Rows.Count == 0)
            {
                dsinfo = ApplicationBLL.SelectApplicationAppIouid(lbAppiouid.Text);
                if (dsinfo.StrException != null)
                {
                    Page.ClientScript.RegisterStartupScript(this.GetType(), "", "<script>alert('" + dsinfo.StrException + "')</script>");
                    return;
                }
                if (dsinfo.Ds.Tables[0].Rows.Count > 0)
                {
                    string department = dsinfo.Ds.Tables[0].Rows[0]["department"].ToString();
                    string title = dsinfo.Ds.Tables[0].Rows[0]["title"].ToString();

                    trinfo = CGBidlistBLL.InsBidList(lbAppiouid.Text, title, mg.MgId, mg.MgName, department, "补录编辑");
                    if (trinfo.StrException != null)
                    {
                        Page.ClientScript.RegisterStartupScript(this.GetType(), "", "<script>alert('" + trinfo.StrException + "')</script>");
                        return;
                    }
                    dsinfo = CGBidlistBLL.SelectBidList(lbAppiouid.Text);
                    if (dsinfo.StrException != null)
                    {
                        Page.ClientScript.RegisterStartupScript(this.GetType(), "", "<script>alert('" + dsinfo.StrException + "')</script>");
                        return;
                    }
                }
                else
                {
                    Page.ClientScript.RegisterStartupScript(this.GetType(), "", "<script>alert('查询数据异常。')</script>");
                    return;
                }
            }



            // Reached only with at least one row; row 0 is the bid record for this Iouid.
            tbTitle.Text = dsinfo.Ds.Tables[0].Rows[0]["bidnoticetitle"].ToString();
            lbDepartment.Text = dsinfo.Ds.Tables[0].Rows[0]["department"].ToString();
            // If the stored agent is no longer in the list, the placeholder stays selected and the
            // contact fields below fall back to the values stored in the row.
            var bidagent = ddlBidagent.Items.FindByText(dsinfo.Ds.Tables[0].Rows[0]["bidagent"].ToString());
            if (bidagent != null)
            {
                ddlBidagent.SelectedIndex = ddlBidagent.Items.IndexOf(bidagent);
            }
            // Loads the agent's default contacts first; stored values then replace them only where
            // they are not blank.
            GetBidAgentInfo();

            if (!string.IsNullOrWhiteSpace(dsinfo.Ds.Tables[0].Rows[0]["contacts"].ToString()))
            {
                tbContacts.Text = dsinfo.Ds.Tables[0].Rows[0]["contacts"].ToString();
            }
            if (!string.IsNullOrWhiteSpace(dsinfo.Ds.Tables[0].Rows[0]["bidagenttel"].ToString()))
            {
                tbBidagenttel.Text = dsinfo.Ds.Tables[0].Rows[0]["bidagenttel"].ToString();
            }
            if (!string.IsNullOrWhiteSpace(dsinfo.Ds.Tables[0].Rows[0]["bidagentemail"].ToString()))
            {
                tbBidagentemail.Text = dsinfo.Ds.Tables[0].Rows[0]["bidagentemail"].ToString();
            }

            tbBidnoticeid.Text = dsinfo.Ds.Tables[0].Rows[0]["bidnoticeid"].ToString();

            // Each stored name is added already checked, so the user unchecks a file to have the
            // next save delete it.
            cblFileList.Items.Clear();
            if (!string.IsNullOrWhiteSpace(dsinfo.Ds.Tables[0].Rows[0]["attachment"].ToString()))
            {
                lbFileNameList.Visible = true;
                string[] strs = dsinfo.Ds.Tables[0].Rows[0]["attachment"].ToString().Trim().Split(new char[]{ '|' });
                for (int i = 0; i < strs.Length; i++)
                {
                    cblFileList.Items.Add(strs[i]);
                    cblFileList.Items.FindByValue(strs[i]).Selected = true;
                }
            }
          
            tbBidweb.Text = dsinfo.Ds.Tables[0].Rows[0]["bidweb"].ToString();
            tbBiddatestar.Text = dsinfo.Ds.Tables[0].Rows[0]["biddatestar"].ToString();
            tbBidopendate.Text = dsinfo.Ds.Tables[0].Rows[0]["bidopendate"].ToString();
            tbWinbider.Text = dsinfo.Ds.Tables[0].Rows[0]["winbider"].ToString();
            tbWinbidprice.Text= dsinfo.Ds.Tables[0].Rows[0]["winbidprice"].ToString();
            // Shows the stored price converted by NumtoChinese next to the numeric box; this
            // happens only on load, not when the price is edited.
            amountBig.Text = lspublicBLL.NumtoChinese(tbWinbidprice.Text);

            // Same split-and-check rebuild as the announcement list, applied to the award notice
            // files.
            cblWinFilelist.Items.Clear();
            if (!string.IsNullOrWhiteSpace(dsinfo.Ds.Tables[0].Rows[0]["winattachment"].ToString()))
            {
                lbFileNameList2.Visible = true;
                string[] strs = dsinfo.Ds.Tables[0].Rows[0]["winattachment"].ToString().Trim().Split(new char[] { '|' });
                for (int i = 0; i < strs.Length; i++)
                {
                    cblWinFilelist.Items.Add(strs[i]);
                    cblWinFilelist.Items.FindByValue(strs[i]).Selected = true;
                }
            }
    
        }

        /// <summary>
        /// Uploads into the announcement list right away; the label above the list becomes visible
        /// once it has items.
        /// </summary>
        protected void BtUploadClick(object sender, EventArgs e)
        {
            CgC.UploadFile(FileUpload1, cblFileList, lbAppiouid.Text, FileType);
            if (cblFileList.Items.Count > 0)
            {
                lbFileNameList.Visible = true;
            }
        }

        /// <summary>
        /// Request validation rejects form input that looks like markup. Only that error is
        /// replaced with a message and a back link, and ClearError suppresses the default error
        /// page. Any other error passes through unchanged.
        /// </summary>
        protected void Page_Error(object sender, EventArgs e)
        {
            System.Web.HttpContext.Current.Server.GetLastError();
            if (System.Web.HttpContext.Current.Server.GetLastError() is HttpRequestValidationException)
            {
                System.Web.HttpContext.Current.Response.Write("请输入合法字符。<a href=\"javascript:history.back(0);\">返回</a>");
                System.Web.HttpContext.Current.Server.ClearError();
            }
        }

        /// <summary>
        /// Same as BtUploadClick, but for the award notice upload and its list.
        /// </summary>
        protected void BtUpload2Click(object sender, EventArgs e)
        {
            CgC.UploadFile(FileUpload2, cblWinFilelist, lbAppiouid.Text, FileTypeWin);
            if (cblWinFilelist.Items.Count > 0)
            {
                lbFileNameList2.Visible = true;
            }
        }

        /// <summary>
        /// Refills the contact boxes from the newly selected agent, overwriting whatever the user
        /// had typed.
        /// </summary>
        protected void DdlBidagentSelectedIndexChanged(object sender, EventArgs e)
        {
            GetBidAgentInfo();
        }

        /// <summary>
        /// Leaves this page for the agent creation page, passing type=supplement and the current
        /// Iouid in the query string.
        /// </summary>
        protected void BtAddBidAgentClick(object sender, EventArgs e)
        {
            Response.Redirect("/cg/show/bid/BidAgentAdd.aspx?type=supplement&iouid=" + lbAppiouid.Text);
        }
    }
}
