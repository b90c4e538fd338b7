/*
 * Runs a payroll spreadsheet import for one project and department, in several postback steps that
 * share state through Session["paper"] and the text of the lbsql and lbexcel labels. The upload
 * step saves and parses the sheet, stores the DataSet in the session, and checks every staff id
 * against the staff table. The next step fills in name, department and date per row, then compares
 * the sheet's columns with the department's configured field list. Depending on that comparison,
 * the user imports directly, adopts the sheet's columns as the new field list, or maps sheet
 * columns to fields by hand. Each path ends in WageBLL.Upload, whose rejected rows can then be
 * exported.
 */
using GZ.BLL;
using GARTATRO.BLL;
using GARTATRO.Model;
using System;
using System.Collections.Generic;
using System.Data;
using System.IO;
using System.Linq;
using System.Text;
using System.Web;
using System.Web.UI;
using System.Web.UI.WebControls;
namespace Web.gz.admin
{
    public partial class LWageUpload : System.Web.UI.Page
    {
        /// <summary>
        /// Business-logic helpers held for the page's lifetime. A new page instance is built for
        /// each request, so none of these carry anything between postbacks.
        /// </summary>
        readonly LSPublic LSPublicBLL = new LSPublic();
        readonly GZWage WageBLL = new GZWage();
        readonly GZProjectB ProjectBBLL = new GZProjectB();
        readonly LSXls XlsBLL = new LSXls();
        /// <summary>
        /// Result holder that each BLL call overwrites. Callers check StrException before they read
        /// Ds or DsRowsCount.
        /// </summary>
        GARTATRO.Model.DataSetInfo dsinfo = new DataSetInfo();
        GARTATRO.Model.TransitInfo trinfo = new TransitInfo();
        readonly GZProject ProjectABLL = new GZProject();
        /// <summary>
        /// Logged-in admin, replaced from Session["mg"] in Page_Load. Its Cu() supplies the culture
        /// used to parse and format the wage date.
        /// </summary>
        GARTATRO.Model.Mg mg = new Mg();
        readonly LsClass LsC = new LsClass();
        readonly GARTATRO.BLL.LSStaff StaffBLL = new GARTATRO.BLL.LSStaff();
        /// <summary>
        /// Cap on preview rows shown in GridView1. ViewLoad and ViewLoad2 lower it to the sheet's
        /// row count when the sheet has fewer than 10 rows.
        /// </summary>
        private int rowsNum = 10;
        protected void Page_Load(object sender, EventArgs e)
        {
            // Without an admin in the session the request is redirected. Every later step relies
            // on mg being set.
            if (Session["mg"] == null)
                Response.Redirect("/admin/Default.aspx");
            mg = (Mg)Session["mg"];
            // Page-level permission check for the "工资" module, made with the admin's login and
            // rank.
            LsC.PermissionsAdmin(this.Page, "工资", mg.MgLogin, mg.MgRank);
            if (!this.Page.IsPostBack)
            {
                dsinfo = ProjectABLL.SelectTree();
                if (dsinfo.StrException != null)
                {
                    Page.ClientScript.RegisterStartupScript(GetType(), "", "<script>alert('" + dsinfo.StrException + "')</script>");
                    return;
                }
                // The "超级管理员" rank gets every project. Other admins only get projects whose
                // "managers" list names them.
                if (mg.MgRank == "超级管理员")
                {
                    rblProjectA.DataSource = dsinfo.Ds.Tables[0];
                    rblProjectA.DataTextField = "project";
                    rblProjectA.DataBind();
                    if (rblProjectA.Items.Count > 0)
                        rblProjectA.Items[0].Selected = true;
                    else
                    {
                        this.Page.ClientScript.RegisterStartupScript(this.GetType(), "", "<script>alert('请到模块管理中添加模块');window.location.href='LProjectA.aspx'</script>");
                        return;
                    }
                }
                else
                {
                    for (int i = 0; i < dsinfo.Ds.Tables[0].Rows.Count; i++)
                    {
                        // "managers" is split on commas and must contain the login exactly. For
                        // "a,b" login "b" matches, but " b" in "a, b" does not.
                        if (dsinfo.Ds.Tables[0].Rows[i]["managers"].ToString().Split(new char[] { ',' }).Contains(mg.MgLogin))
                            rblProjectA.Items.Add(dsinfo.Ds.Tables[0].Rows[i]["project"].ToString());
                    }
                    if (rblProjectA.Items.Count > 0)
                        rblProjectA.Items[0].Selected = true;
                    else
                    {
                        this.Page.ClientScript.RegisterStartupScript(this.GetType(), "", "<script>alert('您暂时还没有管理权限，请联系超级管理员设置。');window.parent.location.href='/navigation/admin/Main.aspx'</script>");
                        return;
                    }
                }
                ProjectBBLL.UpdateProjectBDepartment();
                ProjectBBLL.UpdateProjectBProjectA();
                ddlDepartment.Items.Clear();
                ddlDepartment.DataSource = ProjectBBLL.SelectField();
                ddlDepartment.DataBind();
                // Without any department there is no field list to check sheets against, so setup
                // stops here.
                if (ddlDepartment.Items.Count == 0)
                {
                    this.Page.ClientScript.RegisterStartupScript(this.GetType(), "", "<script>alert('请确认已经设置了所属机构')</script>");
                    return;
                }
                // Fills lbsql with the expected columns for the first selected project and
                // department.
                ViewSQLField();
            }
        }


