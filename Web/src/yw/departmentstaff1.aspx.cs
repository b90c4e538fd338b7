/*
 * Manages staff records on a single page: it searches staff by name, department and department
 * category into a paged grid, and lets the user add a person, edit a selected person and their
 * password, export the current search to an Excel download, or open a print view. Page_Load uses
 * the session's mg object and its category permissions to decide which category lists, department
 * lists and post options are offered. On a first request it can restore a search from the query
 * string. viewList is the one path that queries and binds the grid, and the search, add and edit
 * handlers all end in it. Page fields are rebuilt on every request, so filters travel through the
 * query string of paging links and through the search controls on postback.
 */
using GARTATRO.Model;
using System;
using System.Data;
using System.IO;
using System.Text;
using System.Web;
using System.Web.UI;
using System.Web.UI.WebControls;

namespace Web.yw
{
    public partial class departmentstaff1 : System.Web.UI.Page
    {
        /// <summary>
        /// Used by add and edit to turn the staff id box and the password box into the password
        /// string passed to insstaff or updatestaff.
        /// </summary>
        private password psd = new password();
        private GZ.BLL.GZ_Permission gz_permissionBLL = new GZ.BLL.GZ_Permission();
        private GARTATRO.BLL.LS_Departmentandpost departBLL = new GARTATRO.BLL.LS_Departmentandpost();
        private lspublic lspub = new lspublic();
        private GARTATRO.BLL.LS_Staff staffBLL = new GARTATRO.BLL.LS_Staff();
        private GARTATRO.BLL.LS_Departmentandpost DepartmentandPostBLL = new GARTATRO.BLL.LS_Departmentandpost();
        /// <summary>
        /// Shared result holder that every query overwrites, so each handler checks strException
        /// and reads ds or dsrowscount right after its own call.
        /// </summary>
        private datasetinfo dsinfo = new datasetinfo();
        /// <summary>
        /// Result of insert and update calls. A set strException means failure, rowscount above
        /// zero is reported as a duplicate login name or staff id, and rowsnum is the count shown
        /// as rows added or changed.
        /// </summary>
        private transitinfo trinfo = new transitinfo();
        private GARTATRO.BLL.LS_xls xlsBLL = new GARTATRO.BLL.LS_xls();
        private GARTATRO.BLL.LS_Allowpaging Allowpages = new GARTATRO.BLL.LS_Allowpaging();
        private GARTATRO.Model.mg mg = new GARTATRO.Model.mg();
        /// <summary>
        /// Holds the most recent DataSet, used by the export and by loading a row into the edit
        /// form.
        /// </summary>
        private DataSet ds = new DataSet();

        /// <summary>
        /// 变量，一页显示的记录数，初始化为10。
        /// </summary>
        private int Record_Per_Page = 10;

        /// <summary>
        /// 变量，第几页，初始化为 0。 
        /// </summary>
        private int nPage = 0;

        /// <summary>
        /// 变量，查询人名。
        /// </summary>
        private string strStaff;

        /// <summary>
        /// 变量，页面名。
        /// </summary>
        private string strPageName;

        /// <summary>
        /// 变量，单位名称。
        /// </summary>
        private string strDepartment;

