/*
 * Runs a Web Forms page where finance staff give money quotas to departments and take back unused
 * ones, showing a filtered list of records and the current balance. Each handler that needs the
 * user reads it from the session into `mg` first. Other handlers use the default `Mg` instance
 * that the field starts with. Adding a quota inserts a record with the entered amount. Taking one
 * back inserts a record with the negated amount and then marks the original record "完成". Both
 * paths then rebind the grid through `ShowList` and refresh `LbBalance`. An attachment's file name
 * is held in `LinkButton1.Text` between postbacks, and its first four characters name the storage
 * subfolder under `cg\quota\`.
 */
using System;
using System.Web.UI;
using System.Web.UI.HtmlControls;
using System.Web.UI.WebControls;

namespace Web.cg.show.quota
{
    public class Quota : Page
    {
        protected HtmlHead Head1;
        protected HtmlForm fom;
        protected DropDownList ddlType;
        protected DropDownList ddlState;
        protected DropDownList DdlDepartment;
        protected DropDownList ddlDate;
        protected TextBox date1;
        protected TextBox date2;
        protected TextBox tbApp;
        protected Button btCha;
        protected GridView GridView1;
        protected HtmlGenericControl thisBG;
        protected HtmlGenericControl showMask;
        protected DropDownList DdlAddDepartment;
        protected TextBox TbMoney;
        protected Label LbBalance;
        protected RegularExpressionValidator RegularExpressionValidator20;
        protected TextBox tbNote;
        protected RegularExpressionValidator RegularExpressionValidator28;
        protected FileUpload FileUpload1;
        protected Button btUpload;
        protected Label lbFileNameList;
        protected LinkButton LinkButton1;
        protected Button btDel;
        protected Button btAdd;
        protected Literal Literal1;

        /// <summary>
        /// Business objects and result holders are created fresh for every request; `dsinfo` and
        /// `trinfo` are overwritten by each call that returns a result and checked through
        /// `StrException`.
        /// </summary>
        private readonly CG.BLL.CGQuota CGQuotaBLL = new CG.BLL.CGQuota();

        private readonly CG.BLL.CGPermissioncCategories permissioncategoriesBLL =
            new CG.BLL.CGPermissioncCategories();

        private readonly CG.BLL.CGSystem CgSystemBLL = new CG.BLL.CGSystem();
        private GARTATRO.Model.DataSetInfo dsinfo = new GARTATRO.Model.DataSetInfo();
        private GARTATRO.Model.TransitInfo trinfo = new GARTATRO.Model.TransitInfo();
        private readonly LsClass LsC = new LsClass();
        private readonly CgClass cgClass = new CgClass();
        private GARTATRO.Model.Mg mg = new GARTATRO.Model.Mg();
        /// <summary>
        /// Upper bound of the list's date filter; `ShowList` resets it on every call.
        /// </summary>
        private DateTime planpaydate = DateTime.Now;
        /// <summary>
        /// Lower bound of the date filter, defaulting to 1 January of the current year. It keeps
        /// this value when `ShowList` gets no dates and the period dropdown holds a value its
        /// switch does not match.
        /// </summary>
        private DateTime planpaydate0 = Convert.ToDateTime(DateTime.Now.Year + "-01-01");

        /// <summary>
        ///     页面加载。
        /// </summary>
        /// <param name="sender">引用 Web 服务器控件上引发事件的对象。</param>
        /// <param name="e">包含事件数据的 System.EventArgs 对象。</param>
        protected void Page_Load(object sender, EventArgs e)
        {
            // Setup only on the first request; postbacks rely on control state for the dropdowns
            // and grid.
            if (!Page.IsPostBack)
            {
                if (Session["mg"] == null)
                    Response.Redirect("/Default.aspx");
                mg = (GARTATRO.Model.Mg)Session["mg"];
                DdlDepartment.Items.Clear();

                // Only staff holding the "财务管理" permission see data. Everyone else gets an alert
                // and is sent to the application page.
                if (permissioncategoriesBLL.ExistStaff(mg.MgId, "财务管理"))
                {
                    ShowDepAll();
                    ShowList();
                    LbBalance.Text = CGQuotaBLL.DBalance().ToString(mg.Cu());
                }
                else
                    ClientScript.RegisterStartupScript(GetType(), "",
                        "<script language=javascript>alert('您没有管理权限。');window.location.href='/cg/show/application/Application.aspx'</script>");
            }
        }