        protected void BtLoad1Click(object sender, EventArgs e)
        {
            divViewStaff1.Visible = false;
            divloadf.Visible = false;
            divloadt.Visible = false;
            // The sheet is checked against the fields of the category chosen now.
            ViewSQLField();
            try
            {
                // Only checks that the date parses in the admin's culture. ViewLoad2 parses it
                // again with the same culture to stamp each row.
                System.Convert.ToDateTime(date1.Text.Trim(), mg.Cu());
            }
            catch
            {
                this.Page.ClientScript.RegisterStartupScript(this.GetType(), "", "<script>alert('导入工资日期不正确。')</script>");
                return;
            }
            ViewLoad();
            // The date box is locked so the date checked here is the one later stamped on rows.
            // Loadin turns it back on after an import.
            date1.Enabled = false;
            this.Page.ClientScript.RegisterStartupScript(this.GetType(), "", "<script>alert('本次导入工资日期为：" + date1.Text.Trim() + "')</script>");
        }
        void Loadin()
        {
            // Direct import path, used when the sheet columns already match lbsql. It relies on
            // ViewLoad2 having left the enriched DataSet in the session.
            DataSet ds = (DataSet)Session["paper"];
            string strDepartment = ddlDepartment.Text;
            dsinfo = WageBLL.Upload(ds, strDepartment, rblProjectA.Text);
            // On failure the cached sheet is dropped, so the user must upload again.
            if (dsinfo.StrException != null)
            {
                Page.ClientScript.RegisterStartupScript(GetType(), "", "<script>alert('" + dsinfo.StrException + "')</script>");
                tableview.Visible = false;
                Session.Remove("paper");
                return;
            }
            date1.Text = "";
            date1.Enabled = true;
            this.Page.ClientScript.RegisterStartupScript(this.GetType(), "", "<script>alert('共成功导入 '+'" + dsinfo.DsRowsCount.ToString() + "'+' 行。')</script>");
            Session.Remove("paper");
            divloadf.Visible = false;
            divloadt.Visible = false;
            // The table returned by Upload holds the rows it rejected. An empty table means every
            // row went in and the preview is hidden.
            if (dsinfo.Ds.Tables[0].Rows.Count > 0)
            {
                lbRowsNum1.Text = "导入错误 " + dsinfo.Ds.Tables[0].Rows.Count.ToString() + " 行。见下表：";
                lbRowsNum1.Attributes.Add("style", "color :Red ; font-weight :bold ; font-size :16px");
                this.GridView1.DataSource = dsinfo.Ds;
                this.GridView1.DataBind();
                this.btExcel.Visible = true;
                // The rejected rows replace the sheet in the session so BtExcelClick can export
                // them.
                Session["paper"] = dsinfo.Ds;
                return;
            }
            tableview.Visible = false;
            lbRowsNum1.Text = "";
            date1.Text = "";
        }

