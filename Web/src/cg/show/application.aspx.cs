/*
 * Runs one user's procurement application from draft to submission, working on the record whose id
 * sits in lbIouid.Text across postbacks. When iouid is in the query string, an existing record is
 * loaded and its title and attachments are shown; otherwise lbIouid stays empty until
 * btAddList_Click inserts a record. Uploads are saved under the cg/application folder and listed
 * as checked items. btAddList_Click keeps the checked files, deletes the unchecked ones and saves
 * the title. Line items are added by btTijiao_Click and summed by showAppList into lbCount, which
 * btCheck_Click reads back before sending the application to its checkers.
 */
using System;
using System.Web;
using System.Web.UI;
using System.Web.UI.WebControls;

namespace Web.cg.show
{
    public partial class application : System.Web.UI.Page
    {
        GARTATRO.BLL.LS_Public publicBLL = new GARTATRO.BLL.LS_Public();       
        /// <summary>
        /// Receives the result of each BLL select; every call overwrites it, so it is read only
        /// right after the call that filled it.
        /// </summary>
        GARTATRO.Model.datasetinfo dsinfo = new GARTATRO.Model.datasetinfo();
        /// <summary>
        /// Receives the result of inserts and updates (strException, strTable, rowsnum); like
        /// dsinfo, each call replaces it.
        /// </summary>
        GARTATRO.Model.transitinfo trinfo = new GARTATRO.Model.transitinfo();
        CG.BLL.CG_Application applicationBLL = new CG.BLL.CG_Application();
        CG.BLL.CG_Permissioncategories permissioncategoriesBLL = new CG.BLL.CG_Permissioncategories();//采购权限
        CG.BLL.CG_System cgsystemBLL = new CG.BLL.CG_System(); 
        CG.BLL.CG_Check checkBLL = new CG.BLL.CG_Check();
        lspublic lspub = new lspublic();
        /// <summary>
        /// Replaced by the object from Session["mg"] in each handler that needs mgid, mgname or
        /// mgdep; until then it is a fresh instance made with the page.
        /// </summary>
        GARTATRO.Model.mg mg = new GARTATRO.Model.mg();
        cg_class cg_class = new cg_class();
        /// <summary>
        /// Built by btAddList_Click as the checked file names joined with '|'; it starts empty on
        /// every request because the page object is new each time.
        /// </summary>
        string strFileIsSelected = "";

        protected void Page_Load(object sender, EventArgs e)
        {
            // Runs only on the first GET; on postbacks lbIouid and the file list come back from
            // view state instead.
            if (!Page.IsPostBack)
            {

                // Response.Redirect(string) ends the response, so the cast below is not reached
                // without a session value.
                if (Session["mg"] == null)
                {
                    Response.Redirect("/default.aspx");
                }
                mg = (GARTATRO.Model.mg)Session["mg"]; 
                // An iouid opens an existing application for editing; without it the page starts a
                // new one and lbIouid stays empty.
                if (!string.IsNullOrWhiteSpace(Request.QueryString["iouid"]))
                {
                    lbIouid.Text = Request.QueryString["iouid"];
                    show();
                }
                // Runs on both paths, so the unit list is filled before any line item can be
                // added.
                showunit();
            }
        }

