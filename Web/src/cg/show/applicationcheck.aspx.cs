/*
 * Lets a user with "申请" check permission review the procurement applications waiting on them and
 * record decisions. Page_Load confirms the permission, then gvshow lists the pending items.
 * Selecting a row fills the detail panel, and lbAppiouid and lbDepartment carry that application
 * across postbacks. Decisions go through appcheck, one at a time from the detail panel or in bulk
 * for the ticked rows. showcheck must set lbCheckerCount before dlCheck binds, because
 * dlCheck_ItemDataBound uses it to find the last step of the check chain.
 */
using System;
using System.Web;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.IO;
using System.Text;
using GARTATRO.Model;

namespace Web.cg.show
{
    public partial class applicationcheck : System.Web.UI.Page
    {
        /// <summary>
        /// Permission lookups for the "申请" category, used in Page_Load to admit or reject the user.
        /// </summary>
        CG.BLL.CG_Permissioncategories permissioncategoriesBLL = new CG.BLL.CG_Permissioncategories();//采购权限
        GARTATRO.Model.datasetinfo dsinfo = new GARTATRO.Model.datasetinfo();
        GARTATRO.Model.transitinfo trinfo = new GARTATRO.Model.transitinfo();
        CG.BLL.CG_Application applicationBLL = new CG.BLL.CG_Application();
        CG.BLL.CG_Check checkBLL = new CG.BLL.CG_Check();
        lspublic lspub = new lspublic();
        GARTATRO.Model.mg mg = new GARTATRO.Model.mg();
        /// <summary>
        /// Receives the return value of each cg_class.sendmessage_app call in appcheck.
        /// </summary>
        string strState = "";
        cg_class cg_class = new cg_class();

        protected void Page_Load(object sender, EventArgs e)
        {
            if (!Page.IsPostBack)
            {
               
                if (Session["mg"] == null)
                {
                    Response.Redirect("/default.aspx");
                }
                mg = (GARTATRO.Model.mg)Session["mg"];
                // A query exception is treated the same as having no permission rows; either way
                // the user is sent back to application.aspx.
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
                // Runs only when the permission query returned at least one row.
                gvshow();
            }
        }

        private void gvshow()
        {
            // Always starts from the list panel, so calling this after a decision also leaves the
            // detail view.
            pnApp.Visible = true;
            pnApplist.Visible = false;
            if (Session["mg"] == null)
            {
                Response.Redirect("/default.aspx");
            }
            mg = (GARTATRO.Model.mg)Session["mg"]; 
            // Lists the applications waiting on this mgid; the second argument is passed as an
            // empty string.
            dsinfo = applicationBLL.selectapplication_apping(mg.mgid, "");
            if (dsinfo.strException != null)
            {
                Page.ClientScript.RegisterStartupScript(this.GetType(), "", "<script>alert('" + dsinfo.strException + "')</script>");
                return;
            }
            GridView1.DataSource = dsinfo.ds;
            GridView1.DataBind();
            // The bulk-decision table appears only when there is at least one row to tick.
            if (GridView1.Rows.Count > 0)
            {
                tb_checdedmore.Visible = true;
            }
            else
            {
                tb_checdedmore.Visible = false;
                ClientScript.RegisterStartupScript(this.GetType(), "", "<script language=javascript>alert('暂时没有需要审核的采购申请。')</script>");
            }       
        }
        protected void GridView1_SelectedIndexChanging(object sender, GridViewSelectEventArgs e)
        {
            // Cell 1 holds the application id; btChecked_Click reads the same cell, so the column
            // order of GridView1 must stay fixed.
            lbAppiouid.Text = GridView1.Rows[e.NewSelectedIndex].Cells[1].Text;

            dsinfo = applicationBLL.selectapplication_appiouid(lbAppiouid.Text);
            if (dsinfo.strException != null)
            {
                Page.ClientScript.RegisterStartupScript(this.GetType(), "", "<script>alert('" + dsinfo.strException + "')</script>");
                return;
            }
            if (dsinfo.ds.Tables[0].Rows.Count > 0)
            {
                pnApp.Visible = false;
                pnApplist.Visible = true;
                lbStaffid.Text = dsinfo.ds.Tables[0].Rows[0]["staffid"].ToString();
                lbStaff.Text = dsinfo.ds.Tables[0].Rows[0]["staff"].ToString();
                lbDepartment.Text = dsinfo.ds.Tables[0].Rows[0]["department"].ToString();
                lbApplicationdate.Text = dsinfo.ds.Tables[0].Rows[0]["applicationdate"].ToString();
                lbState.Text = dsinfo.ds.Tables[0].Rows[0]["state"].ToString();
                lbTitle.Text = dsinfo.ds.Tables[0].Rows[0]["title"].ToString();
                BulletedList1.Items.Clear();

                // Attachment names are split on '|' just as application.aspx stores them; each
                // becomes a clickable item for BulletedList1_Click.
                if (!string.IsNullOrWhiteSpace(dsinfo.ds.Tables[0].Rows[0]["attachment"].ToString()))
                {
                    lbFujian.Visible = true;
                    string[] str = dsinfo.ds.Tables[0].Rows[0]["attachment"].ToString().Trim().Split('|');

                    for (int i = 0; i < str.Length; i++)
                    {
                        BulletedList1.Items.Add(str[i].ToString());
                    }
                }
                else
                {
                    lbFujian.Visible = false;
                }
                // The line items and the check chain are loaded first; showchecking then decides
                // whether this user may record a decision now.
                showAppList();
                showcheck();
                showchecking();
            }
        }
        protected void btTijiao_Click(object sender, EventArgs e)
        {
            // Sends the selected decision and note together with the department label, which holds
            // the application's department from its record, then reloads the chain to show the new
            // entry.
            appcheck(lbAppiouid.Text, rblAudited.SelectedValue, tbChecknote.Text.Trim(), lbDepartment.Text);
            showcheck();
        }