        /// <summary>
        /// Adds hover highlighting. The previous background is kept in a page-global script
        /// variable c and restored on mouseout.
        /// </summary>
        protected void GridView1RowDataBound(object sender, GridViewRowEventArgs e)
        {
            if (e.Row.RowType == DataControlRowType.DataRow)
            {
                e.Row.Attributes.Add("onmouseover", "c=this.style.backgroundColor;this.style.backgroundColor='#99CCFF'");
                e.Row.Attributes.Add("onmouseout", "this.style.backgroundColor=c");
            }
        }

        protected void BtExcelClick(object sender, EventArgs e)
        {
            // Exports whatever the session currently holds, normally the rejected rows. The entry
            // is removed first, so a second click does nothing.
            DataSet th = (DataSet)Session["paper"];
            if (th == null)
            {
                return;
            }
            Session.Remove("paper");
            LsC.DtToExcel(th.Tables[0], Page);
        }

        protected void ImageButton1Click(object sender, ImageClickEventArgs e)
        {
            // Builds a blank template for the current project and department. When no table comes
            // back, the fixed file under /share is served instead.
            DataTable DT = WageBLL.SampleTable(rblProjectA.Text, ddlDepartment.Text);
            if (DT == null)
            {
                Response.Redirect("/share/gongzi.xls");
                return;
            }
            LsC.DtToExcel(DT, Page);
        }

        /// <summary>
        /// A different department has a different field list, so lbsql is refreshed and any earlier
        /// preview or error table is cleared.
        /// </summary>
        protected void DdlDepartmentSelectedIndexChanged(object sender, EventArgs e)
        {
            this.ViewSQLField();
            this.GridView1.DataSource = null;
            this.GridView1.DataBind();
            this.lbRowsNum1.Text = "";
            this.btExcel.Visible = false;
        }
        /// <summary>
        /// Sets lbsql to the expected sheet header, "人员编号" followed by the department's fields. For
        /// fields A and B this gives "人员编号,A,B".
        /// </summary>
        private void ViewSQLField()
        {
            string[] fieldNames = ProjectBBLL.GetField(rblProjectA.Text, ddlDepartment.Text, "所有").AsEnumerable().Select(d => d.Field<string>("字段名称")).ToArray();

            lbsql.Text = "人员编号," + string.Join(",", fieldNames);
        }

        /// <summary>
        /// Upload step. It resets the result area, validates and saves the file, caches the parsed
        /// sheet, previews it, and only continues to ViewLoad2 when every staff id is known.
        /// </summary>
        private void ViewLoad()
        {
            tableview.Visible = true;
            this.GridView1.DataSource = null;
            this.GridView1.DataBind();
            this.GridView2.DataSource = null;
            GridView2.DataBind();
            this.btExcel.Visible = false;

            string okDp = "";
            string fileName = FileUpload1.FileName;

            if (String.IsNullOrWhiteSpace(fileName)) { Page.ClientScript.RegisterStartupScript(this.GetType(), "", "<script>alert('请选择文件。')</script>"); return; }
            int j = fileName.LastIndexOf(".");
            // Only a name with a dot is checked against .xls/.xlsx. A name without a dot skips the
            // check, and the file is saved with no extension.
            if (j >= 0)
            {
                okDp = fileName.Substring(j).ToLower();
                if (okDp != ".xls" && okDp != ".xlsx") { Page.ClientScript.RegisterStartupScript(this.GetType(), "", "<script>alert('文件格式不正确，请上传EXCEL文件。')</script>"); return; }

            }
            string serverpath = LsC.FileMappath() + "temp";
            if (!Directory.Exists(serverpath))
                Directory.CreateDirectory(serverpath);
            // A fresh GUID name keeps concurrent uploads from overwriting each other in the shared
            // temp folder.
            string path = serverpath + "\\" + Guid.NewGuid().ToString("N") + okDp;
            FileUpload1.SaveAs(path);
            dsinfo = XlsBLL.UploadFileXls(path);
            if (dsinfo.StrException != null)
            {
                Page.ClientScript.RegisterStartupScript(this.GetType(), "", "<script>alert('" + dsinfo.StrException + "')</script>");
                return;
            }
            DataSet th = dsinfo.Ds;
            // The parsed sheet is cached before any check, because BtNoStaffClick and
            // BtStaffNextClick read it after the unknown-staff panel is shown.
            Session["paper"] = th;
            DataTable DT = th.Tables["all"].Clone();
            // A 4-row sheet previews 4 rows. A 25-row sheet previews the first 10.
            if (th.Tables["all"].Rows.Count < 10)
                rowsNum = th.Tables["all"].Rows.Count;
            for (int i = 0; i < rowsNum; i++)
            {
                DataRow DR = DT.NewRow();
                for (int c = 0; c < th.Tables["all"].Columns.Count; c++)
                {
                    DR[c] = th.Tables["all"].Rows[i][c].ToString();
                }
                DT.Rows.Add(DR);
            }
            this.GridView1.DataSource = DT;
            GridView1.DataBind();
            // Every later step indexes rows by "人员编号", so a sheet without that column stops here
            // after the preview.
            if (!th.Tables["all"].Columns.Contains("人员编号"))
            {
                this.Page.ClientScript.RegisterStartupScript(this.GetType(), "", "<script>alert('请检查导入数据中是否存在“人员编号”列。')</script>");
                return;
            }
            for (int i = 0; i < th.Tables["all"].Rows.Count; i++)
            {
                // Blank ids are ignored. The first non-blank id missing from ls_staff shows the
                // unknown-staff panel, where the user either drops those rows or downloads them as
                // new staff.
                if (!string.IsNullOrWhiteSpace(th.Tables["all"].Rows[i]["人员编号"].ToString().Trim()))
                {
                    if (!LSPublicBLL.ExistValue("ls_staff", "人员编号", th.Tables["all"].Rows[i]["人员编号"].ToString()))
                    {
                        divViewStaff1.Visible = true;
                        return;
                    }
                }
            }
            this.ViewLoad2();
        }

