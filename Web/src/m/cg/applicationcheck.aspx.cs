/*
 * Gives reviewers a list of purchase applications and a detail view where they record a decision.
 * Page_Load confirms the user holds the '申请' review permission before gvshow binds the list.
 * Choosing an entry in dlShow loads its header, attachments, line items and check history, and the
 * decision table appears only when permitcheckstate allows it. btTijiao_Click passes the decision
 * to appcheck, which writes the check row, moves the application's state and asks cg_class to send
 * a message. lbAppiouid and lbDepartment carry the open application between postbacks.
 */
using System;
using System.Web;
using System.Web.UI;
using System.Web.UI.WebControls;

namespace Web.m.cg
{
    public partial class applicationcheck : System.Web.UI.Page
    {
        CG.BLL.CG_Permissioncategories permissioncategoriesBLL = new CG.BLL.CG_Permissioncategories();
        CG.BLL.CG_Application applicationBLL = new CG.BLL.CG_Application();
        private GARTATRO.Model.datasetinfo dsinfo = new GARTATRO.Model.datasetinfo();
        private GARTATRO.Model.transitinfo trinfo = new GARTATRO.Model.transitinfo();
        CG.BLL.CG_Check checkBLL = new CG.BLL.CG_Check();
        lspublic lspub = new lspublic();

        GARTATRO.Model.mg mg = new GARTATRO.Model.mg();
        cg_class cg_class = new cg_class();
        String strState = "";
        protected void Page_Load(object sender, EventArgs e)
        {
            if (!Page.IsPostBack)
            {
                if (Session["mg"] == null)
                {
                    Response.Redirect("/m/default.aspx");
                }
                mg = (GARTATRO.Model.mg)Session["mg"];

                // A failed query and an empty result are treated alike: both mean no review
                // permission and send the user back to application.aspx.
                dsinfo = permissioncategoriesBLL.selectPermission_staff(mg.mgid, "申请");
                if (dsinfo.strException != null)
                {
                    ClientScript.RegisterStartupScript(this.GetType(), "", "<script language=javascript>alert('您没有审核权限。');window.location.href='application.aspx'</script>");
                    return;
                }
                if (dsinfo.ds.Tables[0].Rows.Count == 0)
                {
                    ClientScript.RegisterStartupScript(this.GetType(), "", "<script language=javascript>alert('您没有审核权限。');window.location.href='application.aspx'</script>");
                    return;
                }
                gvshow();
            }

        }

        /// <summary>
        /// Switches to list mode and binds whatever selectapplication_apping returns for the
        /// current user's id with an empty second argument; an empty result shows a notice instead.
        /// </summary>
        private void gvshow()
        {
            dlShow.Visible = true;
            plList.Visible = false;

            if (Session["mg"] == null)
            {
                Response.Redirect("/m/default.aspx");
            }
            mg = (GARTATRO.Model.mg)Session["mg"];

            dsinfo = applicationBLL.selectapplication_apping(mg.mgid, "");
            if (dsinfo.strException != null)
            {
                this.Page.ClientScript.RegisterStartupScript(this.GetType(), "", "<script>alert('" + dsinfo.strException + "')</script>");
                return;
            }
            dlShow.DataSource = dsinfo.ds;
            dlShow.DataBind();

            if (dlShow.Items.Count == 0)
            {
                ClientScript.RegisterStartupScript(this.GetType(), "", "<script language=javascript>alert('暂时没有需要审核的采购申请。')</script>");
            }
        }

