/*
 * Lets a signed-in user create or edit a purchase application: a header with a title, a list of
 * line items, and attached files, which is then submitted into review. The application id lives in
 * the lbIouid label and every handler reads it from there, so a header must exist (BtAddListClick)
 * before items are added (BtTijiaoClick) or the application is submitted (BtCheckClick).
 * ShowAppList writes the total into lbCount, and BtCheckClick later parses that text back as the
 * amount submitted. On submit, the value from GetCheckDcided picks whether AppCheck records a
 * review pass or an approval pass is written directly, and the shared trinfo field carries each
 * step's error back to the caller.
 */
using System;
using System.Web;
using System.Web.UI.WebControls;
using CG.BLL;
using GARTATRO.Model;
using GARTATRO.BLL;

namespace Web.cg.show.application
{
    public partial class Application : System.Web.UI.Page
    {
        readonly CGCheck CheckBLL = new CGCheck();
        readonly CgClass CgC = new CgClass();
        readonly CGApplication ApplicationBLL = new CGApplication();
        DataSetInfo dsinfo = new DataSetInfo();
        /// <summary>
        /// Holds the result of the last BLL write; AppCheck stores into it so that BtCheckClick can
        /// test StrException after the call returns.
        /// </summary>
        TransitInfo trinfo = new TransitInfo();
        readonly LSPublic LspublicBLL = new LSPublic();
        readonly CGPermissioncCategories CGPermissioncCategoriesBLL = new CGPermissioncCategories();
        /// <summary>
        /// Reloaded from Session["mg"] only in Page_Load on the first request and in BtAddListClick
        /// and BtCheckClick; in every other handler this is a fresh Mg, because the page object is
        /// rebuilt on each request.
        /// </summary>
        Mg mg = new Mg();
        /// <summary>
        /// Filled in BtCheckClick with the checked file names joined by '|', e.g. a.pdf and b.doc
        /// give "a.pdf|b.doc", the same form Show splits apart.
        /// </summary>
        string strFileIsSelected = "";
        /// <summary>
        /// type and role are passed to the check BLL calls and to SendMessageApp0; FileType is
        /// passed to UploadFile to tag uploads.
        /// </summary>
        readonly string type = "申请";
        readonly string role = "申请";
        readonly string FileType = "app";

        protected void Page_Load(object sender, EventArgs e)
        {
            // Runs only on the first request; on postbacks the controls keep their values from
            // view state.
            if (!Page.IsPostBack)
            {
                if (Session["mg"] == null)
                {
                    Response.Redirect("/Default.aspx");
                }
                else
                {
                    mg = (Mg)Session["mg"];
                }


                //若有申请编号则为修改申请，将原有数据放入页面
                if (!string.IsNullOrWhiteSpace(Request.QueryString["iouid"]))
                {
                    // Once the id is stored here, BtAddListClick switches to update mode and the
                    // later handlers can find the application.
                    lbIouid.Text = Request.QueryString["iouid"];
                    Show();
                }

                CgC.SetUnit(ddlUnit);
            }
        }

        void Show()
        {
            // A non-null StrException means the query failed, and the form is left empty.
            dsinfo = ApplicationBLL.SelectApplicationAppIouid(lbIouid.Text);
            if (dsinfo.StrException != null)
            {
                Page.ClientScript.RegisterStartupScript(GetType(), "", "<script>alert('" + dsinfo.StrException + "')</script>");
                return;
            }
            if (dsinfo.Ds.Tables[0].Rows.Count > 0)
            {
                // Only the owner may edit: when staffid differs from the current MgId, a redirect
                // script is written and the response is ended, so the fields below are not filled.
                if (dsinfo.Ds.Tables[0].Rows[0]["staffid"].ToString() != mg.MgId)
                {
                    Response.Write("<script>alert('这不是您的申请。');window.location.href='ApplicationSerch.aspx'</script>");
                    Response.End();
                }
                tbTitle.Text = dsinfo.Ds.Tables[0].Rows[0]["title"].ToString();
                cblFileList.Items.Clear();
                if (!string.IsNullOrWhiteSpace(dsinfo.Ds.Tables[0].Rows[0]["attachment"].ToString()))
                {

                    lbFileNameList.Visible = true;
                    // Attachment names are stored as one '|'-separated string, e.g. "a.pdf|b.doc"
                    // gives two entries, each added checked; if one is unchecked, BtCheckClick
                    // later passes it to DelFile.
                    string[] filelist = dsinfo.Ds.Tables[0].Rows[0]["attachment"].ToString().Trim().Split('|');
                    for (int i = 0; i < filelist.Length; i++)
                    {
                        cblFileList.Items.Add(filelist[i]);
                        cblFileList.Items.FindByValue(filelist[i]).Selected = true;
                    }
                }
            }
        }
        protected void BtUploadClick(object sender, EventArgs e)
        {
            // Uploads under the current application id into the file list control; the list label
            // is shown once any file is listed.
            CgC.UploadFile(FileUpload1, cblFileList, lbIouid.Text, FileType);
            if (cblFileList.Items.Count > 0)
            {
                lbFileNameList.Visible = true;
            }
        }