        /// <summary>
        ///     加载部门。
        /// </summary>
        private void ShowDepAll()
        {
            // `LsC.SetDep` fills the filter list first, then each finance department row is
            // appended to both the filter and the add-dialog lists.
            LsC.SetDep(DdlDepartment);
            dsinfo = CgSystemBLL.SelectFinance();
            if (dsinfo.StrException == null)
                for (var i = 0; i < dsinfo.Ds.Tables[0].Rows.Count; i++)
                {
                    DdlDepartment.Items.Add(dsinfo.Ds.Tables[0].Rows[i]["department"].ToString());
                    DdlAddDepartment.Items.Add(dsinfo.Ds.Tables[0].Rows[i]["department"].ToString());
                }

            // The "所有" (all) entry is put at the top only when the filter holds more than one
            // department.
            if (DdlDepartment.Items.Count > 1)
            {
                var li = new ListItem {Text = "所有机构", Value = "所有"};
                DdlDepartment.Items.Insert(0, li);
            }
        }

        /// <summary>
        ///     表格选择事件。
        /// </summary>
        /// <param name="sender">引用 Web 服务器控件上引发事件的对象。</param>
        /// <param name="e">包含事件数据的 System.EventArgs 对象。</param>
        protected void GridView1SelectedIndexChanging(object sender, GridViewSelectEventArgs e)
        {
            // Grid select is used as "take back this allocation"; the row's cells are read by
            // position (0 id, 2 amount, 3 department, 4 staff id, 5 staff name).
            if (Session["mg"] == null)
                Response.Redirect("/Default.aspx");
            mg = (GARTATRO.Model.Mg)Session["mg"];
            var strid = GridView1.Rows[e.NewSelectedIndex].Cells[0].Text;
            // Only records still in state "已分配" can be taken back; any other state stops here with
            // an alert.
            if (!string.Equals(CGQuotaBLL.GetState(strid), "已分配", StringComparison.Ordinal))
            {
                ClientScript.RegisterStartupScript(GetType(), "", "<script language=javascript>alert('额度已使用，不可回收')</script>");
                return;
            }

            var strdepament = GridView1.Rows[e.NewSelectedIndex].Cells[3].Text;
            var strstaffid = GridView1.Rows[e.NewSelectedIndex].Cells[4].Text;
            var strstaff = GridView1.Rows[e.NewSelectedIndex].Cells[5].Text;
            decimal intmoney;
            try
            {
                // The amount is negated so the new record reverses the original, e.g. cell text
                // "500.00" gives -500.
                intmoney = decimal.Zero - Convert.ToDecimal(GridView1.Rows[e.NewSelectedIndex].Cells[2].Text,
                               mg.Cu());
            }
            catch
            {
                ClientScript.RegisterStartupScript(GetType(), "",
                    "<script language=javascript>alert('读取额度金额有误，请重新操作。')</script>");
                return;
            }

            // The reversing record is inserted first because its new `RowId` is needed for the
            // note written onto the original.
            trinfo = CGQuotaBLL.InsQuota(strdepament, intmoney, strstaffid, strstaff, "", "收回额度，额度分配ID：" + strid, "",
                "完成", mg.MgId, mg.MgName);
            if (trinfo.StrException != null)
            {
                Page.ClientScript.RegisterStartupScript(GetType(), "",
                    "<script>alert('" + trinfo.StrException + "')</script>");
                return;
            }

            var noteinfo = "回收额度，收回ID为：" + trinfo.RowId;
            // Marks the original allocation "完成" so it can no longer be selected for take-back.
            trinfo = CGQuotaBLL.UpdateQuota(strid, "完成", noteinfo);
            if (trinfo.StrException != null)
            {
                Page.ClientScript.RegisterStartupScript(GetType(), "",
                    "<script>alert('" + trinfo.StrException + "')</script>");
                return;
            }

            // Resets the type filter to all so the new reversing record appears in the refreshed
            // list.
            ddlType.Text = "所有";
            ShowList();
            LbBalance.Text = CGQuotaBLL.DBalance().ToString();
        }

        /// <summary>
        ///     绑定行数据。
        /// </summary>
        /// <param name="sender">引用 Web 服务器控件上引发事件的对象。</param>
        /// <param name="e">包含事件数据的 System.Web.UI.WebControls.GridViewRowEventArgs 对象。</param>
        protected void GridView1RowDataBound(object sender, GridViewRowEventArgs e)
        {
            // Shows the row's take-back link only when the row's status column (cell 9) reads
            // "已分配". This matches the check the select handler repeats on the server.
            var lkbdel = (LinkButton)e.Row.FindControl("LinkButton1");
            if (lkbdel != null)
            {
                if (string.Equals(e.Row.Cells[9].Text, "已分配", StringComparison.Ordinal))
                    lkbdel.Visible = true;
                else
                    lkbdel.Visible = false;
            }
        }