        private void show()
        {
            dsinfo = applicationBLL.selectapplication_appiouid(lbIouid.Text);
            if (dsinfo.strException != null)
            {
                Page.ClientScript.RegisterStartupScript(this.GetType(), "", "<script>alert('"+dsinfo.strException+"')</script>");
                return;
            }
            if (dsinfo.ds.Tables[0].Rows.Count > 0)
            {
                // Only the staff member whose id matches mgid may edit the record; Response.End
                // stops the page before the title and files are filled in.
                if (dsinfo.ds.Tables[0].Rows[0]["staffid"].ToString() != mg.mgid)
                {
                    Response.Write("<script>alert('这不是您的申请。');window.location.href='applicationserch.aspx'</script>");
                    Response.End();
                }
                tbTitle.Text = dsinfo.ds.Tables[0].Rows[0]["title"].ToString();

                cblFileList.Items.Clear();
                // attachment holds file names joined with '|'; for example "a.doc|b.pdf" gives two
                // items, both checked.
                if (!string.IsNullOrWhiteSpace(dsinfo.ds.Tables[0].Rows[0]["attachment"].ToString()))
                {
                    lbFileNameList.Visible = true;

                    string[] str = dsinfo.ds.Tables[0].Rows[0]["attachment"].ToString().Trim().Split('|');

                    for (int i = 0; i < str.Length; i++)
                    {
                        cblFileList.Items.Add(str[i].ToString());
                        // Items.Add(string) uses the name as both text and value, so FindByValue
                        // finds the new item; with a duplicate name it finds the first match.
                        cblFileList.Items.FindByValue(str[i].ToString()).Selected = true;
                    }
                }
            }
        }
        protected void btUpload_Click(object sender, EventArgs e)
        {
            string strFileName = FileUpload1.FileName;
            publicBLL.Filename(strFileName);
            // A 14-digit timestamp and '_' go before the bare file name, e.g.
            // "yyyyMMddHHmmss_plan.doc", so uploads of the same name in different seconds don't
            // overwrite each other; GetFileName drops any directory part the browser sent.
            string strName = DateTime.Now.ToString("yyyyMMddHHmmss") + "_" + System.IO.Path.GetFileName(strFileName);
            string strpath = lspub.filemappath() + "cg/application";
            if (!System.IO.Directory.Exists(strpath))
            {
                System.IO.Directory.CreateDirectory(strpath);
            }
            // The same folder and the same bare name are used again when btAddList_Click deletes
            // unchecked files and when the check page downloads a file.
            string strSaveName = strpath + "\\" + strName;
            FileUpload1.SaveAs(strSaveName);
            // The new file is added already checked, so it is kept by the next btAddList_Click
            // unless the user unticks it.
            cblFileList.Items.Add(strName);
            cblFileList.Items.FindByValue(strName).Selected = true;
            lbFileNameList.Visible = true;

        }
        protected void Page_Error(object sender, EventArgs e)
        {
            Exception exc = Server.GetLastError();
            // Only request-validation errors are handled here; ClearError stops the default error
            // page, and any other exception goes on as usual.
            if ((System.Web.HttpContext.Current.Server.GetLastError() is System.Web.HttpRequestValidationException))
            {
                System.Web.HttpContext.Current.Response.Write("请输入合法字符。" + "<a href=\"javascript:history.back(0);\">返回</a>");
                System.Web.HttpContext.Current.Server.ClearError();
            }
        }
        /// <summary>
        /// Returns the number of permission rows for the "申请" category in the session's mgdep; a
        /// query exception gives 0.
        /// </summary>
        private int getauthority()
        {
            int intNum = 0;
            if (Session["mg"] == null)
            {
                Response.Redirect("/default.aspx");
            }
            mg = (GARTATRO.Model.mg)Session["mg"]; 
            dsinfo = permissioncategoriesBLL.selectPermission("申请", mg.mgdep);
            if (dsinfo.strException == null)
            {
                intNum = dsinfo.ds.Tables[0].Rows.Count;
            }
            return intNum;
        }

        protected void btAddList_Click(object sender, EventArgs e)
        {
            if (Session["mg"] == null)
            {
                Response.Redirect("/default.aspx");
            }
            mg = (GARTATRO.Model.mg)Session["mg"]; 
            string strpath = lspub.filemappath() + "cg/application";
            // Reconciles the list with the disk: checked names go into strFileIsSelected, and
            // unchecked names are deleted from the folder. For example, a (checked) and b
            // (unchecked) leave "a|" and delete b.
            if (cblFileList.Items.Count > 0 && System.IO.Directory.Exists(strpath))
            {
                for (int i = 0; i < cblFileList.Items.Count; i++)
                {

                    if (cblFileList.Items[i].Selected)
                    {
                        strFileIsSelected = strFileIsSelected + cblFileList.Items[i].Text + "|";
                    }
                    else
                    {
                        System.IO.File.Delete(strpath + "\\" + System.IO.Path.GetFileName(cblFileList.Items[i].Text));
                    }
                }
                // Removes the trailing separator, e.g. "a|b|" becomes "a|b"; when nothing is
                // checked the value stays empty.
                strFileIsSelected = strFileIsSelected.TrimEnd('|');
            }

            // The title is the only required field; without it nothing is saved, but the unchecked
            // files were already deleted above.
            if (!string.IsNullOrWhiteSpace(tbTitle.Text))
            {
                // An empty lbIouid means no record exists yet, so the record is inserted; strTable
                // carries back the new id, which later line items use.
                if (string.IsNullOrWhiteSpace(lbIouid.Text))
                {

                    trinfo = applicationBLL.insapplication(mg.mgid, mg.mgname, mg.mgdep, tbTitle.Text.Trim(), strFileIsSelected.Trim());
                    if (trinfo.strException != null)
                    {
                        Page.ClientScript.RegisterStartupScript(this.GetType(), "", "<script>alert('" + trinfo.strException + "')</script>");
                        return;
                    }
                    if (!string.IsNullOrWhiteSpace(trinfo.strTable))
                    {
                        lbIouid.Text = trinfo.strTable;
                        showAppList();
                    }
                    else
                    {
                        Page.ClientScript.RegisterStartupScript(this.GetType(), "", "<script>alert('提交失败。')</script>");

                    }
                }
                else
                {
                    // Changes to an existing record are refused unless getState returns "编辑", and
                    // the user is sent back to the search page.
                    if (!string.Equals(applicationBLL.getState(lbIouid.Text), "编辑"))//不是编辑状态，非法修改
                    {
                        Page.ClientScript.RegisterStartupScript(this.GetType(), "", "<script>alert('申请不是编辑状态。');window.location.href='applicationserch.aspx'</script>");
                        return;
                    }
                    trinfo = applicationBLL.updateapplication(tbTitle.Text.Trim(), strFileIsSelected.Trim(), lbIouid.Text);
                    if (trinfo.strException != null)
                    {
                        Page.ClientScript.RegisterStartupScript(this.GetType(), "", "<script>alert('" + trinfo.strException + "')</script>");
                        return;
                    }
                    // rowsnum is the count of updated rows; zero means no record with that id was
                    // changed.
                    if (trinfo.rowsnum > 0)
                    {
                        showAppList();
                    }
                    else
                    {
                        Page.ClientScript.RegisterStartupScript(this.GetType(), "", "<script>alert('提交失败。')</script>");

                    }

                }
                // Switches to the line-item panel whenever no exception returned early, including
                // after the "提交失败" alerts.
                tbApp.Visible = false;
                pnList.Visible = true;
                lbTitle.Text = tbTitle.Text.Trim();
            }
            else
            {
                Page.ClientScript.RegisterStartupScript(this.GetType(), "", "<script>alert('请填写采购事由')</script>");
            }

        }