        /// <summary>
        /// 程序从这里开始。
        /// </summary>
        protected void Page_Load(object sender, System.EventArgs e)
        {
            // Cleared on every request, and only viewList writes a new count, so it stays empty on
            // postbacks that do not requery.
            lbRowscountview.Text = "";
            if (!this.Page.IsPostBack)
            {
                // Without a session mg object the request goes back to the start page, and
                // Response.Redirect ends the request there.
                if (Session["mg"] == null)
                    Response.Redirect("../default.aspx");
                mg = (GARTATRO.Model.mg)Session["mg"];
                // The same permission query runs with mg.mgid here and in
                // GridView1_SelectedIndexChanging. A non-empty first table unlocks the category
                // dropdowns and the third post option.
                dsinfo = gz_permissionBLL.selectpermission_Industry(mg.mgid);
                if (dsinfo.strException != null)
                {
                    this.Page.ClientScript.RegisterStartupScript(this.GetType(), "", "<script>alert('" + dsinfo.strException + "')</script>");
                    return;
                }
                // All three category dropdowns bind to the same table. Each department list is
                // then built from its dropdown's first category, because a bound DropDownList
                // reports its first item as selected.
                if (dsinfo.ds.Tables[0].Rows.Count > 0)
                {
                    DataTable dt = new DataTable();
                    dt = dsinfo.ds.Tables[0];
                    Panel4.Visible = true;
                    ddlAddPost.Items.Clear();
                    ddlAddPost.Items.Add("无");
                    ddlAddPost.Items.Add("单位查看");
                    ddlAddPost.Items.Add("单位管理");

                    ddlEditPost.Items.Clear();
                    ddlEditPost.Items.Add("无");
                    ddlEditPost.Items.Add("单位查看");
                    ddlEditPost.Items.Add("单位管理");

                    ddlIndustry.DataSource = dt;
                    ddlIndustry.DataTextField = "单位类别";
                    ddlIndustry.DataBind();
                    viewDepartment();

                    ddlAddIndustry.DataSource = dt;
                    ddlAddIndustry.DataTextField = "单位类别";
                    ddlAddIndustry.DataBind();
                    viewDepartmentAdd();

                    ddlEditIndustry.DataSource = dt;
                    ddlEditIndustry.DataTextField = "单位类别";
                    ddlEditIndustry.DataBind();
                    viewDepartmentEdit();
                }
                else
                {
                    // Without category rows, every list holds only the session's own category and
                    // department, the staff id box is locked for edits, and the post lists stop at
                    // "单位查看".
                    Panel4.Visible = false;
                    tbEditStaffId.Enabled = false;
                    ddlIndustry.Items.Add(mg.mgind);
                    ddlAddIndustry.Items.Add(mg.mgind);
                    ddlEditIndustry.Items.Add(mg.mgind);
                    ddlDepartment.Items.Add(mg.mgdep);
                    ddlEditDepartment.Items.Add(mg.mgdep);
                    ddlAddDepartment.Items.Add(mg.mgdep);
                    ddlAddPost.Items.Clear();
                    ddlAddPost.Items.Add("无");
                    ddlAddPost.Items.Add("单位查看");
                    ddlEditPost.Items.Clear();
                    ddlEditPost.Items.Add("无");
                    ddlEditPost.Items.Add("单位查看");
                }
                // Convert.ToInt32 turns a missing Page parameter into 0, so a plain first visit
                // skips the restore and runs no staff query until a search is submitted.
                nPage = System.Convert.ToInt32(Request.QueryString["Page"]);
                if (nPage > 0)
                {
                    strStaff = Server.UrlDecode(Request.QueryString["key"]);
                    strDepartment = Server.UrlDecode(Request.QueryString["dep"]);
                    string strIndustry = Server.UrlDecode(Request.QueryString["ind"]);
                    // The category is applied before the department so that viewDepartment
                    // rebuilds ddlDepartment for that category first. An unknown category is
                    // ignored and the first one stays selected.
                    if (Panel4.Visible && strIndustry != null && ddlIndustry.Items.FindByText(strIndustry) != null)
                    {
                        ddlIndustry.Text = strIndustry;
                        viewDepartment();
                    }

                    // Example: ?Page=2&Record_Per_Page=20 gives 20 rows per page. Without that
                    // parameter the size stays 10.
                    Record_Per_Page = 10;
                    if (Request.QueryString["Record_Per_Page"] != null)
                        Record_Per_Page = System.Convert.ToInt32(Request.QueryString["Record_Per_Page"]);

                    // viewList reads the search box and ddlDepartment rather than these fields, so
                    // the restored values must reach the controls before it runs. A department
                    // missing from the rebuilt list falls back to "所有".
                    tbNum.Text = Record_Per_Page.ToString();
                    tbStaff.Text = strStaff;
                    if (ddlDepartment.Items.FindByText(strDepartment) != null)
                        ddlDepartment.Text = strDepartment;
                    else
                        ddlDepartment.Text = "所有";
                    viewList();
                }
            }
            else
            {
                // Page fields start fresh on each request, so postbacks reload them from the
                // controls. Empty or non-numeric text in tbNum makes Convert.ToInt32 throw here.
                Record_Per_Page = System.Convert.ToInt32(tbNum.Text.Trim());
                strStaff = tbStaff.Text.Trim();
                strDepartment = ddlDepartment.Text.Trim();
            }
        }