        /// <summary>
        /// Opens the detail view for the clicked entry. The id goes into lbAppiouid first because
        /// showAppList, showcheck and showchecking all read it. lbDepartment must be filled before
        /// showchecking passes it to permitcheckstate.
        /// </summary>
        protected void dlShow_ItemCommand(object source, DataListCommandEventArgs e)
        {
            lbAppiouid.Text = ((Label)e.Item.FindControl("lbAppiouid")).Text;
            dsinfo = applicationBLL.selectapplication_appiouid(lbAppiouid.Text);
            if (dsinfo.strException != null)
            {
                this.Page.ClientScript.RegisterStartupScript(this.GetType(), "", "<script>alert('" + dsinfo.strException + "')</script>");
                return;
            }
            if (dsinfo.ds.Tables[0].Rows.Count > 0)
            {
                dlShow.Visible = false;
                plList.Visible = true;
                lbStaffid.Text = dsinfo.ds.Tables[0].Rows[0]["staffid"].ToString();
                lbStaff.Text = dsinfo.ds.Tables[0].Rows[0]["staff"].ToString();
                lbDepartment.Text = dsinfo.ds.Tables[0].Rows[0]["department"].ToString();
                lbApplicationdate.Text = dsinfo.ds.Tables[0].Rows[0]["applicationdate"].ToString();
                lbState.Text = dsinfo.ds.Tables[0].Rows[0]["state"].ToString();
                lbTitle.Text = dsinfo.ds.Tables[0].Rows[0]["title"].ToString();
                BulletedList1.Items.Clear();
                // Each '|'-separated name becomes a clickable entry that BulletedList1_Click
                // downloads; with no attachments, the heading label is hidden.
                if (!string.IsNullOrWhiteSpace(dsinfo.ds.Tables[0].Rows[0]["attachment"].ToString()))
                {
                    lbFujian.Visible = true;
                    string[] Filenamelist = dsinfo.ds.Tables[0].Rows[0]["attachment"].ToString().Trim().Split('|');
                    for (int i = 0; i < Filenamelist.Length; i++)
                    {
                        BulletedList1.Items.Add(Filenamelist[i]);
                    }
                }
                else
                {
                    lbFujian.Visible = false;
                }

                showAppList();
                showcheck();
                showchecking();
            }
        }


        /// <summary>
        /// Saves the reviewer's choice and note, then reloads the check history so the new decision
        /// appears in dlCheck.
        /// </summary>
        protected void btTijiao_Click(object sender, EventArgs e)
        {
            appcheck(lbAppiouid.Text, rblAudited.SelectedValue, tbChecknote.Text.Trim(), lbDepartment.Text);
            showcheck();
        }

        private void showcheck()
        {
            dsinfo = checkBLL.selectCheck(lbAppiouid.Text, "申请");
            if (dsinfo.strException != null)
            {
                this.Page.ClientScript.RegisterStartupScript(this.GetType(), "", "<script>alert('" + dsinfo.strException + "')</script>");
                return;
            }
            // The count is set before DataBind because dlCheck_ItemDataBound reads it for each row
            // to find the last one.
            this.lbCheckerCount.Text = dsinfo.ds.Tables[0].Rows.Count.ToString();
            dlCheck.DataSource = dsinfo.ds;
            dlCheck.DataBind();
        }



        /// <summary>
        /// Writes the current user's decision for strAppiouid, then sets the application's state. A
        /// '审核未通过' choice marks the application rejected, removes the undecided check rows through
        /// delCheck_notcheck and sends the result. Any other choice is applied as the final state
        /// only when the first row of selectCheck_iouid names this reviewer; otherwise the
        /// application becomes '审核中' and the one-argument sendmessage_app is called. tableChecking
        /// is hidden only when no step returned early.
        /// </summary>
        private void appcheck(string strAppiouid, string strAudited, string strChecknote, string strDepartmetn)//strAppiouid明细编号
        {
            if (Session["mg"] == null)
            {
                Response.Redirect("/m/default.aspx");
            }
            mg = (GARTATRO.Model.mg)Session["mg"];

            trinfo = applicationBLL.updateAppcheck(strAppiouid, mg.mgid, strAudited, strChecknote, "申请", strDepartmetn);
            if (trinfo.strException != null)
            {
                this.Page.ClientScript.RegisterStartupScript(this.GetType(), "", "<script>alert('" + trinfo.strException + "')</script>");
                return;
            }
            if (strAudited == "审核未通过")
            {
                trinfo = applicationBLL.UpdateApplicationIouid(strAppiouid, strAudited);
                if (trinfo.strException != null)
                {
                    this.Page.ClientScript.RegisterStartupScript(this.GetType(), "", "<script>alert('" + trinfo.strException + "')</script>");
                    return;
                }
                trinfo = checkBLL.delCheck_notcheck(strAppiouid);
                if (trinfo.strException != null)
                {
                    this.Page.ClientScript.RegisterStartupScript(this.GetType(), "", "<script>alert('" + trinfo.strException + "')</script>");
                    return;
                }
                strState = cg_class.sendmessage_app(strAppiouid, strAudited);
            }
            else
            {
                dsinfo = checkBLL.selectCheck_iouid(strAppiouid, "申请");
                if (dsinfo.strException != null)
                {
                    this.Page.ClientScript.RegisterStartupScript(this.GetType(), "", "<script>alert('" + dsinfo.strException + "')</script>");
                    return;
                }
                if (string.Equals(dsinfo.ds.Tables[0].Rows[0]["checker"].ToString().Trim(), mg.mgid, StringComparison.Ordinal))
                {
                    trinfo = applicationBLL.UpdateApplicationIouid(strAppiouid, strAudited);
                    strState = cg_class.sendmessage_app(strAppiouid, strAudited);
                }
                else
                {
                    trinfo = applicationBLL.UpdateApplicationIouid(strAppiouid, "审核中");
                    strState = cg_class.sendmessage_app(strAppiouid);
                }
            }
            tableChecking.Visible = false;
        }