        /// <summary>
        /// Second step. It enriches the cached sheet and decides between direct import and column
        /// mapping by comparing its columns with lbsql.
        /// </summary>
        private void ViewLoad2()
        {
            DataSet th = (DataSet)Session["paper"];
            // When a row is removed, i steps back so the row that moved into slot i is still
            // checked.
            for (int i = 0; i < th.Tables[0].Rows.Count; i++)
            {
                if (string.IsNullOrWhiteSpace(th.Tables["all"].Rows[i]["人员编号"].ToString().Trim()))
                {
                    th.Tables[0].Rows.RemoveAt(i);
                    i--;
                }
            }
            if (th.Tables["all"].Rows.Count > 0)
            {
                // These three columns come from the staff record and the date box, not from the
                // sheet. They are removed so they are neither listed in lbexcel nor compared with
                // lbsql, and are re-added empty further down.
                if (th.Tables[0].Columns.Contains("姓名"))
                    th.Tables[0].Columns.Remove("姓名");
                if (th.Tables[0].Columns.Contains("所属机构"))
                    th.Tables[0].Columns.Remove("所属机构");
                if (th.Tables[0].Columns.Contains("日期"))
                    th.Tables[0].Columns.Remove("日期");
                StringBuilder exceltitles = new StringBuilder();
                for (int i = 0; i < th.Tables[0].Columns.Count; i++)
                {
                    exceltitles.Append("," + th.Tables[0].Columns[i].ToString());
                }
                // lbexcel keeps the sheet's own column names across postbacks, in sheet order, for
                // the mapping dropdowns and the field-adoption step.
                this.lbexcel.Text = exceltitles.ToString().TrimStart(',');

                string[] stems = this.lbexcel.Text.Trim().Split(',');
                DataTable DT = th.Tables["all"].Clone();
                if (th.Tables["all"].Rows.Count < 10)
                    rowsNum = th.Tables["all"].Rows.Count;
                for (int i = 0; i < rowsNum; i++)
                {
                    DataRow DR = DT.NewRow();
                    for (int c = 0; c < th.Tables["all"].Columns.Count; c++)
                    {
                        DR[c] = th.Tables["all"].Rows[i][c].ToString();
                    }
                    DT.Rows.Add(DR);
                }
                this.GridView1.DataSource = DT;
                GridView1.DataBind();

                // Re-added columns are filled below only for ids found by GetStaffStaffId. Other
                // rows keep them empty.
                th.Tables["all"].Columns.Add("姓名");
                th.Tables["all"].Columns.Add("所属机构");
                th.Tables["all"].Columns.Add("日期");
                this.divloadf.Visible = false;
                this.divloadt.Visible = false;

                string[] fields = lbsql.Text.Trim().Split(',');
                // Every row gets the same date, formatted as yyyyMMdd. For example, a date entered
                // as 2024-03-05 becomes "20240305".
                string yearM = Convert.ToDateTime(date1.Text.Trim(), mg.Cu()).ToString("yyyyMMdd", mg.Cu());
                for (int i = 0; i < th.Tables["all"].Rows.Count; i++)
                {
                    if (!string.IsNullOrWhiteSpace(th.Tables["all"].Rows[i]["人员编号"].ToString().Trim()))
                    {
                        dsinfo = StaffBLL.GetStaffStaffId(th.Tables["all"].Rows[i]["人员编号"].ToString());
                        if (dsinfo.StrException != null)
                        {
                            Page.ClientScript.RegisterStartupScript(GetType(), "", "<script>alert('" + dsinfo.StrException + "')</script>");
                            return;
                        }
                        if (dsinfo.Ds.Tables[0].Rows.Count > 0)
                        {
                            th.Tables["all"].Rows[i]["姓名"] = dsinfo.Ds.Tables[0].Rows[0]["姓名"].ToString();
                            th.Tables["all"].Rows[i]["所属机构"] = dsinfo.Ds.Tables[0].Rows[0]["所属机构"].ToString();
                            th.Tables["all"].Rows[i]["日期"] = yearM;
                        }
                    }
                }
                // A match needs the same count and every sheet column present in lbsql. Expected
                // "人员编号,A,B" against sheet "人员编号,B,A" matches. Against "人员编号,A,C" it does not, and
                // the mapping panel is shown.
                if (fields.Length == stems.Length)
                {
                    divloadf.Visible = false;
                    divloadt.Visible = true;
                    for (int i = 0; i < stems.Length; i++)
                    {
                        if (!fields.Contains(stems[i]))
                        {
                            this.divloadf.Visible = true;
                            divloadt.Visible = false;
                            break;
                        }
                    }
                }
                else
                {
                    this.divloadf.Visible = true;
                    this.divloadt.Visible = false;
                }
                if (this.divloadf.Visible)
                {
                    // With the first department selected, the "apply to all departments" box
                    // starts checked. Otherwise it starts unchecked.
                    if (this.ddlDepartment.SelectedIndex == 0)
                        this.cbDepartment.Checked = true;
                    else
                        this.cbDepartment.Checked = false;
                    // One GridView2 row per expected field, "人员编号" included. GridView2RowDataBound
                    // fills each row's dropdown.
                    this.GridView2.DataSource = this.lbsql.Text.Split(',');
                    GridView2.DataBind();
                }
                this.lbRowsNum1.Text = "EXCEL文件中共有 " + th.Tables["all"].Rows.Count.ToString() + " 行数据。";
                // The enriched sheet goes back into the session for Loadin, BtLoadf1Click or
                // BtLoadf2Click.
                Session["paper"] = th;
            }
            else
            {
                this.Page.ClientScript.RegisterStartupScript(this.GetType(), "", "<script>alert('导入数据中不存在有效数据。')</script>");
                return;
            }
        }