        /// <summary>
        /// 查看所有单位。
        /// </summary>
        private void viewDepartment()
        {
            // When the category is "所有" the query is skipped and the list holds only "所有".
            // Otherwise the category's departments come first and "所有" is appended as the last
            // item.
            ddlDepartment.Items.Clear();
            //判断部门，非省属用户，则不查询所有单位
            if (ddlIndustry.Text != "所有")
            {
                dsinfo = departBLL.selectdepartment(ddlIndustry.Text);
                ddlDepartment.DataSource = dsinfo.ds.Tables[0];
                ddlDepartment.DataTextField = "department";
                ddlDepartment.DataBind();
            }
            ddlDepartment.Items.Add("所有");
        }

        /// <summary>
        /// 查看所有单位。
        /// </summary>
        private void viewDepartmentAdd()
        {
            // Unlike the search list, no "所有" entry is added here, so only departments returned
            // for the chosen category can be picked for a new record.
            ddlAddDepartment.Items.Clear();
            dsinfo = departBLL.selectdepartment(ddlAddIndustry.Text);
            ddlAddDepartment.DataSource = dsinfo.ds.Tables[0];
            ddlAddDepartment.DataTextField = "department";
            ddlAddDepartment.DataBind();
        }

        /// <summary>
        /// 查看所有单位。
        /// </summary>
        private void viewDepartmentEdit()
        {
            // Rebuilt from scratch on each call, which drops any selection.
            // GridView1_SelectedIndexChanging matches a stored department against whatever list
            // this call last built.
            ddlEditDepartment.Items.Clear();
            dsinfo = departBLL.selectdepartment(ddlEditIndustry.Text);
            ddlEditDepartment.DataSource = dsinfo.ds.Tables[0];
            ddlEditDepartment.DataTextField = "department";
            ddlEditDepartment.DataBind();
        }

        /// <summary>
        /// 单击查询确定键。
        /// </summary>
        protected void tijiao_Click(object sender, System.EventArgs e)
        {
            // A negative page tells viewList to start at page 0 instead of reusing the Page value
            // still in the URL, so a new search opens on its first page.
            nPage = -1;
            viewList();
        }

        /// <summary>
        /// 设置GridView的事件属性。
        /// </summary>
        protected void GridView1_RowDataBound(Object sender, GridViewRowEventArgs e)
        {
            if (e.Row.RowType == DataControlRowType.DataRow)
            {
                // Header and footer rows are skipped. The previous background is kept in the
                // browser-side variable c and restored on mouseout.
                e.Row.Attributes.Add("onmouseover", "c=this.style.backgroundColor;this.style.backgroundColor='#99CCFF'");
                e.Row.Attributes.Add("onmouseout", "this.style.backgroundColor=c");
            }
        }

