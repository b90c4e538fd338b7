/*
 * Lets a signed-in user create or edit a purchase application, attach files, add priced line items
 * and send it for review. Page_Load loads the session user and, when an iouid is in the query
 * string, refills the form through show(). btAddTitle_Click inserts or updates the header and
 * switches from plAdd to pnList. Line items are added and deleted against the id held in lbIouid,
 * and showAppList recomputes their total into lbCount, which btCheck_Click reads as the budget
 * before starting review. lbIouid and lbCount keep their text in view state, so they carry the
 * application between postbacks.
 */
using System;
using System.Web;
using System.Web.UI;
using System.Web.UI.WebControls;

namespace Web.m.cg
{
    /// <summary>
    /// 申请页面
    /// </summary>
    public partial class application : System.Web.UI.Page
    {
        /// <summary>
        /// The page object is rebuilt on every request, so dsinfo and trinfo only pass results
        /// between methods within one postback; btCheck_Click relies on this when it reads them
        /// after appcheck returns.
        /// </summary>
        private CG.BLL.CG_Check checkBLL = new CG.BLL.CG_Check();
        cg_class cg_class = new cg_class();
        CG.BLL.CG_System cgsystemBLL = new CG.BLL.CG_System();
        CG.BLL.CG_Application applicationBLL = new CG.BLL.CG_Application();
        private GARTATRO.Model.datasetinfo dsinfo = new GARTATRO.Model.datasetinfo();
        private GARTATRO.Model.transitinfo trinfo = new GARTATRO.Model.transitinfo();
        GARTATRO.BLL.LS_Public publicBLL = new GARTATRO.BLL.LS_Public();
        lspublic lspub = new lspublic();

        /// <summary>
        /// Page_Load fills mg only on the first GET, so postback handlers that need mgid read
        /// Session["mg"] again themselves.
        /// </summary>
        GARTATRO.Model.mg mg = new GARTATRO.Model.mg();
        /// <summary>
        /// Built by btAddTitle_Click as the '|'-joined list of kept attachments; it starts empty on
        /// each postback because the page is new.
        /// </summary>
        string strFileIsSelected = "";


        protected void Page_Load(object sender, EventArgs e)
        {
            if (!Page.IsPostBack)
            {
                // Response.Redirect with one argument ends the response, so the cast below only
                // runs when a session user exists.
                if (Session["mg"] == null)
                {
                    Response.Redirect("/m/default.aspx");
                }
                mg = (GARTATRO.Model.mg)Session["mg"];

                // Putting the query-string id into lbIouid is what later makes btAddTitle_Click
                // update the application instead of inserting a new one.
                if (!string.IsNullOrWhiteSpace(Request.QueryString["iouid"]))
                {
                    this.lbIouid.Text = Request.QueryString["iouid"];
                    show();
                }
                showunit();
            }
        }

        /// <summary>
        /// Refills the title and attachment checklist from the stored application. If the
        /// application belongs to another user, the response stops with an alert and a redirect, so
        /// that application's data never reaches the form.
        /// </summary>
        void show()
        {
            dsinfo = applicationBLL.selectapplication_appiouid(this.lbIouid.Text);
            if (dsinfo.strException != null)
            {
                this.Page.ClientScript.RegisterStartupScript(this.GetType(), "", "<script>alert('" + dsinfo.strException + "')</script>");
                return;
            }
            if (dsinfo.ds.Tables[0].Rows.Count > 0)
            {
                if (dsinfo.ds.Tables[0].Rows[0]["staffid"].ToString() != mg.mgid)
                {
                    Response.Write("<script>alert('这不是您的申请。');window.location.href='applicationserch.aspx'</script>");
                    Response.End();
                }
                tbTitle.Text = dsinfo.ds.Tables[0].Rows[0]["title"].ToString();
                this.cblFileList.Items.Clear();
                // The attachment column holds file names joined by '|'; for example 'a.pdf|b.doc'
                // gives two items. All of them start checked, so resubmitting keeps them unless
                // the user unchecks one.
                if (!string.IsNullOrWhiteSpace(dsinfo.ds.Tables[0].Rows[0]["attachment"].ToString()))
                {
                    lbFileNameList.Visible = true;
                    string[] Filenamelist = dsinfo.ds.Tables[0].Rows[0]["attachment"].ToString().Trim().Split('|');
                    for (int i = 0; i < Filenamelist.Length; i++)
                    {
                        cblFileList.Items.Add(Filenamelist[i]);
                        cblFileList.Items.FindByValue(Filenamelist[i]).Selected = true;
                    }
                }
            }
        }