        /// <summary>
        /// Each mapping row offers every sheet column plus "无数据". It preselects the sheet column
        /// whose name equals the row's field label, read from the label at Controls[1] of the first
        /// cell. Without such a column, the dropdown is shown in red.
        /// </summary>
        protected void GridView2RowDataBound(object sender, GridViewRowEventArgs e)
        {
            if (e.Row.RowType == DataControlRowType.DataRow)
            {
                string[] ex = lbexcel.Text.Split(',');
                DropDownList ddl = (DropDownList)e.Row.FindControl("ddl1");

                ddl.DataSource = ex;
                ddl.DataBind();
                ddl.Items.Add("无数据");
                int A = e.Row.Cells[0].Controls.Count;
                Label ff = (Label)e.Row.Cells[0].Controls[1];
                if (ddl.Items.FindByText(ff.Text.Trim()) != null)
                    ddl.Text = ff.Text.Trim();
                else
                {
                    ddl.Attributes.Add("style", "color :Red ");
                }
            }
        }

        protected void BtLoadtClick(object sender, EventArgs e)
        {
            Loadin();
        }

        /// <summary>
        /// Adopts the sheet's columns as the project's field list and then imports. It checks name
        /// lengths, adds unknown names, rewrites the department ordering, and imports only if lbsql
        /// then matches lbexcel.
        /// </summary>
        protected void BtLoadf1Click(object sender, EventArgs e)
        {
            string[] sql = lbexcel.Text.Split(',');
            string[] fi = ProjectBBLL.GetField(rblProjectA.SelectedItem.Value);
            StringBuilder adds = new StringBuilder();
            for (int i = 0; i < sql.Length; i++)
            {
                // A name must be 1 to 25 characters. The first name outside that range aborts
                // before anything is written.
                if (sql[i].Length < 1 || sql[i].Length > 25)
                {
                    Page.ClientScript.RegisterStartupScript(GetType(), "", "<script>alert('字段" + HttpUtility.JavaScriptStringEncode(sql[i].ToString()) + "字数请控制在2-25之间。')</script>");
                    return;
                }
                // "人员编号" is the key column and is never stored as a field. Names already in the
                // project's field list are not inserted again.
                if (!String.Equals(sql[i], "人员编号", StringComparison.Ordinal))
                {
                    if (!fi.Contains(sql[i]))
                        ProjectBBLL.Ins(rblProjectA.Text.Trim(), sql[i]);
                }
            }
            // Commits the inserted field names before any department is linked to them.
            trinfo = ProjectBBLL.Up();
            if (trinfo.StrException != null)
            {
                Page.ClientScript.RegisterStartupScript(GetType(), "", "<script>alert('" + trinfo.StrException + "')</script>");
                return;
            }
            // When checked, the same layout is written for every department in the dropdown, not
            // only the selected one.
            if (cbDepartment.Checked)
            {
                for (int j = 0; j < ddlDepartment.Items.Count; j++)
                {
                    // Each department's field ordering is first reset with "0" before this sheet's
                    // columns are assigned.
                    ProjectBBLL.UpdataFieldAndDepartment(rblProjectA.Text, ddlDepartment.Items[j].Text, "0");
                    for (int i = 0; i < sql.Length; i++)
                    {
                        if (sql[i].ToString() != "人员编号")
                            ProjectBBLL.UpAndDepartment(rblProjectA.Text.Trim(), sql[i].ToString(), ddlDepartment.Items[j].Text, (i + 1).ToString());
                    }
                }

            }
            else
            {
                ProjectBBLL.UpdataFieldAndDepartment(rblProjectA.Text, ddlDepartment.Text, "0");
                for (int i = 0; i < sql.Length; i++)
                {
                    if (sql[i].ToString() != "人员编号")
                        ProjectBBLL.UpAndDepartment(rblProjectA.Text.Trim(), sql[i].ToString(), ddlDepartment.Text.Trim(), (i + 1).ToString());
                }
            }
            trinfo = ProjectBBLL.Up();
            this.ViewSQLField();
            // Rereads lbsql after the update and repeats ViewLoad2's match rule. The import runs
            // only if the stored field list now equals the sheet header.
            fi = lbsql.Text.Trim().Split(',');
            sql = lbexcel.Text.Trim().Split(',');
            bool TF = true;
            if (fi.Length == sql.Length)
            {
                for (int i = 0; i < sql.Length; i++)
                {
                    if (!fi.Contains(sql[i]))
                    {
                        TF = false;
                        break;
                    }
                }
                if (TF)
                    Loadin();
                else
                {
                    this.Page.ClientScript.RegisterStartupScript(this.GetType(), "", "<script>alert('更新项目异常，请重试1。')</script>");
                    return;
                }
            }
            else
            {
                this.Page.ClientScript.RegisterStartupScript(this.GetType(), "", "<script>alert('更新项目异常，请重试2。')</script>");
                return;
            }
        }