        protected void Page_Error(object sender, EventArgs e)
        {
            Exception exc = Server.GetLastError();
            // Only request validation errors are handled here: a short message with a back link is
            // written and the error is cleared, so any other exception still goes to normal error
            // handling.
            if (HttpContext.Current.Server.GetLastError() is HttpRequestValidationException)
            {
                HttpContext.Current.Response.Write("请输入合法字符。<a href=\"javascript:history.back(0);\">返回</a>");
                HttpContext.Current.Server.ClearError();

            }
        }

        protected void BtAddListClick(object sender, EventArgs e)
        {
            if (Session["mg"] == null)
            {
                Response.Redirect("/Default.aspx");
            }
            else
            {
                mg = (Mg)Session["mg"];
            }
            if (!string.IsNullOrWhiteSpace(tbTitle.Text))
            {
                // With no id yet, GetCgId supplies one and the header is inserted with the user's
                // id, name, department, the title and the current time; an empty id means none
                // could be issued.
                if (string.IsNullOrWhiteSpace(lbIouid.Text))
                {
                    lbIouid.Text = ApplicationBLL.GetCgId();
                    if(!string.IsNullOrWhiteSpace(lbIouid.Text))
                    {
                        trinfo = ApplicationBLL.InsApplication(lbIouid.Text, mg.MgId, mg.MgName, mg.MgdDep, tbTitle.Text.Trim(), System.DateTime.Now);
                        if (trinfo.StrException != null)
                        {
                            Page.ClientScript.RegisterStartupScript(GetType(), "", "<script>alert('" + trinfo.StrException + "')</script>");
                            return;
                        }
                        ShowAppList();
                    }
                    else{
                        Page.ClientScript.RegisterStartupScript(GetType(), "", "<script>alert('获取编号失败，请第二天再试。')</script>");
                    }
                    
                }
                else
                {
                    // Editing is allowed only while GetState returns one of the three listed
                    // states; otherwise the user is sent back to the search page.
                    if (ApplicationBLL.GetState(lbIouid.Text) != "编辑" && ApplicationBLL.GetState(lbIouid.Text) != "审核未通过" && ApplicationBLL.GetState(lbIouid.Text) != "审批未通过")
                    {
                        Page.ClientScript.RegisterStartupScript(GetType(), "", "<script>alert('申请不是编辑状态。');window.location.href='ApplicationSerch.aspx'</script>");
                        return;
                    }
                    trinfo = ApplicationBLL.UpdateApplication(tbTitle.Text.Trim(), lbIouid.Text);
                    if (trinfo.StrException != null)
                    {
                        Page.ClientScript.RegisterStartupScript(GetType(), "", "<script>alert('" + trinfo.StrException + "')</script>");
                        return;
                    }
                    // A SuccessRows of zero means no header row changed, so the item list is not
                    // redrawn.
                    if (trinfo.SuccessRows > 0)
                    {
                        ShowAppList();
                    }
                    else
                    {
                        Page.ClientScript.RegisterStartupScript(GetType(), "", "<script>alert('提交失败。')</script>");
                    }
                }

                // Reached unless an earlier step returned: the header panel is hidden, the item
                // panel is shown, and the title moves into lbTitle while the input is cleared.
                Literal1.Text = "<script language='javascript'>btnclose();</script>";
                pnApp.Visible = false;
                pnList.Visible = true;

                lbTitle.Text = tbTitle.Text.Trim();
                tbTitle.Text = string.Empty;
            }
            else
            {
                Page.ClientScript.RegisterStartupScript(GetType(), "", "<script>alert('请填写项目名称')</script>");
            }
        }