        /// <summary>
        /// Saves the file under cg/application with a yyyyMMddHHmmss_ prefix before the original
        /// name, so two uploads with the same name only collide within the same second. The file is
        /// on disk before the application is saved; btAddTitle_Click decides whether it stays.
        /// </summary>
        protected void btUpload_Click(object sender, EventArgs e)
        {
            string filename = FileUpload1.FileName;
            this.publicBLL.Filename(filename);
            string fn = System.DateTime.Now.ToString("yyyyMMddHHmmss") + "_" + filename;
            string strpath = lspub.filemappath() + "cg/application";
            if (!System.IO.Directory.Exists(strpath))//如果不存在就创建文件夹
            {
                System.IO.Directory.CreateDirectory(strpath);
            }
            string filepath = strpath + "\\" + fn; //获取上传文件位置
            FileUpload1.SaveAs(filepath);
            cblFileList.Items.Add(fn);
            cblFileList.Items.FindByValue(fn).Selected = true;
            lbFileNameList.Visible = true;
        }


        /// <summary>
        /// 提交立项
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        protected void btAddTitle_Click(object sender, EventArgs e)
        {
            if (Session["mg"] == null)
            {
                Response.Redirect("/m/default.aspx");
            }
            mg = (GARTATRO.Model.mg)Session["mg"];

            string strpath = lspub.filemappath() + "cg/application";
            // Checked items are joined into strFileIsSelected and unchecked ones are deleted from
            // disk. For a.pdf (checked), b.doc (unchecked) and c.jpg (checked), the result is
            // 'a.pdf|c.jpg' and b.doc is removed.
            if (cblFileList.Items.Count > 0 && System.IO.Directory.Exists(strpath))
            {
                for (int i = 0; i < cblFileList.Items.Count; i++)
                {
                    if (cblFileList.Items[i].Selected)
                    {
                        strFileIsSelected += cblFileList.Items[i].Text + "|";
                    }
                    else
                    {
                        System.IO.File.Delete(strpath + "\\" + cblFileList.Items[i].Text);
                    }
                }
                strFileIsSelected = strFileIsSelected.TrimEnd('|');
            }

            if (!string.IsNullOrWhiteSpace(tbTitle.Text))
            {
                // An empty lbIouid means no header exists yet. insapplication returns the new id
                // in trinfo.strTable, and storing it in lbIouid enables the line-item handlers.
                if (string.IsNullOrWhiteSpace(lbIouid.Text))
                {
                    trinfo = applicationBLL.insapplication(mg.mgid, mg.mgname, mg.mgdep, tbTitle.Text.Trim(),strFileIsSelected.Trim());
                    if (trinfo.strException != null)
                    {
                        this.Page.ClientScript.RegisterStartupScript(this.GetType(), "", "<script>alert('" + trinfo.strException + "')</script>");
                        return;
                    }
                    if (!string.IsNullOrWhiteSpace(trinfo.strTable))
                    {
                        lbIouid.Text = trinfo.strTable;
                        lbTitle.Text = tbTitle.Text.Trim();
                        showAppList();
                    }
                    else
                    {
                        this.Page.ClientScript.RegisterStartupScript(this.GetType(), "", "<script>alert('提交失败。')</script>");
                    }
                }
                else
                {
                    // An existing application may only be changed while its state is exactly '编辑'
                    // (ordinal comparison); any other state shows an alert and returns the user to
                    // the search page.
                    if (!string.Equals(applicationBLL.getState(lbIouid.Text), "编辑", StringComparison.Ordinal))
                    {
                        this.Page.ClientScript.RegisterStartupScript(this.GetType(), "", "<script>alert('申请不是编辑状态。');window.location.href='applicationserch.aspx'</script>");
                        return;
                    }
                    trinfo = applicationBLL.updateapplication(tbTitle.Text.Trim(), strFileIsSelected.Trim(), lbIouid.Text);
                    if (trinfo.strException != null)
                    {
                        this.Page.ClientScript.RegisterStartupScript(this.GetType(), "", "<script>alert('" + trinfo.strException + "')</script>");
                        return;
                    }
                    if (trinfo.rowsnum > 0)
                    {
                        showAppList();
                    }
                    else
                    {
                        this.Page.ClientScript.RegisterStartupScript(this.GetType(), "", "<script>alert('提交失败。')</script>");
                    }
                }
                // These lines run after either branch unless an exception message returned early,
                // so the list panel also appears after the '提交失败' alert.
                plAdd.Visible = false;
                pnList.Visible = true;
                lbTitle.Text = tbTitle.Text.Trim();
            }
            else
            {
                this.Page.ClientScript.RegisterStartupScript(this.GetType(), "", "<script>alert('请填写采购事由')</script>");
            }
        }