        /// <summary>
        /// 单击修改确定按钮。
        /// </summary>
        protected void Button2_Click(object sender, System.EventArgs e)
        {
            int pwdissuccess = 0;

            // lbEditId holds the record id filled in by GridView1_SelectedIndexChanging, and it
            // must contain a number or Convert.ToInt32 throws.
            int nId = System.Convert.ToInt32(lbEditId.Text);
            string strStaffId = tbEditStaffId.Text.Trim();
            string strLogin = tbEditLoginName.Text.Trim();
            string strStaffName = tbEditStaffName.Text.Trim();
            strDepartment = ddlEditDepartment.Text.Trim();
            string strPost = ddlEditPost.Text.Trim();
            string strTel = tbEditTel.Text.Trim();
            string strEmail = tbEditEmail.Text.Trim();
            string strZhuangtai = ddlEditZhuangtai.Text.Trim();
            string strLoginSelect = ddlEditLoginSelect.Text.Trim();

            // An empty password box leaves the password untouched. Otherwise the password is
            // written by its own updatestaff overload before the other fields, and that change
            // stays even if the later field update reports an exception or a clash.
            if (tbEditPassword.Text.Trim() != "")
            {
                // The stored value is derived from the staff id box as well as the password, so it
                // uses the id as submitted in this edit.
                string strpwd = psd.strPassword(strStaffId, tbEditPassword.Text.Trim());


                trinfo = staffBLL.updatestaff(nId, strpwd);
                if (trinfo.strException != null)
                {
                    this.Page.ClientScript.RegisterStartupScript(this.GetType(), "", "<script>alert('" + trinfo.strException + "')</script>");
                    return;
                }
                // pwdissuccess only chooses which success message follows the field update.
                if (trinfo.rowsnum > 0)
                    pwdissuccess = 1;
                tbEditPassword.Text = "";
            }
            // The category comes straight from ddlEditIndustry. Its change handler rebuilds
            // ddlEditDepartment, which keeps department and category consistent.
            trinfo = staffBLL.updatestaff(nId, strStaffId, strLogin, strStaffName, strDepartment, ddlEditIndustry.Text, strPost, strTel, strEmail, strZhuangtai, strLoginSelect);
            if (trinfo.strException != null)
            {
                this.Page.ClientScript.RegisterStartupScript(this.GetType(), "", "<script>alert('" + trinfo.strException + "')</script>");
            }
            else if (trinfo.rowscount > 0)
            {
                // A rowscount above zero is treated as a clash of login name or staff id with
                // another record, and the edit panel stays open so the input can be corrected.
                this.Page.ClientScript.RegisterStartupScript(this.GetType(), "", "<script>alert('登录名已经存在或与人员编号重名，不能重复添加。')</script>");
            }
            else
            {
                // Only a call without exception or clash closes the edit panel. The grid is then
                // requeried on the current page.
                Panel2.Visible = false;
                Panel3.Visible = true;
                if (trinfo.rowsnum > 0)
                {
                    if (pwdissuccess == 1)
                        this.Page.ClientScript.RegisterStartupScript(this.GetType(), "", "<script>alert('人员信息及密码修改成功。')</script>");
                    else
                        this.Page.ClientScript.RegisterStartupScript(this.GetType(), "", "<script>alert('人员信息修改成功。')</script>");
                }
                else
                    this.Page.ClientScript.RegisterStartupScript(this.GetType(), "", "<script>alert('修改失败。')</script>");
                viewList();
            }
        }