        /// <summary>
        ///     添加额度。
        /// </summary>
        /// <param name="sender">引用 Web 服务器控件上引发事件的对象。</param>
        /// <param name="e">包含事件数据的 System.EventArgs 对象。</param>
        protected void BtAddClick(object sender, EventArgs e)
        {
            if (Session["mg"] == null)
                Response.Redirect("/Default.aspx");
            mg = (GARTATRO.Model.Mg)Session["mg"];

            string filename;
            // A file chosen in the add dialog is uploaded now. Otherwise the name from an earlier
            // `BtUploadClick`, kept in `LinkButton1.Text`, is used.
            if (!string.IsNullOrWhiteSpace(FileUpload1.FileName))
                filename = cgClass.UploadFileQuota(FileUpload1, "quota");
            else
                filename = LinkButton1.Text;
            // A blank amount is stored as 0; non-numeric text aborts with an alert before anything
            // is written.
            decimal intMoney = 0;
            if (!string.IsNullOrWhiteSpace(TbMoney.Text))
            {
                try
                {
                    intMoney = Convert.ToDecimal(TbMoney.Text.Trim(), mg.Cu());
                }
                catch
                {
                    Page.ClientScript.RegisterStartupScript(GetType(), "",
                        "<script>alert('输入的价格不是数字')</script>");
                    return;
                }
            }

            trinfo = CGQuotaBLL.InsQuota(DdlAddDepartment.Text, intMoney, "", "", "", tbNote.Text.Trim(), filename,
                "完成", mg.MgId, mg.MgName);
            if (trinfo.StrException != null)
            {
                Page.ClientScript.RegisterStartupScript(GetType(), "",
                    "<script>alert('" + trinfo.StrException + "')</script>");
                return;
            }

            // After a successful insert the dialog inputs and attachment are cleared. Then
            // `Literal1` emits a call to the client-side `btnclose` function.
            ddlType.Text = "所有";
            TbMoney.Text = string.Empty;
            tbNote.Text = string.Empty;
            LinkButton1.Text = string.Empty;
            lbFileNameList.Visible = false;
            ShowList();
            LbBalance.Text = CGQuotaBLL.DBalance().ToString(mg.Cu());
            Literal1.Text = "<script language='javascript'>btnclose();</script>";
        }

        /// <summary>
        ///     上传文件。
        /// </summary>
        /// <param name="sender">引用 Web 服务器控件上引发事件的对象。</param>
        /// <param name="e">包含事件数据的 System.EventArgs 对象。</param>
        protected void BtUploadClick(object sender, EventArgs e)
        {
            // The returned file name becomes the link text; an empty result hides the delete
            // button and leaves the file label as it was.
            LinkButton1.Text = cgClass.UploadFileQuota(FileUpload1, "quota");
            if (string.IsNullOrWhiteSpace(LinkButton1.Text))
                btDel.Visible = false;
            else
            {
                btDel.Visible = true;
                lbFileNameList.Visible = true;
            }

            // Re-runs the client-side `doSubmit2` function after the postback.
            Literal1.Text = "<script language='javascript'>doSubmit2();</script>";
        }

        /// <summary>
        ///     查询。
        /// </summary>
        /// <param name="sender">引用 Web 服务器控件上引发事件的对象。</param>
        /// <param name="e">包含事件数据的 System.EventArgs 对象。</param>
        protected void BtChaClick(object sender, EventArgs e)
        {
            ShowList();
        }