        protected void btTijiao_Click(object sender, EventArgs e)
        {
            double intNumber = 0;
            double intPrice = 0;
            
            try
            {
                intNumber = Convert.ToDouble(tbNumber.Text.Trim());
                intPrice = Convert.ToDouble(tbPrice.Text.Trim());
            }
            catch
            {
                Page.ClientScript.RegisterStartupScript(this.GetType(), "", "<script>alert('单价和数量请填入数字。')</script>");
                return;
            }
            // Line items need the id that btAddList_Click set; while it is empty the click does
            // nothing.
            if (!string.IsNullOrWhiteSpace(lbIouid.Text))
            {
                trinfo = applicationBLL.insapplist(lbIouid.Text, tbProject.Text.Trim(), intNumber, intPrice, ddlUnit.Text, tbUser.Text.Trim());
                if (trinfo.strException != null)
                {
                    Page.ClientScript.RegisterStartupScript(this.GetType(), "", "<script>alert('" + trinfo.strException + "')</script>");
                    return;
                }
                // The inputs are cleared only after a successful insert, so a failed insert leaves
                // the entry in place to be sent again.
                tbProject.Text = "";
                tbNumber.Text = "";
                tbPrice.Text = "";
                tbUser.Text = "";
                showAppList();
            }
        }
        private void showAppList()
        {
            if (!string.IsNullOrWhiteSpace(lbIouid.Text))
            {
                double dblNum = 0;
                dsinfo = applicationBLL.selectApplist(lbIouid.Text);
                if (dsinfo.strException != null)
                {
                    Page.ClientScript.RegisterStartupScript(this.GetType(), "", "<script>alert('" + dsinfo.strException + "')</script>");
                    return;
                }
                for (int i = 0; i < dsinfo.ds.Tables[0].Rows.Count; i++)
                {
                    // Sums the total column of every line item; for example, totals 12.5 and 30
                    // give 42.5, which btCheck_Click later parses from lbCount.
                    dblNum = dblNum + Convert.ToDouble(dsinfo.ds.Tables[0].Rows[i]["total"].ToString());
                }
                lbCount.Text = dblNum.ToString();
                gvList.DataSource = dsinfo.ds;
                gvList.DataBind();
            }
        }
        protected void btCheck_Click(object sender, EventArgs e)
        {
            if (Session["mg"] == null)
            {
                Response.Redirect("/default.aspx");
            }
            mg = (GARTATRO.Model.mg)Session["mg"]; 

            // lbCount is only as current as the last showAppList call, which runs after each add
            // or delete of a line item.
            double total = Convert.ToDouble(lbCount.Text);
            if (total > 0)
            {
                // The two-argument overload stores the summed amount on the application.
                trinfo = applicationBLL.updateapplication(lbIouid.Text, total);
                if (trinfo.strException != null)
                {
                    Page.ClientScript.RegisterStartupScript(this.GetType(), "", "<script>alert('" + trinfo.strException + "')</script>");
                    return;
                }
                // Rows returned here lead to appcheck, which records this user's own check for the
                // application's department; with no rows, the message to checkers goes out
                // directly.
                dsinfo = checkBLL.selectCheck(lbIouid.Text, "申请", mg.mgid); //判断没有权限审核的员工
                if (dsinfo.strException != null)
                {
                    Page.ClientScript.RegisterStartupScript(this.GetType(), "", "<script>alert('" + dsinfo.strException + "')</script>");
                    return;
                }
                if (dsinfo.ds.Tables[0].Rows.Count > 0)
                {
                    dsinfo = applicationBLL.selectapplication_appiouid(lbIouid.Text);
                    if (dsinfo.strException != null)
                    {
                        Page.ClientScript.RegisterStartupScript(this.GetType(), "", "<script>alert('" + dsinfo.strException + "')</script>");
                        return;
                    }
                    if (dsinfo.ds.Tables[0].Rows.Count > 0)
                    {
                        appcheck(lbIouid.Text, dsinfo.ds.Tables[0].Rows[0]["department"].ToString(), mg.mgid);
                    }
                }
                else
                {
                    cg_class.sendmessage_app(lbIouid.Text);
                }
                  
                // Both branches end on the search page once the amount is over zero.
                Response.Redirect("applicationserch.aspx");
            }
            else
            {
                Page.ClientScript.RegisterStartupScript(this.GetType(), "", "<script>alert('采购预估金额须大于0。')</script>");

            }

        }