        /// <summary>
        /// 单击添加确定按钮。
        /// 需要用到password类。
        /// </summary>
        protected void btAdd_Click(object sender, System.EventArgs e)
        {
            //从添加界面读取文本数据。
            string strStaffId = tbAddStaffId.Text.Trim();
            string strLogin = tbAddLoginName.Text.Trim();
            // This local strStaff hides the search field of the same name. The grid filter is
            // unaffected because viewList reads tbStaff directly.
            string strStaff = tbAddStaffName.Text.Trim();
            // strDepartment is overwritten with the chosen department, but viewList resets it from
            // ddlDepartment before querying.
            strDepartment = ddlAddDepartment.Text.Trim();
            string strPost = ddlAddPost.Text.Trim();
            string strTel = tbAddTel.Text.Trim();
            string strEmail = tbAddEmail.Text.Trim();

            //对密码进行加密。
            string strpwd = psd.strPassword(strStaffId, tbAddPassword.Text.Trim());

            //向数据库中添加信息。     
            trinfo = staffBLL.insstaff(strStaffId, strLogin, strpwd, strStaff, strDepartment, ddlAddIndustry.Text, strPost, strTel, strEmail);
            //出错返回。
            if (trinfo.strException != null)
            {
                this.Page.ClientScript.RegisterStartupScript(this.GetType(), "", "<script>alert('" + trinfo.strException + "')</script>");
            }
            else if (trinfo.rowscount > 0)
            {
                // Same convention as editing: a rowscount above zero means the login name or staff
                // id is already taken, and the form keeps its input.
                this.Page.ClientScript.RegisterStartupScript(this.GetType(), "", "<script>alert('登录名或人员编号已经存在。不能重复添加。')</script>");
            }
            //如果添加成功，则显示提示信息，并将文本框内容清空。
            else
            {
                if (trinfo.rowsnum > 0)
                {
                    // The count is spliced between JavaScript string pieces, so a rowsnum of 1
                    // puts 1 in the middle of the alert text.
                    this.Page.ClientScript.RegisterStartupScript(this.GetType(), "", "<script>alert('添加成功，共添加 '+'" + trinfo.rowsnum.ToString() + "'+' 行。')</script>");
                    // Boxes are cleared only when rows were inserted. The department, category and
                    // post dropdowns keep their selections for the next entry.
                    tbAddStaffId.Text = "";
                    tbAddLoginName.Text = "";
                    tbAddPassword.Text = "";
                    tbAddStaffName.Text = "";
                    tbAddTel.Text = "";
                    tbAddEmail.Text = "";
                }
                else
                    this.Page.ClientScript.RegisterStartupScript(this.GetType(), "", "<script>alert('添加失败。')</script>");
                // Requerying lets the grid and the count include the new person if they match the
                // current search.
                viewList();
            }
        }

        /// <summary>
        /// 导出
        /// </summary>
        protected void btExcel_Click(object sender, System.EventArgs e)
        {
            //从数据库中选择查询
            dsinfo = staffBLL.selectstaff_Department(tbStaff.Text.Trim(), ddlDepartment.Text, ddlIndustry.Text);
            //错误返回
            if (dsinfo.strException != null)
            {
                this.Page.ClientScript.RegisterStartupScript(this.GetType(), "", "<script>alert('" + dsinfo.strException + "')</script>");
                return;
            }
            // The export uses the search box and both dropdowns as they currently stand, not the
            // filters of the last displayed page. The query takes no page size or page number.
            ds = dsinfo.ds;
            //创建文件目录。
            string strPath = lspub.filemappath() + "temp";
            // The temp folder under lspub.filemappath() is created on first use.
            if (!System.IO.Directory.Exists(strPath))
                System.IO.Directory.CreateDirectory(strPath);

            //创建excel文件。
            string xlspath = strPath + "\\" + System.DateTime.Now.ToString("yyyyMMddHHmmss") + new Random().Next(9999) + ".xls";
            // The file name is the current time as yyyyMMddHHmmss plus Random.Next(9999), a value
            // from 0 to 9998. Two exports in the same second get different names only when those
            // numbers differ.
            try
            {
                //写入excel。
                trinfo = xlsBLL.Write_excel(ds, xlspath);
                // Write_excel reports failure through strException. In that case nothing is sent
                // and the page renders normally with the alert.
                if (trinfo.strException != null)
                {
                    this.Page.ClientScript.RegisterStartupScript(this.GetType(), "", "<script>alert('" + trinfo.strException + "')</script>");
                    return;
                }
                //读取excel文件。
                using (FileStream breader = new FileStream(xlspath, FileMode.OpenOrCreate))
                {
                    //文件重定向。以文件附件形式下载到本机。
                    Response.Clear();
                    Response.Buffer = true;
                    Response.Charset = "GB2312";
                    // The download name is URL-encoded as UTF-8 so the Chinese name survives the
                    // header. The body bytes are sent unchanged whatever the GB2312 charset says.
                    Response.AppendHeader("Content-Disposition", "attachment;filename=" + HttpUtility.UrlEncode("人员信息表", System.Text.Encoding.UTF8) + ".xls");//设置输出流为简体中文  
                    Response.ContentEncoding = System.Text.Encoding.GetEncoding("GB2312");
                    Response.ContentType = "application/ms-excel";
                    //读取的二进制。
                    byte[] temp = new byte[breader.Length];
                    breader.Read(temp, 0, (int)breader.Length);
                    Response.BinaryWrite(temp);
                    Response.Flush();
                    // Response.End stops page processing after the bytes are flushed, so no page
                    // markup is appended to the download.
                    Response.End();
                    breader.Close();
                    breader.Dispose();
                }
            }
            catch
            {
                // An exception while writing or sending the file gets this one generic alert.
                this.Page.ClientScript.RegisterStartupScript(this.GetType(), "", "<script>alert('导出失败。')</script>");
            }
        }