        protected void btTijiao_Click(object sender, EventArgs e)
        {
            double Number = 0;
            double Price = 0;
            try
            {
                Number = Convert.ToDouble(tbNumber.Text.Trim());
                Price = Convert.ToDouble(tbPrice.Text.Trim());
            }
            catch
            {
                this.Page.ClientScript.RegisterStartupScript(this.GetType(), "", "<script>alert('单价和数量请填入数字。')</script>");
                return;
            }
            if (!string.IsNullOrWhiteSpace(lbIouid.Text))
            {
                trinfo = applicationBLL.insapplist(lbIouid.Text, tbProject.Text.Trim(), Number, Price,ddlUnit.Text ,tbUser.Text.Trim());
                if (trinfo.strException != null)
                {
                    this.Page.ClientScript.RegisterStartupScript(this.GetType(), "", "<script>alert('" + trinfo.strException + "')</script>");
                    return;
                }
                tbProject.Text = "";
                tbNumber.Text = "";
                tbPrice.Text = "";
                tbUser.Text = "";
                showAppList();
            }
        }

        /// <summary>
        /// Writes the sum of the total column to lbCount; for example, totals 12.5 and 30 give
        /// '42.5'. btCheck_Click stores lbCount as the budget, so every change to the items calls
        /// this method.
        /// </summary>
        void showAppList()
        {
            if (!string.IsNullOrWhiteSpace(lbIouid.Text))
            {
                double Budget = 0;
                dsinfo = applicationBLL.selectApplist(lbIouid.Text);
                if (dsinfo.strException != null)
                {
                    this.Page.ClientScript.RegisterStartupScript(this.GetType(), "", "<script>alert('" + dsinfo.strException + "')</script>");
                    return;
                }
                for (int i = 0; i < dsinfo.ds.Tables[0].Rows.Count; i++)
                {
                    Budget += Convert.ToDouble(dsinfo.ds.Tables[0].Rows[i]["total"].ToString());
                }
                this.lbCount.Text = Budget.ToString();
                DataList1.DataSource = dsinfo.ds;
                DataList1.DataBind();
            }
        }

        /// <summary>
        /// Stores the budget first, then asks selectCheck whether there are rows for this
        /// application and the current user. If there are, appcheck records that user's own
        /// approval; otherwise cg_class sends the message. A budget of 0 or less only shows an
        /// alert, and nothing is saved.
        /// </summary>
        protected void btCheck_Click(object sender, EventArgs e)
        {
            if (Session["mg"] == null)
            {
                Response.Redirect("/default.aspx");
            }
            mg = (GARTATRO.Model.mg)Session["mg"];

            double Budget = Convert.ToDouble(this.lbCount.Text);
            if (Budget > 0)
            {
                trinfo = applicationBLL.updateapplication(this.lbIouid.Text, Budget);
                if (trinfo.strException != null)
                {
                    this.Page.ClientScript.RegisterStartupScript(this.GetType(), "", "<script>alert('" + trinfo.strException + "')</script>");
                    return;
                }
                dsinfo = checkBLL.selectCheck(lbIouid.Text, "申请", mg.mgid);
                if (dsinfo.strException != null)
                {
                    this.Page.ClientScript.RegisterStartupScript(this.GetType(), "", "<script>alert('" + dsinfo.strException + "')</script>");
                    return;
                }
                if (dsinfo.ds.Tables[0].Rows.Count > 0)
                {
                    dsinfo = applicationBLL.selectapplication_appiouid(this.lbIouid.Text);
                    if (dsinfo.strException != null)
                    {
                        this.Page.ClientScript.RegisterStartupScript(this.GetType(), "", "<script>alert('" + dsinfo.strException + "')</script>");
                        return;
                    }
                    if (dsinfo.ds.Tables[0].Rows.Count > 0)
                    {

                        appcheck(lbIouid.Text, dsinfo.ds.Tables[0].Rows[0]["department"].ToString(), mg.mgid);
                        // appcheck reports failures only through the shared trinfo and dsinfo
                        // fields, so checking them here skips the redirect and keeps its alert on
                        // the page.
                        if (trinfo.strException != null || dsinfo.strException != null)
                        {
                            return;
                        }
                    }
                }
                else
                {
                    cg_class.sendmessage_app(lbIouid.Text);

                }
                Response.Redirect("applicationserch.aspx");
            }
            else
            {
                this.Page.ClientScript.RegisterStartupScript(this.GetType(), "", "<script>alert('采购预估金额须大于0。')</script>");
            }
        }