        protected void gvList_RowDeleting(object sender, GridViewDeleteEventArgs e)
        {
            // Reads the line-item id from the first cell, the same column that gvList_RowCreated
            // hides.
            trinfo = applicationBLL.delapplist(gvList.Rows[e.RowIndex].Cells[0].Text);
            if (trinfo.strException != null)
            {
                Page.ClientScript.RegisterStartupScript(this.GetType(), "", "<script>alert('" + trinfo.strException + "')</script>");
                return;
            }
            showAppList();

        }
        private void showunit()
        {
            dsinfo = cgsystemBLL.selectUnit();
            if (dsinfo.strException == null)
            {
                ddlUnit.DataSource = dsinfo.ds.Tables[0];
                ddlUnit.DataTextField = "unit";
                ddlUnit.DataBind();
            }
            // Falls back to a single "个" unit when the unit query fails or returns no rows, so
            // ddlUnit always has a value.
            if (ddlUnit.Items.Count == 0)
            {
                ddlUnit.Items.Add("个");
            }
        }


        protected void gvList_RowCreated(object sender, GridViewRowEventArgs e)
        {

            // Hides the id column in header, data and footer rows alike, because RowCreated fires
            // for every row type.
            e.Row.Cells[0].Visible = false;

        }

        #region 无审核权限写入审核表和提交采购申请
        /// <summary>
        /// 无审核权限写入审核表和提交采购申请
        /// </summary>
        /// <param name="strAppiouid">采购申请</param>
        /// <param name="strDepartmetn">部门</param>
        /// <param name="strCheckerid">审核人</param>
        private void appcheck(string strAppiouid, string strDepartmetn, string strCheckerid)
        {
            // First records this user's check as "审核通过" for the application, then reads who checks
            // next. If that next checker is this user again, the application is approved outright;
            // otherwise it moves to "审核中" and a message is sent. Rows[0] is read without a count
            // check, so at least one check row must exist.
            trinfo = applicationBLL.updateAppcheck(strAppiouid, strCheckerid, "审核通过", "", "申请", strDepartmetn);//提交申请，审核表添加审核人和状态
            if (trinfo.strException != null)
            {
                Page.ClientScript.RegisterStartupScript(this.GetType(), "", "<script>alert('" + trinfo.strException + "')</script>");
                return;
            }
            dsinfo = checkBLL.selectCheck_iouid(strAppiouid, "申请");//选择审核人
            if (dsinfo.strException != null)
            {
                Page.ClientScript.RegisterStartupScript(this.GetType(), "", "<script>alert('" + dsinfo.strException + "')</script>");
                return;
            }
            if (string.Equals(dsinfo.ds.Tables[0].Rows[0]["checker"].ToString().Trim(), strCheckerid))//自己提交的待审核采购表，他自己审核
            {
                trinfo = applicationBLL.UpdateApplicationIouid(strAppiouid, "审核通过");

            }
            else
            {
                trinfo = applicationBLL.UpdateApplicationIouid(strAppiouid, "审核中");
                cg_class.sendmessage_app(strAppiouid);
            }

        }
        #endregion

    }
}