        /// <summary>
        /// 打印预览。
        /// </summary>
        protected void btPrintView_Click(object sender, System.EventArgs e)
        {
            // Passes the current filters URL-encoded under the key, dep and ind names that
            // Page_Load reads when restoring a search.
            Response.Redirect("staffprint.aspx?" + "key=" + Server.UrlEncode(tbStaff.Text.Trim())
                + "&dep=" + Server.UrlEncode(ddlDepartment.Text.Trim()) + "&ind=" + Server.UrlEncode(ddlIndustry.Text));
        }


        /// <summary>
        /// 查询并显示所有记录的自定义函数。
        /// </summary>
        private void viewList()
        {
            // Filters always come from the controls, so callers must set tbStaff and ddlDepartment
            // first. The fields are refreshed here for building the paging link.
            strStaff = tbStaff.Text.Trim();
            strDepartment = ddlDepartment.Text;

            // Example: after tijiao_Click nPage is -1 and becomes 0. On any other call the Page
            // parameter is reread, so an add or edit on ?Page=3 redisplays page 3.
            if (nPage < 0)
                nPage = 0;
            else
                nPage = System.Convert.ToInt32(Request.QueryString["Page"]);
            // Only one page of rows comes back in ds. dsrowscount carries the total number of
            // matches, which the label and the pager use.
            dsinfo = staffBLL.selectstaff(Record_Per_Page, nPage, strStaff, strDepartment, ddlIndustry.Text);
            //出错给用户提示。
            if (dsinfo.strException != null)
            {
                this.Page.ClientScript.RegisterStartupScript(this.GetType(), "", "<script>alert('" + dsinfo.strException + "')</script>");
                return;
            }
            lbRowscountview.Text = "共查到 " + dsinfo.dsrowscount.ToString() + " 名人员。";
            // Example: 25 matches at 10 per page builds pager HTML through AllowpageList, while 10
            // or fewer matches clears it.
            if (dsinfo.dsrowscount > Record_Per_Page)
            {
                strPageName = Path.GetFileName(Request.Path);
                // The link query carries the filters, so a pager click arrives in Page_Load's
                // restore branch with the same search.
                string allowpagestr = "key="+ Server.UrlEncode(strStaff) + "&dep=" + Server.UrlEncode(strDepartment) + "&ind=" + Server.UrlEncode(ddlIndustry.Text) + "&";
                GARTATRO.Model.allowpaging pl = new GARTATRO.Model.allowpaging();
                pl = Allowpages.AllowpageList(dsinfo.dsrowscount, Record_Per_Page, nPage, strPageName, allowpagestr);
                allowpage.InnerHtml = pl.strHtml;
            }
            else
            {
                allowpage.InnerHtml = "";
            }
            //DataGrid绑定到相应的数据集。
            GridView1.DataSource = dsinfo.ds;
            GridView1.DataBind();
            // Both the grid panel and the export panel are shown only when the current page has
            // rows.
            if (GridView1.Rows.Count > 0)
            {
                Panel1.Visible = true;
                plOutput.Visible = true;
                Panel1.Visible = true;
            }
            else
            {
                plOutput.Visible = false;
                Panel1.Visible = false;
            }
        }

        /// <summary>
        /// 批量添加人员信息。
        /// </summary>
        protected void btExcelUpload_Click(object sender, EventArgs e)
        {
            Response.Redirect("departmentstaffupload.aspx");
        }