        protected void BtTijiaoClick(object sender, EventArgs e)
        {
            // "--" is the placeholder value of the unit list, so a real unit must be picked.
            if (ddlUnit.SelectedValue == "--")
            {
                Page.ClientScript.RegisterStartupScript(GetType(), "", "<script>alert('请选择计量单位。')</script>");
                return;
            }
            decimal dNumber;
            decimal dPrice;
            try
            {
                // Both values are parsed with the culture from mg.Cu(); any failure, including
                // empty text, lands in the catch and stops the insert.
                dNumber = Convert.ToDecimal(tbNumber.Text.Trim(), mg.Cu());
                dPrice = Convert.ToDecimal(tbPrice.Text.Trim(), mg.Cu());
            }
            catch
            {
                Page.ClientScript.RegisterStartupScript(GetType(), "", "<script>alert('单价和数量请填入数字。')</script>");
                return;
            }

            // Items are inserted only once a header id exists; on success the inputs and the unit
            // choice are reset and the list and total are redrawn.
            if (!string.IsNullOrWhiteSpace(lbIouid.Text))
            {
                trinfo = ApplicationBLL.InsAppList(lbIouid.Text, tbProject.Text.Trim(), dNumber, dPrice, ddlUnit.Text, tbUser.Text.Trim());


                if (trinfo.StrException != null)
                {
                    Page.ClientScript.RegisterStartupScript(GetType(), "", "<script>alert('" + trinfo.StrException + "')</script>");
                    return;
                }
                tbProject.Text = "";
                tbNumber.Text = "";
                tbPrice.Text = "";
                tbUser.Text = "";
                ddlUnit.SelectedValue = "--";
                ShowAppList();
            }
        }

        void ShowAppList()
        {

            if (!string.IsNullOrWhiteSpace(lbIouid.Text))
            {
                // GetPlanSum returns the application's total; a total of 0 hides btCheck, so an
                // application with no amount cannot be submitted from this page.
                decimal dCount = ApplicationBLL.GetPlanSum(lbIouid.Text);
                if (dCount > 0)
                {
                    btCheck.Visible = true;
                }
                else
                {
                    btCheck.Visible = false;
                }
                // BtCheckClick parses this text with the same culture, so both sides must use the
                // same format; the same text is passed to NumtoChinese for lbNumChinese.
                lbCount.Text = dCount.ToString(mg.Cu());
                lbNumChinese.Text = LspublicBLL.NumtoChinese(lbCount.Text);
                gvList.DataSource = ApplicationBLL.SelectAppList(lbIouid.Text);
                gvList.DataBind();
            }
        }

        protected void BtCheckClick(object sender, EventArgs e)
        {
            if (Session["mg"] == null)
            {
                Response.Redirect("/Default.aspx");
            }
            else
            {
                mg = (Mg)Session["mg"];
            }
            // A file still in the picker is uploaded only when nothing is listed yet, so the
            // submit button can also carry a single attachment.
            if (!string.IsNullOrWhiteSpace(FileUpload1.FileName) && cblFileList.Items.Count == 0)
            {
                CgC.UploadFile(FileUpload1, cblFileList, lbIouid.Text, FileType);
            }
            if (cblFileList.Items.Count > 0)
            {
                // Checked names are kept for the header and unchecked ones are passed to DelFile;
                // e.g. a.pdf checked and b.doc unchecked keep "a.pdf" and delete b.doc.
                for (int i = 0; i < cblFileList.Items.Count; i++)
                {
                    if (cblFileList.Items[i].Selected)
                    {
                        strFileIsSelected = strFileIsSelected + cblFileList.Items[i].Text + "|";
                    }
                    else
                    {
                        CgC.DelFile(lbIouid.Text, cblFileList.Items[i].Text);
                    }
                }
                strFileIsSelected = strFileIsSelected.TrimEnd(new char[] { '|' });
            }

            // The amount comes from the label text set by ShowAppList, not from a fresh query.
            decimal dCount = Convert.ToDecimal(lbCount.Text, mg.Cu());
            if (dCount > 0)
            {
                //提交申请表
                trinfo = ApplicationBLL.UpdateApplication(lbIouid.Text, dCount, strFileIsSelected);
                if (trinfo.StrException != null)
                {
                    Page.ClientScript.RegisterStartupScript(GetType(), "", "<script>alert('" + trinfo.StrException + "')</script>");
                    return;
                }

                //申请提交直接审批，由最后审批的人决定是否需要流转到下一个人
                string dcided = CheckBLL.GetCheckDcided(lbIouid.Text, role, mg.MgId);
                // An empty value skips both review steps, so the application is only updated and
                // the message sent.
                if (dcided != String.Empty)
                {
                    string strDepartment = ApplicationBLL.GetDepartment(lbIouid.Text);
                    if (strDepartment != string.Empty)
                    {
                        switch (dcided)
                        {
                            case "待审核":
                                // AppCheck writes its result into trinfo and shows its own alerts,
                                // so only the return is needed here.
                                AppCheck(lbIouid.Text, strDepartment, mg.MgId, dCount);
                                if (trinfo.StrException != null)
                                {
                                    return;
                                }
                                break;
                            case "待审批":
                                trinfo = ApplicationBLL.UpdateAppCheck1(lbIouid.Text, mg.MgId, "审批通过", "");
                                if (trinfo.StrException != null)
                                {
                                    Page.ClientScript.RegisterStartupScript(GetType(), "", "<script>alert('" + trinfo.StrException + "')</script>");
                                    return;
                                }
                                break;
                        }
                    }
                }
                CgC.SendMessageApp(lbIouid.Text);
                // Users that ExistStaff finds under this category go to the processing page; all
                // others go to the search page.
                if (CGPermissioncCategoriesBLL.ExistStaff(mg.MgId,"采购"))
                {
                    Response.Redirect("/cg/show/AppProcessing.aspx");
                }
                else
                {
                    Response.Redirect("ApplicationSerch.aspx");
                }
                
            }
            else
            {
                Page.ClientScript.RegisterStartupScript(GetType(), "", "<script>alert('采购预估金额须大于0。')</script>");
            }
        }