        /// <summary>
        ///     查询额度分配记录。
        /// </summary>
        private void ShowList()
        {
            // Explicit dates take priority over the period dropdown. If either text fails to
            // parse, both bounds fall back to 1 January of this year through now.
            if (!string.IsNullOrWhiteSpace(date1.Text) && !string.IsNullOrWhiteSpace(date2.Text))
            {
                try
                {
                    planpaydate0 = Convert.ToDateTime(date1.Text.Trim(), mg.Cu());
                    planpaydate = Convert.ToDateTime(date2.Text.Trim(), mg.Cu());
                }
                catch
                {
                    planpaydate0 =
                        Convert.ToDateTime(DateTime.Now.Year.ToString(mg.Cu()) + "-01-01", mg.Cu());
                    planpaydate = DateTime.Now;
                }
            }
            else
            {
                planpaydate = DateTime.Now;
                // Period choices count back from now. "近三个月" on 15 May gives 15 February to 15
                // May, and "所有" starts at 1900-01-01.
                switch (ddlDate.Text)
                {
                    case "近一个月":
                        planpaydate0 = DateTime.Now.AddMonths(-1);
                        break;
                    case "近三个月":
                        planpaydate0 = DateTime.Now.AddMonths(-3);
                        break;
                    case "近半年":
                        planpaydate0 = DateTime.Now.AddMonths(-6);
                        break;
                    case "近一年":
                        planpaydate0 = DateTime.Now.AddMonths(-12);
                        break;
                    case "所有":
                        planpaydate0 = Convert.ToDateTime("1900-01-01", mg.Cu());
                        break;
                }
            }

            // Filters by the values of the type and state dropdowns, the department text, the two
            // dates, and the trimmed applicant text.
            dsinfo = CGQuotaBLL.SelectQuota(ddlType.SelectedItem.Value, ddlState.SelectedItem.Value,
                DdlDepartment.Text, planpaydate0, planpaydate, tbApp.Text.Trim());
            if (dsinfo.StrException != null)
            {
                Page.ClientScript.RegisterStartupScript(GetType(), "",
                    "<script>alert('" + dsinfo.StrException + "')</script>");
                return;
            }

            GridView1.DataSource = dsinfo.Ds;
            GridView1.DataBind();
            // The grid is still bound when empty; the alert only tells the user nothing matched.
            if (GridView1.Rows.Count == 0)
                ClientScript.RegisterStartupScript(GetType(), "", "<script language=javascript>alert('未查到记录。')</script>");
        }

        /// <summary>
        ///     删除文件。
        /// </summary>
        /// <param name="sender">引用 Web 服务器控件上引发事件的对象。</param>
        /// <param name="e">包含事件数据的 System.EventArgs 对象。</param>
        protected void BtDelClick(object sender, EventArgs e)
        {
            // Deletes the stored file from `cg\quota\` plus the name's first four characters,
            // which requires a name at least four characters long, then clears the attachment
            // display.
            LsC.DelFile("cg\\quota\\" + LinkButton1.Text.Substring(0, 4), LinkButton1.Text);
            lbFileNameList.Visible = false;
            LinkButton1.Text = "";
            btDel.Visible = false;
        }

        /// <summary>
        ///     下载文件（总额度）。
        /// </summary>
        /// <param name="sender">引用 Web 服务器控件上引发事件的对象。</param>
        /// <param name="e">包含事件数据的 System.EventArgs 对象。</param>
        protected void LinkButton1Click(object sender, EventArgs e)
        {
            // Names longer than four characters are served from their subfolder. Names ending in
            // "pdf" (any case) open through `OpenPDF`, and all others go through `DownFile`.
            if (LinkButton1.Text.Length > 4)
                if (string.Equals(LinkButton1.Text.Substring(LinkButton1.Text.Length - 3).ToLower(mg.Cu()),
                    "pdf", StringComparison.Ordinal))
                    LsC.OpenPDF("cg\\quota\\" + LinkButton1.Text.Substring(0, 4) + "\\", LinkButton1.Text, Page);
                else
                    LsC.DownFile("cg\\quota\\" + LinkButton1.Text.Substring(0, 4) + "\\", LinkButton1.Text, Page);
        }

        /// <summary>
        ///     下载文件（单额度分配）。
        /// </summary>
        /// <param name="sender">引用 Web 服务器控件上引发事件的对象。</param>
        /// <param name="e">包含事件数据的 System.EventArgs 对象。</param>
        protected void GridView1RowDeleting(object sender, GridViewDeleteEventArgs e)
        {
            // The grid's delete command is used only to download the row's attachment named by
            // `LinkButton2`; no record is removed.
            var LinkButton2 = (LinkButton)GridView1.Rows[e.RowIndex].FindControl("LinkButton2");
            if (LinkButton2 != null && LinkButton2.Text.Length > 4)
                LsC.DownFile("cg\\quota\\" + LinkButton2.Text.Substring(0, 4) + "\\", LinkButton2.Text, Page);
        }

        protected void GridView1RowCreated(object sender, GridViewRowEventArgs e)
        {
            e.Row.Style.Add("word-break", "overflow-wrap");
            // Integer division gives each cell an equal whole-percent width; with 7 cells each
            // gets 14%, leaving 2% unassigned.
            var colSize = 100 / e.Row.Cells.Count;
            for (var i = 0; i < e.Row.Cells.Count; i++)
                e.Row.Cells[i].Attributes.Add("style", $"width:{colSize.ToString(mg.Cu())}%");
        }
    }
}