        /// <summary>
        /// Records an approval by strCheckerid, then compares the first row returned by
        /// selectCheck_iouid with that checker. A match sets the application to '审核通过'; otherwise
        /// it becomes '审核中' and cg_class is asked to send the message.
        /// </summary>
        private void appcheck(string strAppiouid, string strDepartmetn, string strCheckerid)//strAppiouid明细编号  strCheckerid/审核人 
        {
            trinfo = applicationBLL.updateAppcheck(strAppiouid, strCheckerid, "审核通过", "", "申请", strDepartmetn);
            if (trinfo.strException != null)
            {
                this.Page.ClientScript.RegisterStartupScript(this.GetType(), "", "<script>alert('" + trinfo.strException + "')</script>");
                return;
            }
            dsinfo = checkBLL.selectCheck_iouid(strAppiouid, "申请");
            if (dsinfo.strException != null)
            {
                this.Page.ClientScript.RegisterStartupScript(this.GetType(), "", "<script>alert('" + dsinfo.strException + "')</script>");
                return;
            }
            if (string.Equals(dsinfo.ds.Tables[0].Rows[0]["checker"].ToString().Trim(), strCheckerid, StringComparison.Ordinal))
            {
                trinfo = applicationBLL.UpdateApplicationIouid(strAppiouid, "审核通过");
            }
            else
            {
                trinfo = applicationBLL.UpdateApplicationIouid(strAppiouid, "审核中");
                cg_class.sendmessage_app(strAppiouid);
            }
            if (trinfo.strException != null)
            {
                this.Page.ClientScript.RegisterStartupScript(this.GetType(), "", "<script>alert('" + trinfo.strException + "')</script>");
            }
        }

        /// <summary>
        /// If loading fails or returns no rows, '个' is added, so ddlUnit has at least one item for
        /// insapplist.
        /// </summary>
        private void showunit()
        {
            dsinfo = cgsystemBLL.selectUnit();
            if (dsinfo.strException == null)
            {
                ddlUnit.DataSource = dsinfo.ds.Tables[0];
                ddlUnit.DataTextField = "unit";
                ddlUnit.DataBind();
            }
            if (ddlUnit.Items.Count == 0)
            {
                ddlUnit.Items.Add("个");
            }
        }

        #region 返回主菜单
        protected void imgBHome_Click(object sender, ImageClickEventArgs e)
        {
            Response.Redirect("/m/main.aspx");
        }

        /// <summary>
        /// 退出系统
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        protected void imgBExit_Click(object sender, ImageClickEventArgs e)
        {
            // Removing every key, including mg, makes this page's session checks send the user to
            // the login page afterwards.
            Session.RemoveAll();
            Response.Redirect("/m/default.aspx");
        }
        #endregion


        /// <summary>
        /// Any command raised from a line-item row deletes that item by the id in its lbId label.
        /// showAppList then refreshes both the list and lbCount.
        /// </summary>
        protected void DataList1_ItemCommand(object source, DataListCommandEventArgs e)
        {
            trinfo = applicationBLL.delapplist(((System.Web.UI.WebControls.Label)e.Item.FindControl("lbId")).Text);
            if (trinfo.strException != null)
            {
                this.Page.ClientScript.RegisterStartupScript(this.GetType(), "", "<script>alert('" + trinfo.strException + "')</script>");
                return;
            }
            showAppList();
        }
    }
}