        protected void GvListRowDeleting(object sender, GridViewDeleteEventArgs e)
        {
            // The text of cell 0 is used as the item key for DelAppList; GvListRowCreated hides
            // that column from display.
            trinfo = ApplicationBLL.DelAppList(gvList.Rows[e.RowIndex].Cells[0].Text);
            if (trinfo.StrException != null)
            {
                Page.ClientScript.RegisterStartupScript(GetType(), "", "<script>alert('" + trinfo.StrException + "')</script>");
                return;
            }
            ShowAppList();
        }

        protected void GvListRowCreated(object sender, GridViewRowEventArgs e)
        {
            e.Row.Cells[0].Visible = false;
            e.Row.Style.Add("word-break", "overflow-wrap");
            // Integer division splits 100% evenly, e.g. 7 cells give 14% each (98% in all); the
            // hidden cell 0 is counted too.
            int cellWidth = 100 / e.Row.Cells.Count;
            for (int i = 0; i < e.Row.Cells.Count; i++)
            {
                e.Row.Cells[i].Attributes.Add("style", "width:" + cellWidth.ToString(mg.Cu()) + "%");
            }
        }

        protected void BtAddClick(object sender, EventArgs e)
        {
            // Emits a script that calls the client function doSubmit2 when the page renders.
            Literal1.Text = "<script language='javascript'>doSubmit2();</script>";
        }

        #region 审核处理
        void AppCheck(string strAppiouid, string strDepartmetn, string strCheckerid, decimal dCount)
        {
            // Records a review pass by the current checker for this application, role, department
            // and type.
            trinfo = CheckBLL.Up(strAppiouid, strCheckerid, "审核通过", "", role, strDepartmetn, type);
            if (trinfo.StrException != null)
            {
                Page.ClientScript.RegisterStartupScript(GetType(), "", "<script>alert('" + trinfo.StrException + "')</script>");
                return;
            }
            // When GetChecker returns the current checker's id, the application is marked passed
            // and Sqgl runs with the amount, and any non-empty text it returns is shown as an
            // alert; otherwise the application is set to the in-review state and SendMessageApp0
            // is called with the pending-review state.
            if (CheckBLL.GetChecker(strAppiouid, role) == strCheckerid)
            {
                trinfo = ApplicationBLL.UpdateApplicationIouid(strAppiouid, "审核通过");
                if (trinfo.StrException != null)
                {
                    Page.ClientScript.RegisterStartupScript(GetType(), "", "<script>alert('" + trinfo.StrException + "')</script>");
                    return;
                }
                string strCG = ApplicationBLL.Sqgl(strAppiouid, dCount);
                if (!string.IsNullOrWhiteSpace(strCG))
                {
                    Page.ClientScript.RegisterStartupScript(GetType(), "", "<script>alert('" + strCG + "')</script>");
                    return;
                }
            }
            else
            {
                trinfo = ApplicationBLL.UpdateApplicationIouid(strAppiouid, "审核中");
                if (trinfo.StrException != null)
                {
                    Page.ClientScript.RegisterStartupScript(GetType(), "", "<script>alert('" + trinfo.StrException + "')</script>");
                    return;
                }
                CgC.SendMessageApp0(strAppiouid, type, "待审核");
            }

        }
        #endregion

    }
}