        private void showcheck()
        {
            // The row count is written to lbCheckerCount before DataBind, because
            // dlCheck_ItemDataBound compares each item index against it.
            dsinfo = checkBLL.selectCheck(lbAppiouid.Text, "申请");
            if (dsinfo.strException != null)
            {
                Page.ClientScript.RegisterStartupScript(this.GetType(), "", "<script>alert('" + dsinfo.strException + "')</script>");
                return;
            }
            lbCheckerCount.Text = dsinfo.ds.Tables[0].Rows.Count.ToString();
            dlCheck.DataSource = dsinfo.ds;
            dlCheck.DataBind();
        }







        #region 写入审核表项
        /// <summary>
        /// 写入审核表项
        /// </summary>
        /// <param name="strAppiouid">采购申请</param>
        /// <param name="strAudited">审核结果</param>
        /// <param name="strChecknote"> 审核说明</param>
        /// <param name="strDepartment">审核人部门</param>
        private void appcheck(string strAppiouid, string strAudited, string strChecknote, string strDepartment)
        {   if (Session["mg"] == null)
            {
                Response.Redirect("/default.aspx");
            }        
            mg = (GARTATRO.Model.mg)Session["mg"];
            // Records this user's decision for the application. A "审核未通过" decision sets the
            // application to that state, then runs delCheck_notcheck for it and sends a message
            // with the decision. Any other decision reads the next checker; if that is this user,
            // the decision becomes the final state, and otherwise the application moves to "审核中"
            // and the one-argument message goes out.
            trinfo = applicationBLL.updateAppcheck(strAppiouid, mg.mgid, strAudited, strChecknote, "申请", strDepartment);//提交申请，审核表添加审核人和状态
            if (trinfo.strException != null)
            {
                Page.ClientScript.RegisterStartupScript(this.GetType(), "", "<script>alert('" + trinfo.strException + "')</script>");
                return;
            }
            if (strAudited == "审核未通过")
            {
                trinfo = applicationBLL.UpdateApplicationIouid(strAppiouid, strAudited);//采购申请更改为审核未通过
                if (trinfo.strException != null)
                {
                    Page.ClientScript.RegisterStartupScript(this.GetType(), "", "<script>alert('" + trinfo.strException + "')</script>");
                    return;
                }
                trinfo = checkBLL.delCheck_notcheck(strAppiouid);
                if (trinfo.strException != null)
                {
                    Page.ClientScript.RegisterStartupScript(this.GetType(), "", "<script>alert('" + trinfo.strException + "')</script>");
                    return;
                }
                strState = cg_class.sendmessage_app(strAppiouid, strAudited);
            }
            else
            {
                dsinfo = checkBLL.selectCheck_iouid(strAppiouid, "申请");//选择审核人
                if (dsinfo.strException != null)
                {
                    Page.ClientScript.RegisterStartupScript(this.GetType(), "", "<script>alert('" + dsinfo.strException + "')</script>");
                    return;
                }
                // Rows[0] is read without a count check, so at least one check row must exist for
                // the application.
                if (string.Equals(dsinfo.ds.Tables[0].Rows[0]["checker"].ToString().Trim(), mg.mgid))//自己提交的待审核采购表，他自己审核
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
            // Hides the decision table once a decision is stored; it is not reached when an
            // exception returned early.
            tableChecking.Visible = false;
        }
        #endregion

        protected void GridView1_RowDataBound(object sender, GridViewRowEventArgs e)
        {
            if (e.Row.RowType == DataControlRowType.DataRow)
            {
                // Saves the row's current background in the page-level script variable c so that
                // mouseout can restore it.
                e.Row.Attributes.Add("onmouseover", "c=this.style.backgroundColor;this.style.backgroundColor='#99CCFF'");
                e.Row.Attributes.Add("onmouseout", "this.style.backgroundColor=c");
            }
        }
        protected void CheckBox2_CheckedChanged(object sender, EventArgs e)
        {
            // The header checkbox sets every row's CheckBox1 to its own state, ticking or clearing
            // all rows at once.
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
        protected void BulletedList1_Click(object sender, BulletedListEventArgs e)
        {
            // GetFileName keeps only the bare name, so the path always points inside the
            // cg/application folder where application.aspx saved uploads.
            string strpath = lspub.filemappath() + @"cg\application\" + Path.GetFileName(BulletedList1.Items[e.Index].Text);
            try
            {
                string strFilenameExtension = "";
                string strFilename = BulletedList1.Items[e.Index].Text;
                // The extension starts at the last dot and is lowercased, e.g. "x_Plan.DOCX" gives
                // ".docx" and "application/msword". With no dot, the content type stays empty.
                int intExtensionStr = strFilename.LastIndexOf(".");
                string strContentType = "";
                if (intExtensionStr >= 0)
                {
                    strFilenameExtension = strFilename.Substring(intExtensionStr).ToLower();
                    switch (strFilenameExtension)
                    {
                        case ".doc":
                            strContentType = "application/msword";
                            break;
                        case ".docx":
                            strContentType = "application/msword";
                            break;
                        case ".xls":
                            strContentType = "application/ms-excel";
                            break;
                        case ".xlsx":
                            strContentType = "application/ms-excel";
                            break;
                        case ".ppt":
                            strContentType = "application/vnd.ms-powerpoint";
                            break;
                        case ".pptx":
                            strContentType = "application/vnd.ms-powerpoint";
                            break;
                        case ".pdf":
                            strContentType = "application/pdf";
                            break;
                        case ".jpg":
                            strContentType = "image/jpeg";
                            break;
                        case ".gif":
                            strContentType = "image/gif";
                            break;
                        case ".png":
                            strContentType = "image/png";
                            break;
                        default:
                            strContentType = "application/octet-stream";
                            break;
                    }
                }
                // A missing file or any read error falls to the catch, which shows "下载失败。".
                using (FileStream fs = new FileStream(strpath, FileMode.Open, FileAccess.Read))
                {
                    Response.Clear();
                    Response.Buffer = true;
                    Response.Charset = "GB2312";
                    // The name is URL-encoded so that non-ASCII characters in the header survive.
                    Response.AppendHeader("Content-Disposition", "attachment;filename=" + HttpUtility.UrlEncode(BulletedList1.Items[e.Index].Text));
                    Response.ContentEncoding = System.Text.Encoding.GetEncoding("GB2312");
                    Response.ContentType = strContentType;
                    // Reads the whole file into one buffer of its length before writing it out.
                    byte[] byts = new byte[fs.Length];
                    fs.Read(byts, 0, (int)fs.Length);
                    Response.BinaryWrite(byts);
                    Response.Flush();
                    // Response.End ends the request by aborting the thread, so the lines after it
                    // don't run; the using block still disposes the stream.
                    Response.End();
                    fs.Close();
                    fs.Dispose();
                }
            }
            catch
            {
                Page.ClientScript.RegisterStartupScript(this.GetType(), "", "<script>alert('下载失败。')</script>");
            }
        }
        protected void btChecked_Click(object sender, EventArgs e)
        {
            if (Session["mg"] == null)
            {
                Response.Redirect("/default.aspx");
            }
            mg = (GARTATRO.Model.mg)Session["mg"];
            // Applies the one decision from rblAudited_more, with an empty note, to each ticked
            // row. Cell 1 is the id and cell 6 the department, so an error alert can repeat once
            // per row.
            for (int i = 0; i < GridView1.Rows.Count; i++)
            {
                if (((CheckBox)GridView1.Rows[i].FindControl("CheckBox1")).Checked)
                {
                    appcheck(GridView1.Rows[i].Cells[1].Text, rblAudited_more.SelectedValue, "", GridView1.Rows[i].Cells[6].Text);
                }
            }
            // Rebinding drops the rows just decided, since they are no longer pending for this
            // user.
            gvshow();
        }
        protected void btBack_Click(object sender, EventArgs e)
        {
            // Resets the detail fields and bound lists so that the next selection starts empty,
            // then reloads the pending list.
            pnApp.Visible = true;
            pnApplist.Visible = false;
            lbAppiouid.Text = "";
            lbStaffid.Text = "";
            lbApplicationdate.Text = "";
            lbTitle.Text = "";
            tbChecknote.Text = "";
            dlCheck.DataSource = null;
            dlCheck.DataBind();
            gvAppList.DataSource = null;
            gvAppList.DataBind();

            gvshow();
        }
        private void showAppList()
        {
            double dblNum = 0;
            dsinfo = applicationBLL.selectApplist(lbAppiouid.Text);
            if (dsinfo.strException != null)
            {
                Page.ClientScript.RegisterStartupScript(this.GetType(), "", "<script>alert('" + dsinfo.strException + "')</script>");
                return;
            }
            for (int i = 0; i < dsinfo.ds.Tables[0].Rows.Count; i++)
            {
                // Same summing as application.aspx; e.g. totals 100 and 250.5 show 350.5 as the
                // budget.
                dblNum = dblNum + Convert.ToDouble(dsinfo.ds.Tables[0].Rows[i]["total"].ToString());
            }
            lbBudget.Text = dblNum.ToString();
            gvAppList.DataSource = dsinfo.ds;
            gvAppList.DataBind();
        }

        private void showchecking()
        {
            if (Session["mg"] == null)
            {
                Response.Redirect("/default.aspx");
            }
            mg = (GARTATRO.Model.mg)Session["mg"];
            // permitcheckstate decides from the application id, the "申请" category, this mgid and
            // the department whether the decision table is shown.
            bool bln = checkBLL.permitcheckstate(lbAppiouid.Text, "申请", mg.mgid, lbDepartment.Text);
            if (bln)
            {
                tableChecking.Visible = true;
            }
            else
            {
                tableChecking.Visible = false;
            }
        }

        protected void dlCheck_ItemDataBound(object sender, DataListItemEventArgs e)
        {
            string str = "";
            Label lbShow = (Label)e.Item.FindControl("lbShow");
            Label lbcheckername = (Label)e.Item.FindControl("lbcheckername");
            Label lbcheckdecided = (Label)e.Item.FindControl("lbcheckdecided");
            Label lbchecknote = (Label)e.Item.FindControl("lbchecknote");
            Label lbchecktime = (Label)e.Item.FindControl("lbchecktime");
            Image Image1 = (Image)e.Item.FindControl("Image1");
            Image Image2 = (Image)e.Item.FindControl("Image2");
            Panel plCheckOver = (Panel)e.Item.FindControl("plCheckOver");
            Image2.ImageUrl = "";
            plCheckOver.Visible = false;
            // A filled decision means that step is done: the text reads name, decision, optional
            // note and time, for example "X审核：审核通过，审核时间：…". An empty decision shows a waiting text
            // for that checker.
            if (!string.IsNullOrWhiteSpace(lbcheckdecided.Text))
            {
                str = lbcheckername.Text + "审核：" + lbcheckdecided.Text + "，";
                if (!string.IsNullOrWhiteSpace(lbchecknote.Text))
                {
                    str = str + "审核留言：" + lbchecknote.Text + " ";
                }
                str = str + "审核时间：" + lbchecktime.Text;
                // Connector images go on every item after the first, with one image for decided
                // steps and the other for pending ones.
                if (e.Item.ItemIndex > 0)
                {
                    Image1.ImageUrl = "/css/images/shixian.png";
                }
                // Marks the last item only when it is decided; with 3 checkers, index 2 (3 - 1)
                // gets the end image and plCheckOver.
                if (e.Item.ItemIndex == Convert.ToInt16(lbCheckerCount.Text) - 1)
                {
                    Image2.ImageUrl = "/css/images/shixian.png";
                    plCheckOver.Visible = true;
                }
            }
            else
            {
                str = "等待" + lbcheckername.Text + "审核";
                if (e.Item.ItemIndex > 0)
                {
                    Image1.ImageUrl = "/css/images/xuxian.png";
                }
            }
            lbShow.Text = str;
        }
    }
}