        /// <summary>
        /// Downloads the chosen attachment from the cg\application folder. The content type comes
        /// from the lower-cased extension: 'Report.PDF' gives '.pdf' and application/pdf, unknown
        /// extensions get application/octet-stream, and a name without a dot leaves the type empty.
        /// </summary>
        protected void BulletedList1_Click(object sender, BulletedListEventArgs e)
        {
            String filePath = lspub.filemappath() + @"cg\application\" + BulletedList1.Items[e.Index].Text;
            try
            {
                String fileType = "";
                string fileName;
                fileName = BulletedList1.Items[e.Index].Text;
                int extPosition = fileName.LastIndexOf(".");
                string contenttype = "";
                if (extPosition >= 0)
                {
                    fileType = fileName.Substring(extPosition).ToLower();
                    switch (fileType)
                    {
                        case ".doc":
                            contenttype = "application/msword";
                            break;
                        case ".docx":
                            contenttype = "application/msword";
                            break;
                        case ".xlsx":
                            contenttype = "application/ms-excel";
                            break;
                        case ".xls":
                            contenttype = "application/ms-excel";
                            break;
                        case ".pptx":
                            contenttype = "application/vnd.ms-powerpoint";
                            break;
                        case ".ppt":
                            contenttype = "application/vnd.ms-powerpoint";
                            break;
                        case ".pdf":
                            contenttype = "application/pdf";
                            break;
                        case ".jpg":
                            contenttype = "image/jpeg";
                            break;
                        case ".gif":
                            contenttype = "image/gif";
                            break;
                        case ".png":
                            contenttype = "image/png";
                            break;
                        default:
                            contenttype = "application/octet-stream";
                            break;
                    }
                }
                //filePath 文件保存在服务器的路径
                using (System.IO.FileStream sreader = new System.IO.FileStream(filePath, System.IO.FileMode.Open, System.IO.FileAccess.Read))
                {
                    Response.Clear();
                    Response.Buffer = true;
                    Response.Charset = "GB2312";
                    Response.AppendHeader("Content-Disposition", "attachment;filename=" + HttpUtility.UrlEncode(BulletedList1.Items[e.Index].Text));
                    Response.ContentEncoding = System.Text.Encoding.GetEncoding("GB2312");
                    Response.ContentType = contenttype;
                    byte[] filebytes = new byte[sreader.Length];
                    sreader.Read(filebytes, 0, (int)sreader.Length);
                    Response.BinaryWrite(filebytes);
                    Response.Flush();
                    Response.End();
                    sreader.Close();
                    sreader.Dispose();
                }
            }
            catch
            {
                this.Page.ClientScript.RegisterStartupScript(this.GetType(), "", "<script>alert('下载失败。')</script>");
            }
        }