        protected void GridView1_RowCreated(object sender, GridViewRowEventArgs e)
        {
            // Cell 0 is hidden from display in header and data rows alike.
            // GridView1_SelectedIndexChanging still reads the record id from it.
            e.Row.Cells[0].Visible = false;
        }

        /// <summary>
        /// 向数据库提交信息。
        /// 选择要更新的信息。
        /// </summary>
        protected void GridView1_SelectedIndexChanging(object sender, GridViewSelectEventArgs e)
        {
            // The session check is repeated because this handler runs on postback, where Page_Load
            // skips its own check.
            if (Session["mg"] == null)
                Response.Redirect("../default.aspx");
            mg = (GARTATRO.Model.mg)Session["mg"];
            // Cell 1 of the chosen row goes into the same permission query used for mg.mgid. Any
            // rows returned mean that person holds category permissions and cannot be edited here.
            dsinfo = gz_permissionBLL.selectpermission_Industry(GridView1.Rows[e.NewSelectedIndex].Cells[1].Text.ToString());
            if (dsinfo.strException != null)
            {
                this.Page.ClientScript.RegisterStartupScript(this.GetType(), "", "<script>alert('" + dsinfo.strException + "')</script>");
                return;
            }
            else if (dsinfo.ds.Tables[0].Rows.Count > 0)
            {
                this.Page.ClientScript.RegisterStartupScript(this.GetType(), "", "<script>alert('" + GridView1.Rows[e.NewSelectedIndex].Cells[1].Text.ToString() + "是管理员，您不能修改此人信息。')</script>");
                return;
            }
            // Users with category rows of their own skip the rank checks below and may edit anyone
            // who passed the first check.
            dsinfo = gz_permissionBLL.selectpermission_Industry(mg.mgid);
            if (dsinfo.strException != null)
            {
                this.Page.ClientScript.RegisterStartupScript(this.GetType(), "", "<script>alert('" + dsinfo.strException + "')</script>");
                return;
            }
            if (dsinfo.ds.Tables[0].Rows.Count == 0)
            {
                //单位管理或者单位查看，不能修改
                switch (mg.mgrank)
                {
                    // Without category rows, mg.mgrank is compared with the row's cell 6. "单位管理"
                    // may edit anyone not also "单位管理", "单位查看" may edit only rows showing "无", and
                    // any other rank may edit no one.
                    case "单位管理":
                        {
                            if (GridView1.Rows[e.NewSelectedIndex].Cells[6].Text.ToString() == "单位管理")
                            {
                                this.Page.ClientScript.RegisterStartupScript(this.GetType(), "", "<script>alert('" + GridView1.Rows[e.NewSelectedIndex].Cells[1].Text.ToString() + "是管理员，您不能修改此人信息。')</script>");
                                return;
                            }
                            break;
                        }
                    case "单位查看":
                        {
                            if (GridView1.Rows[e.NewSelectedIndex].Cells[6].Text.ToString() != "无")
                            {
                                this.Page.ClientScript.RegisterStartupScript(this.GetType(), "", "<script>alert('" + GridView1.Rows[e.NewSelectedIndex].Cells[1].Text.ToString() + "是管理员，您不能修改此人信息。')</script>");
                                return;
                            }
                            break;
                        }
                    default:
                        this.Page.ClientScript.RegisterStartupScript(this.GetType(), "", "<script>alert('" + GridView1.Rows[e.NewSelectedIndex].Cells[1].Text.ToString() + "是管理员，您不能修改此人信息。')</script>");
                        return;
                }
            }
            // Every rejection above returns before this point, so the edit form is filled only for
            // permitted rows.
            int nEditId = System.Convert.ToInt32(GridView1.Rows[e.NewSelectedIndex].Cells[0].Text.ToString());

            // The lookup is expected to return at least one row, because Rows[0] below throws
            // otherwise.
            dsinfo = staffBLL.selectstaff(nEditId);
            if (dsinfo.strException != null)
            {
                this.Page.ClientScript.RegisterStartupScript(this.GetType(), "", "<script>alert('" + dsinfo.strException + "')</script>");
                return;
            }
            ds = dsinfo.ds;
            // The edit panel replaces Panel3 until Button2_Click succeeds and swaps them back.
            Panel3.Visible = false;
            Panel2.Visible = true;
            lbEditId.Text = ds.Tables[0].Rows[0]["id"].ToString();
            tbEditStaffId.Text = ds.Tables[0].Rows[0]["人员编号"].ToString();
            tbEditLoginName.Text = ds.Tables[0].Rows[0]["登录名"].ToString();
            tbEditStaffName.Text = ds.Tables[0].Rows[0]["姓名"].ToString();
            tbEditTel.Text = ds.Tables[0].Rows[0]["电话"].ToString();
            tbEditEmail.Text = ds.Tables[0].Rows[0]["邮箱"].ToString();
            // The department is matched against the list last built for ddlEditIndustry, and
            // setting the category below does not rebuild that list. A stored value absent from a
            // dropdown leaves its previous selection and is shown in the label beside it instead.
            if (ddlEditDepartment.Items.FindByText(ds.Tables[0].Rows[0]["单位"].ToString()) != null)
            {
                ddlEditDepartment.Text = ds.Tables[0].Rows[0]["单位"].ToString();
                lbEditDepartment.Text = "";
            }
            else
            {
                lbEditDepartment.Text = "原单位是：" + ds.Tables[0].Rows[0]["单位"].ToString();
            }
            if (ddlEditIndustry.Items.FindByText(ds.Tables[0].Rows[0]["单位类别"].ToString()) != null)
            {
                ddlEditIndustry.Text = ds.Tables[0].Rows[0]["单位类别"].ToString();
            }
            // The post options depend on Page_Load's branch. For users without category rows a
            // stored "单位管理" is missing from the list and appears only in lbEditPost.
            if (ddlEditPost.Items.FindByText(ds.Tables[0].Rows[0]["权限"].ToString()) != null)
            {
                ddlEditPost.Text = ds.Tables[0].Rows[0]["权限"].ToString();
                lbEditPost.Text = "";
            }
            else
            {
                lbEditPost.Text = "原权限是" + ds.Tables[0].Rows[0]["权限"].ToString();
            }
            if (ddlEditZhuangtai.Items.FindByText(ds.Tables[0].Rows[0]["帐号状态"].ToString()) != null)
            {
                ddlEditZhuangtai.Text = ds.Tables[0].Rows[0]["帐号状态"].ToString();
                lbEditZhuangtai.Text = "";
            }
            else
            {
                lbEditZhuangtai.Text = "原状态是：" + ds.Tables[0].Rows[0]["帐号状态"].ToString();
            }
            if (ddlEditLoginSelect.Items.FindByText(ds.Tables[0].Rows[0]["登录选择"].ToString()) != null)
            {
                ddlEditLoginSelect.Text = ds.Tables[0].Rows[0]["登录选择"].ToString();
                lbEditLoginSelect.Text = "";
            }
            else
            {
                lbEditLoginSelect.Text = "原选择状态是：" + ds.Tables[0].Rows[0]["登录选择"].ToString();
            }
        }

        /// <summary>
        /// Rebuilds the edit department list for the newly chosen category, so the saved department
        /// belongs to the saved category.
        /// </summary>
        protected void ddlEditIndustry_SelectedIndexChanged(object sender, EventArgs e)
        {
            viewDepartmentEdit();
        }
        /// <summary>
        /// Rebuilds the add department list for the newly chosen category, again without a "所有"
        /// entry.
        /// </summary>
        protected void ddlAddIndustry_SelectedIndexChanged(object sender, EventArgs e)
        {
            viewDepartmentAdd();
        }
        /// <summary>
        /// Rebuilds ddlDepartment with "所有" last. The grid is not requeried until a search is
        /// submitted.
        /// </summary>
        protected void ddlIndustry_SelectedIndexChanged(object sender, EventArgs e)
        {
            viewDepartment();
        }

    }
}