        /// <summary>
        /// Manual mapping. Each GridView2 row pairs a field (label, gathered in sql) with the
        /// chosen sheet column (dropdown, gathered in excel). The sheet is reshaped to exactly
        /// those fields before Upload.
        /// </summary>
        protected void BtLoadf2Click(object sender, EventArgs e)
        {
            DropDownList ddl;
            StringBuilder str1 = new StringBuilder();
            StringBuilder str2 = new StringBuilder();
            for (int i = 0; i < GridView2.Rows.Count; i++)
            {
                ddl = (DropDownList)GridView2.Rows[i].Cells[1].FindControl("ddl1");
                Label la = (Label)GridView2.Rows[i].Cells[0].Controls[1];
                str1.Append("," + ddl.Text);
                str2.Append("," + la.Text);
            }
            // Both labels are overwritten with the mapping, so lbsql is what Upload receives as
            // the field list.
            this.lbsql.Text = str2.ToString().TrimStart(',');
            this.lbexcel.Text = str1.ToString().TrimStart(',');
            string[] excel = str1.ToString().TrimStart(',').Split(',');
            string[] sql = str2.ToString().TrimStart(',').Split(',');
            DataSet th = (DataSet)Session["paper"];
            if (th == null)
            {
                return;
            }
            // Two fields cannot take the same sheet column, but any number may be "无数据". Choosing
            // A for two fields stops the import.
            for (int i = 0; i < excel.Length - 1; i++)
            {
                if (excel[i] != "无数据")
                {
                    for (int j = i + 1; j < excel.Length; j++)
                    {
                        if (excel[i] == excel[j])
                        {
                            Page.ClientScript.RegisterStartupScript(GetType(), "", "<script>alert('" + HttpUtility.JavaScriptStringEncode(excel[i]) + "有重复。')</script>");
                            return;
                        }
                    }
                }
            }
            // Each chosen column is first moved to a temporary name "lscol" plus its index, so a
            // swap such as A→B and B→A never collides. If "lscol0" already exists, random digits
            // in the range 10 to 10009 are appended until the name is free. For "无数据", a new empty
            // column is added under the temporary name.
            for (int i = 0; i < excel.Length; i++)
            {
                Random ran = new Random();
                string str = "lscol" + i.ToString();
                while (th.Tables[0].Columns.Contains(str))
                {
                    str += ((ran.Next(1000) + 1) * 10 + ran.Next(10)).ToString();
                }
                if (excel[i] != "无数据")
                    th.Tables["all"].Columns[excel[i]].ColumnName = str;
                else
                    th.Tables["all"].Columns.Add(str);
                excel[i] = str;
            }
            // Sheet columns no field chose are removed, except the key column and the three
            // columns filled in ViewLoad2.
            for (int i = 0; i < th.Tables[0].Columns.Count; i++)
            {
                if (!excel.Contains(th.Tables[0].Columns[i].ColumnName))
                {
                    if (th.Tables[0].Columns[i].ColumnName != "人员编号" && th.Tables[0].Columns[i].ColumnName != "姓名" && th.Tables[0].Columns[i].ColumnName != "所属机构" && th.Tables[0].Columns[i].ColumnName != "日期")
                        th.Tables[0].Columns.Remove(th.Tables[0].Columns[i].ColumnName);
                }
            }
            // Temporary names are renamed to their field names, giving the sheet exactly the lbsql
            // columns.
            for (int i = 0; i < sql.Length; i++)
            {
                if (sql[i] != excel[i])
                {
                    th.Tables[0].Columns[excel[i]].ColumnName = sql[i];
                }
            }
            // This overload also receives lbsql. Result handling below is the same as in Loadin.
            dsinfo = WageBLL.Upload(th, ddlDepartment.Text, rblProjectA.Text, lbsql.Text);
            if (dsinfo.StrException != null)
            {
                Page.ClientScript.RegisterStartupScript(GetType(), "", "<script>alert('" + dsinfo.StrException + "')</script>");
                tableview.Visible = false;
                Session.Remove("paper");
                return;
            }
            this.date1.Text = "";
            this.Page.ClientScript.RegisterStartupScript(this.GetType(), "", "<script>alert('共成功导入 '+'" + dsinfo.DsRowsCount.ToString() + "'+' 行。')</script>");
            Session.Remove("paper");
            divloadf.Visible = false;
            divloadt.Visible = false;
            if (dsinfo.Ds.Tables[0].Rows.Count > 0)
            {
                this.lbRowsNum1.Text = "导入错误 " + dsinfo.Ds.Tables[0].Rows.Count.ToString() + " 行。见下表：";
                this.lbRowsNum1.Attributes.Add("style", "color :Red ; font-weight :bold ; font-size :16px");
                this.GridView1.DataSource = dsinfo.Ds;
                GridView1.DataBind();
                this.btExcel.Visible = true;
                Session["paper"] = dsinfo.Ds;
                return;
            }
            tableview.Visible = false;
            this.lbRowsNum1.Text = "";
            this.date1.Text = "";
        }