        /// <summary>
        /// Clears the open application's labels, note and bound lists so nothing carries over to
        /// the next entry, then rebinds the pending list.
        /// </summary>
        protected void btBack_Click(object sender, EventArgs e)
        {
            dlShow.Visible = true;
            plList.Visible = false;

            lbAppiouid.Text = "";
            lbStaffid.Text = "";
            lbApplicationdate.Text = "";
            lbTitle.Text = "";
            tbChecknote.Text = "";
            dlCheck.DataSource = null;
            dlCheck.DataBind();
            dlList.DataSource = null;
            dlList.DataBind();

            gvshow();

        }

        /// <summary>
        /// Sums the total column of the line items into lbBudget, so 100 and 25.5 give '125.5', and
        /// binds the items to dlList.
        /// </summary>
        private void showAppList()
        {
            double Budget = 0;
            dsinfo = applicationBLL.selectApplist(lbAppiouid.Text);
            if (dsinfo.strException != null)
            {
                this.Page.ClientScript.RegisterStartupScript(this.GetType(), "", "<script>alert('" + dsinfo.strException + "')</script>");
                return;
            }
            for (int i = 0; i < dsinfo.ds.Tables[0].Rows.Count; i++)
            {
                Budget += Convert.ToDouble(dsinfo.ds.Tables[0].Rows[i]["total"].ToString());
            }
            this.lbBudget.Text = Budget.ToString();
            dlList.DataSource = dsinfo.ds;
            dlList.DataBind();
        }
        /// <summary>
        /// The decision table is shown only when permitcheckstate accepts this application, the
        /// type '申请', the current user and the department from lbDepartment.
        /// </summary>
        private void showchecking()
        {
            if (Session["mg"] == null)
            {
                Response.Redirect("/m/default.aspx");
            }
            mg = (GARTATRO.Model.mg)Session["mg"];

            if (checkBLL.permitcheckstate(lbAppiouid.Text, "申请", mg.mgid, lbDepartment.Text))
            {
                tableChecking.Visible = true;
            }
            else
            {
                tableChecking.Visible = false;
            }
        }

        /// <summary>
        /// Builds each check row's text and connector images. A decided row shows checker,
        /// decision, optional note and time; an undecided row reads as waiting for that checker.
        /// Every row after the first gets a connector in Image1, with one picture for decided rows
        /// and another for waiting rows.
        /// </summary>
        protected void dlCheck_ItemDataBound(object sender, DataListItemEventArgs e)
        {
            String strMsg = "";

            Label LbContent = (Label)e.Item.FindControl("lbShow");
            Label lbcheckername = (Label)e.Item.FindControl("lbcheckername");
            Label lbcheckdecided = (Label)e.Item.FindControl("lbcheckdecided");
            Label lbchecknote = (Label)e.Item.FindControl("lbchecknote");
            Label lbchecktime = (Label)e.Item.FindControl("lbchecktime");
            Image Image1 = (Image)e.Item.FindControl("Image1");
            Image Image2 = (Image)e.Item.FindControl("Image2");
            Panel plCheckOver = (Panel)e.Item.FindControl("plCheckOver");

            // These are reset for every row so that only the qualifying last row turns them on
            // below.
            Image2.ImageUrl = "";
            plCheckOver.Visible = false;


            if (!string.IsNullOrWhiteSpace(lbcheckdecided.Text))
            {
                strMsg = lbcheckername.Text + "审核：" + lbcheckdecided.Text + "，";
                if (!string.IsNullOrWhiteSpace(lbchecknote.Text))
                {
                    strMsg += "审核留言：" + lbchecknote.Text + " ";
                }
                strMsg += "审核时间：" + lbchecktime.Text;

                if (e.Item.ItemIndex > 0)
                {
                    Image1.ImageUrl = "/css/images/shixian.png";
                }
                // ItemIndex is zero-based, so with lbCheckerCount '3' the row at index 2 is the
                // last; only a decided last row shows Image2 and plCheckOver.
                if (e.Item.ItemIndex == Convert.ToInt16(this.lbCheckerCount.Text) - 1)
                {
                    Image2.ImageUrl = "/css/images/shixian.png";
                    plCheckOver.Visible = true;
                }
            }
            else
            {
                strMsg = "等待" + lbcheckername.Text + "审核";
                if (e.Item.ItemIndex > 0)
                {
                    Image1.ImageUrl = "/css/images/xuxian.png";
                }
            }
            LbContent.Text = strMsg;
        }
    }
}