        /// <summary>
        /// Continues past unknown staff by blanking every id not in ls_staff. ViewLoad2 then drops
        /// those rows as blank.
        /// </summary>
        protected void BtNoStaffClick(object sender, EventArgs e)
        {
            divViewStaff1.Visible = false;
            DataSet th = (DataSet)Session["paper"];
            for (int i = 0; i < th.Tables["all"].Rows.Count; i++)
            {
                if (!string.IsNullOrWhiteSpace(th.Tables["all"].Rows[i]["人员编号"].ToString().Trim()))
                    if (!LSPublicBLL.ExistValue("ls_staff", "人员编号", th.Tables["all"].Rows[i]["人员编号"].ToString()))
                        th.Tables["all"].Rows[i]["人员编号"] = "";
            }
            this.ViewLoad2();
        }

        /// <summary>
        /// Builds a download of the sheet's unknown staff ids, for registration as new staff.
        /// </summary>
        protected void BtStaffNextClick(object sender, EventArgs e)
        {
            DataTable th = ((DataSet)Session["paper"]).Tables["all"];
            DataTable OK = new DataTable() { TableName = "all" };
            OK.Columns.Add("人员编号"); OK.Columns.Add("密码"); OK.Columns.Add("姓名");
            OK.Columns.Add("所属机构"); OK.Columns.Add("登录名"); OK.Columns.Add("电话");
            OK.Columns.Add("邮箱");
            //原有人员
            string[] staffIds = StaffBLL.SelectStaffId();
            // With no staff at all, every non-blank id counts as unknown.
            if (staffIds.Length != 0)
            {
                for (int i = 0; i < th.Rows.Count; i++)
                {
                    if (!string.IsNullOrWhiteSpace(th.Rows[i]["人员编号"].ToString()))
                    {
                        if (!staffIds.Contains(th.Rows[i]["人员编号"].ToString().Trim()))
                        {
                            // Each id is listed once, even when it appears on several wage rows.
                            bool TF = false;
                            for (int j = 0; j < OK.Rows.Count; j++)
                            {
                                if (OK.Rows[j]["人员编号"].ToString() == th.Rows[i]["人员编号"].ToString())
                                {
                                    TF = true;
                                    break;
                                }
                            }
                            if (!TF)
                            {
                                DataRow Dr = OK.NewRow();
                                Dr["人员编号"] = th.Rows[i]["人员编号"].ToString();
                                // New entries get a fixed default password and the currently
                                // selected department. The other columns are left empty.
                                Dr["密码"] = "123456";
                                Dr["所属机构"] = ddlDepartment.Text;
                                OK.Rows.Add(Dr);
                            }
                        }
                    }
                }
            }
            else
            {
                for (int i = 0; i < th.Rows.Count; i++)
                {
                    if (!string.IsNullOrWhiteSpace(th.Rows[i]["人员编号"].ToString()))
                    {
                        bool TF = false;
                        for (int j = 0; j < OK.Rows.Count; j++)
                        {
                            if (OK.Rows[j]["人员编号"].ToString() == th.Rows[i]["人员编号"].ToString())
                            {
                                TF = true;
                                break;
                            }
                        }
                        if (!TF)
                        {
                            DataRow Dr = OK.NewRow();
                            Dr["人员编号"] = th.Rows[i]["人员编号"].ToString();
                            Dr["密码"] = "123456";
                            Dr["所属机构"] = ddlDepartment.Text;
                            OK.Rows.Add(Dr);

                        }
                    }
                }
            }

            LsC.DtToExcel(OK, this.Page);
        }

        protected void GridView1RowCreated(object sender, GridViewRowEventArgs e)
        {
            e.Row.Style.Add("word-break", "overflow-wrap");
            // Cells share the row width equally with integer division. For example, 8 cells get
            // 12% each and 3 cells get 33% each.
            int i = 100 / e.Row.Cells.Count;//表格单元格的宽
            for (int j = 0; j < e.Row.Cells.Count; j++)
            {
                e.Row.Cells[j].Attributes.Add("style", "width:" + i.ToString(mg.Cu()) + "%");
            }
        }

    }
}
