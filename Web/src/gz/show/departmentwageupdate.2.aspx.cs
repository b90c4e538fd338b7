/*
 * Imports a spreadsheet of wage data for a chosen project and department, checking each row
 * against staff records before passing it to the wage layer. Page_Load checks the session login
 * and the "工资" permissions, then fills the department list and the project radio list.
 * viewSQLField writes the project's expected column list into lbsql. An upload (viewLoad) parses
 * the file, previews up to ten rows, checks every "人员编号" against staff and department, and keeps
 * the enriched DataSet in Session["paper"]. If the uploaded headers match lbsql, btLoadt imports
 * directly; otherwise btLoadf1 registers the new fields, or btLoadf2 maps columns through
 * GridView2, before importing.
 */
using System;
using System.Collections.Generic;
using System.Web;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.HtmlControls;
using System.Linq;
using System.Text;
using System.Data;

namespace Web.gz.show
{
    public partial class departmentwageupdate : System.Web.UI.Page
    {
        GARTATRO.BLL.LS_Permission lsPBLL = new GARTATRO.BLL.LS_Permission();
        GZ.BLL.GZ_Wage wageBLL = new GZ.BLL.GZ_Wage();
        GZ.BLL.GZ_ProjectB projectB_BLL = new GZ.BLL.GZ_ProjectB();
        GARTATRO.BLL.LS_xls xlsBLL = new GARTATRO.BLL.LS_xls();
        /// <summary>
        /// Shared result holder for most data calls; each call overwrites it, so any read after a
        /// later call sees only that later call's result.
        /// </summary>
        GARTATRO.Model.datasetinfo dsinfo = new GARTATRO.Model.datasetinfo();
        /// <summary>
        /// Result holder for the update calls, overwritten the same way as dsinfo.
        /// </summary>
        GARTATRO.Model.transitinfo trinfo = new GARTATRO.Model.transitinfo();
        GZ.BLL.GZ_Project projectBLL = new GZ.BLL.GZ_Project();
        /// <summary>
        /// Replaced on every request by the logged-in object taken from the session.
        /// </summary>
        GARTATRO.Model.mg mg = new GARTATRO.Model.mg();
        lspublic lspub = new lspublic();
        GARTATRO.BLL.LS_Staff staffBLL = new GARTATRO.BLL.LS_Staff();
        protected void Page_Load(object sender, EventArgs e)
        {
            // Response.Redirect with a single argument ends the request, so an anonymous visitor
            // never reaches the cast below.
            if (Session["mg"] == null)
            {
                Response.Redirect("/default.aspx");
            }
            mg = (GARTATRO.Model.mg)Session["mg"];
            // Gets the permission rows for this staff member under "工资"; each row's
            // "managedepartment" becomes one department option.
            dsinfo = lsPBLL.selectPermission_staff(mg.mgid, "工资");
            if (dsinfo.strException != null)
            {
                Page.ClientScript.RegisterStartupScript(GetType(), "", "<script>alert('" + dsinfo.strException + "')</script>");
            }
            else
            {
                // Zero permission rows means the user manages no department, and the page stops
                // with an alert.
                if (dsinfo.ds.Tables[0].Rows.Count > 0)
                {
                    // Lists are bound only on the first request, so the user's selections survive
                    // postbacks.
                    if (!Page.IsPostBack)
                    {
                        // Runs the two ProjectB update calls before the department list is bound;
                        // the same pair runs again right after binding.
                        upDepartment();
                        ddlDepartment.DataSource = dsinfo.ds.Tables[0];
                        ddlDepartment.DataTextField = "managedepartment";
                        ddlDepartment.DataBind();

                        upDepartment();
                        dsinfo = projectBLL.selecttree();
                        if (dsinfo.strException != null)
                        {
                            Page.ClientScript.RegisterStartupScript(GetType(), "", "<script>alert('" + dsinfo.strException + "')</script>");
                        }
                        else
                        {
                            rblProjectA.DataSource = dsinfo.ds.Tables[0];
                            rblProjectA.DataTextField = "project";
                            rblProjectA.DataBind();
                            // The first project is preselected so that viewSQLField has a project
                            // to query; with no projects the user is sent to login_projectA.aspx
                            // instead.
                            if (rblProjectA.Items.Count > 0)
                            {
                                rblProjectA.Items[0].Selected = true;
                                viewSQLField();
                            }
                            else
                            {
                                Page.ClientScript.RegisterStartupScript(GetType(), "", "<script>alert('请到联系管理员添加模块');window.location.href='login_projectA.aspx'</script>");
                            }
                        }
                    }
                }
                else {
                    Response.Write("<script>alert('您没有管理权限。')</script>");
                    // Ends the response so that none of the page renders for a user without
                    // permission.
                    Response.End();
                }
            }
        }

        /// <summary>
        /// Builds lbsql as "人员编号" followed by the field names configured for the selected project
        /// and department; for example, rows "A" and "B" give "人员编号,A,B". Uploaded headers are
        /// compared with this list.
        /// </summary>
        private void viewSQLField()
        {
            dsinfo = projectB_BLL.selectFieldAndDepartment(rblProjectA.Text, ddlDepartment.Text);
            if (dsinfo.strException != null)
            {
                Page.ClientScript.RegisterStartupScript(GetType(), "", "<script>alert('" + dsinfo.strException + "')</script>");
            }
            else
            {
                StringBuilder sb = new StringBuilder();
                for (int i = 0; i < dsinfo.ds.Tables[0].Rows.Count; i++)
                {
                    // Only the first column of each returned row is used.
                    sb.Append("," + dsinfo.ds.Tables[0].Rows[i][0].ToString());
                }
                lbsql.Text = "人员编号" + sb.ToString();
            }
        }
        /// <summary>
        /// The two updates run in order; if the first one fails, the second is skipped.
        /// </summary>
        private void upDepartment()
        {
            trinfo = projectB_BLL.UpdateProjectB_Department();
            if (trinfo.strException != null)
            {
                Page.ClientScript.RegisterStartupScript(GetType(), "", "<script>alert('" + trinfo.strException + "')</script>");
                return;
            }
            trinfo = projectB_BLL.UpdateProjectB_ProjectA();
            if (trinfo.strException != null)
            {
                Page.ClientScript.RegisterStartupScript(GetType(), "", "<script>alert('" + trinfo.strException + "')</script>");
            }
        }
        /// <summary>
        /// Clears both grids and hides the export button first, so results from an earlier upload
        /// don't stay visible when this upload fails.
        /// </summary>
        private void viewLoad()
        {
            GridView1.DataSource = null;
            GridView1.DataBind();
            GridView2.DataSource = null;
            GridView2.DataBind();
            btExcel.Visible = false;
            string filetype = "";
            string filename = FileUpload1.FileName;
            // FileName is empty when no file was chosen.
            if (filename == "")
            {
                Page.ClientScript.RegisterStartupScript(GetType(), "", "<script>alert('请选择文件。')</script>");
            }
            else
            {
                int lastdot = filename.LastIndexOf(".");
                // A name with no dot skips the extension check, and the file is saved with an
                // empty extension.
                if (lastdot >= 0)
                {
                    filetype = filename.Substring(lastdot).ToLower();
                    if (filetype != ".xls" && filetype != ".xlsx")
                    {
                        Page.ClientScript.RegisterStartupScript(GetType(), "", "<script>alert('文件格式不正确，请上传EXCEL文件。')</script>");
                        return;
                    }
                }
                string serfilepath = lspub.filemappath() + "temp";
                if (!System.IO.Directory.Exists(serfilepath))
                {
                    System.IO.Directory.CreateDirectory(serfilepath);
                }
                // The "N" format gives 32 hex digits with no hyphens, so each saved upload gets
                // its own name.
                string serfile = serfilepath + "\\" + System.Guid.NewGuid().ToString("N") + filetype;
                FileUpload1.SaveAs(serfile);
                dsinfo = xlsBLL.uploadfile_xls(serfile);
                if (dsinfo.strException != null)
                {
                    Page.ClientScript.RegisterStartupScript(GetType(), "", "<script>alert('" + dsinfo.strException + "')</script>");
                }
                else
                {
                    // These three columns are dropped because they are filled from staff records
                    // further down, so any uploaded values would be replaced anyway.
                    if (dsinfo.ds.Tables[0].Columns.Contains("姓名"))
                    {
                        dsinfo.ds.Tables[0].Columns.Remove("姓名");
                    }
                    if (dsinfo.ds.Tables[0].Columns.Contains("所属机构"))
                    {
                        dsinfo.ds.Tables[0].Columns.Remove("所属机构");
                    }
                    if (dsinfo.ds.Tables[0].Columns.Contains("日期"))
                    {
                        dsinfo.ds.Tables[0].Columns.Remove("日期");
                    }
                    StringBuilder sbtitle = new StringBuilder();
                    for (int i = 0; i < dsinfo.ds.Tables[0].Columns.Count; i++)
                    {
                        sbtitle.Append("," + dsinfo.ds.Tables[0].Columns[i].ToString());
                    }
                    // lbexcel holds the remaining headers joined by commas; for example, columns
                    // 人员编号, A and B give "人员编号,A,B".
                    lbexcel.Text = sbtitle.ToString().TrimStart(',');

                    string[] lbexcelview = lbexcel.Text.Trim().Split(',');
                    DataSet up = dsinfo.ds;
                    // Clone copies only the schema, so the preview table starts empty.
                    DataTable dt3 = up.Tables["all"].Clone();
                    // The preview is capped at ten rows; a four-row file shows all four.
                    int rowscount = 10;
                    if (up.Tables["all"].Rows.Count < 10) {
                        rowscount = up.Tables["all"].Rows.Count;
                    }
                    for (int i = 0; i < rowscount; i++)
                    {
                        DataRow dw3 = dt3.NewRow();
                        for (int j = 0; j < up.Tables["all"].Columns.Count; j++)
                        {
                            dw3[j] = up.Tables["all"].Rows[i][j].ToString();
                        }
                        dt3.Rows.Add(dw3);
                    }
                    
                    GridView1.DataSource = dt3;
                    GridView1.DataBind();

                    // The "人员编号" column is required because every row is looked up by it.
                    if (lbexcelview.Contains("人员编号"))
                    {
                        // The three columns removed earlier are added back empty so that each row
                        // can be filled from the staff lookup.
                        dsinfo.ds.Tables["all"].Columns.Add("姓名");
                        dsinfo.ds.Tables["all"].Columns.Add("所属机构");
                        dsinfo.ds.Tables["all"].Columns.Add("日期");
                        // Both panels stay hidden until checking finishes, so an early return
                        // leaves neither import path on screen.
                        divloadf.Visible = false;
                        divloadt.Visible = false;

                        string[] lbviewtitle = lbsql.Text.Trim().Split(',');

                        // The department option texts are the departments this user may manage.
                        string[] column = new string[ddlDepartment.Items.Count];
                        for (int c = 0; c < ddlDepartment.Items.Count; c++)
                        {
                            column[c] = ddlDepartment.Items[c].Text;
                        }
                        // One staff lookup per row; the first failing row stops the loop with an
                        // alert, and Session["paper"] is not set by this upload.
                        for (int lsrow = 0; lsrow < up.Tables["all"].Rows.Count; lsrow++)
                        {
                            // dsinfo is reassigned here, which is why the uploaded DataSet was
                            // kept in up beforehand.
                            dsinfo = staffBLL.selectstaff_zhengjian(up.Tables["all"].Rows[lsrow]["人员编号"].ToString());
                            if (dsinfo.strException != null)
                            {
                                Page.ClientScript.RegisterStartupScript(GetType(), "", "<script>alert('" + dsinfo.strException + "')</script>");
                                return;
                            }
                            else
                            {
                                if (dsinfo.ds.Tables[0].Rows.Count > 0)
                                {
                                    // Only the first matching staff row is used, and its "所属机构"
                                    // must be one of the managed departments.
                                    if (column.Contains(dsinfo.ds.Tables[0].Rows[0]["所属机构"].ToString()))
                                    {
                                        up.Tables["all"].Rows[lsrow]["姓名"] = dsinfo.ds.Tables[0].Rows[0]["姓名"].ToString();
                                        up.Tables["all"].Rows[lsrow]["所属机构"] = dsinfo.ds.Tables[0].Rows[0]["所属机构"].ToString();
                                        // The same date1 text is stamped onto every row.
                                        up.Tables["all"].Rows[lsrow]["日期"] = date1.Text.Trim();
                                    }
                                    else
                                    {
                                        Page.ClientScript.RegisterStartupScript(GetType(), "", "<script>alert('人员编号" + HttpUtility.JavaScriptStringEncode(up.Tables["all"].Rows[lsrow]["人员编号"].ToString()) + "不在管理范围内，请修改后重新提交。')</script>");
                                        return;
                                    }
                                }
                                else
                                {
                                    Page.ClientScript.RegisterStartupScript(GetType(), "", "<script>alert('系统中不存在人员编号" + HttpUtility.JavaScriptStringEncode(up.Tables["all"].Rows[lsrow]["人员编号"].ToString()) + "，请修改后重新提交。')</script>");
                                    return;
                                }
                            }
                        }
                        // Headers match when the counts are equal and each uploaded header appears
                        // in lbsql; order is ignored. For example, "人员编号,B,A" matches "人员编号,A,B",
                        // but "人员编号,A,C" does not.
                        if (lbviewtitle.Count() == lbexcelview.Count())
                        {
                            divloadf.Visible = false;
                            divloadt.Visible = true;
                            for (int k = 0; k < lbexcelview.Count(); k++)
                            {
                                if (!lbviewtitle.Contains(lbexcelview[k]))
                                {
                                    divloadf.Visible = true;
                                    divloadt.Visible = false;
                                    break;
                                }
                            }
                        }
                        else
                        {
                            divloadf.Visible = true;
                            divloadt.Visible = false;
                        }
                        // On a mismatch, GridView2 lists each expected field name from lbsql, and
                        // its RowDataBound handler adds a dropdown of uploaded headers to each
                        // row.
                        if (divloadf.Visible)
                        {
                            GridView2.DataSource = lbsql.Text.Split(',');
                            GridView2.DataBind();
                        }
                        lbRowsNum1.Text = "EXCEL文件中共有 " + up.Tables["all"].Rows.Count.ToString() + " 行数据。";
                        // The full enriched DataSet, not the preview, is kept for the import
                        // handlers on later postbacks.
                        Session["paper"] = up;
                    }
                    else
                    {
                        Page.ClientScript.RegisterStartupScript(GetType(), "", "<script>alert('EXCEL表中不存在人员编号列。')</script>");
                    }
                }
            }
        }
        protected void btLoad1_Click(object sender, EventArgs e)
        {
            viewLoad();
            // ClientScriptManager skips a startup script whose type and key are already
            // registered, so this alert shows only if viewLoad registered none.
            Page.ClientScript.RegisterStartupScript(GetType(), "", "<script>alert('本次导入工资日期为：" + HttpUtility.JavaScriptStringEncode(date1.Text) + "')</script>");
        }

        /// <summary>
        /// Each GridView2 row gets a dropdown of the uploaded headers; it is preselected when the
        /// row's field name is one of them, and turned red otherwise.
        /// </summary>
        protected void GridView2_RowDataBound(object sender, GridViewRowEventArgs e)
        {
            if (e.Row.RowType == DataControlRowType.DataRow)
            {
                string[] dvrow = lbexcel.Text.Split(',');
                DropDownList ddl1 = (DropDownList)e.Row.FindControl("ddl1");
                ddl1.DataSource = dvrow;
                ddl1.DataBind();
                // The field-name label is read as Controls[1] of the first cell, so the row
                // template must keep it at that position.
                Label lb = (Label)e.Row.Cells[0].Controls[1];
                if (ddl1.Items.FindByText(lb.Text.Trim()) != null)
                {
                    ddl1.Text = lb.Text.Trim();
                }
                else
                {
                    ddl1.Attributes.Add("style", "color :Red ");
                }
            }
        }

        protected void GridView1_RowDataBound(object sender, GridViewRowEventArgs e)
        {
            if (e.Row.RowType == DataControlRowType.DataRow)
            {
                // The row's previous colour is stored in the page-global script variable c so that
                // mouseout can restore it.
                e.Row.Attributes.Add("onmouseover", "c=this.style.backgroundColor;this.style.backgroundColor='#99CCFF'");
                e.Row.Attributes.Add("onmouseout", "this.style.backgroundColor=c");
            }
        }
        /// <summary>
        /// Exports the error rows saved by the last import; the session entry is removed first, so
        /// a second click does nothing.
        /// </summary>
        protected void btExcel_Click(object sender, EventArgs e)
        {
            DataSet exlist = (DataSet)Session["paper"];
            if (exlist == null)
            {
                return;
            }
            Session.Remove("paper");
            lspub.DtToExcel(exlist.Tables[0], Page);
        }
        /// <summary>
        /// Downloads a template: the configured fields for this project and department as a
        /// spreadsheet, or a static file when none are configured. Lookup errors produce no
        /// message.
        /// </summary>
        protected void ImageButton1_Click(object sender, ImageClickEventArgs e)
        {
            dsinfo = projectB_BLL.selectFieldAndDepartment(rblProjectA.Text, ddlDepartment.Text);
            if (dsinfo.strException == null)
            {
                if (dsinfo.ds.Tables[0].Rows.Count > 0)
                {
                    lspub.DtToExcel(dsinfo.ds.Tables[0], Page);
                }
                else
                {
                    Response.Redirect("/share/gongzi.xls");
                }
            }
        }
        protected void btLoadt_Click(object sender, EventArgs e)
        {
            loadin();
        }
        /// <summary>
        /// Sends Session["paper"] to the wage upload with the department and project. dsrowscount
        /// is the number of imported rows, and the rows in ds.Tables[0] are the failures, which are
        /// shown and saved for export.
        /// </summary>
        private void loadin()
        {
            DataSet paper = (DataSet)Session["paper"];
            string receiorgname = ddlDepartment.Text;
            dsinfo = wageBLL.upload(paper, receiorgname, rblProjectA.Text);
            if (dsinfo.strException != null)
            {
                Page.ClientScript.RegisterStartupScript(GetType(), "", "<script>alert('" + dsinfo.strException + "')</script>");
                // The session data is dropped after a failed upload, so the file has to be
                // uploaded again.
                Session.Remove("paper");
                return;
            }
            date1.Text = "";
            Page.ClientScript.RegisterStartupScript(GetType(), "", "<script>alert('共成功导入 '+'" + dsinfo.dsrowscount.ToString() + "'+' 行。')</script>");
            Session.Remove("paper");
            divloadf.Visible = false;
            divloadt.Visible = false;
            if (dsinfo.ds.Tables[0].Rows.Count > 0)
            {
                lbRowsNum1.Text = "导入错误 " + dsinfo.ds.Tables[0].Rows.Count.ToString() + " 行。见下表：";
                lbRowsNum1.Attributes.Add("style", "color :Red ; font-weight :bold ; font-size :16px");
                GridView1.DataSource = dsinfo.ds;
                GridView1.DataBind();
                btExcel.Visible = true;
                // Session["paper"] now holds the error rows, which btExcel exports.
                Session["paper"] = dsinfo.ds;
            }
            else
            {
                lbRowsNum1.Text = "";
                date1.Text = "";
            }
        }
        /// <summary>
        /// Works like loadin but also passes lbsql; after btLoadf2, lbsql holds the mapped field
        /// names in GridView2 row order.
        /// </summary>
        private void loadin2()
        {
            DataSet paper = (DataSet)Session["paper"];
            dsinfo = wageBLL.upload(paper, ddlDepartment.Text, rblProjectA.Text,lbsql.Text);
            if (dsinfo.strException != null)
            {
                Page.ClientScript.RegisterStartupScript(GetType(), "", "<script>alert('" + dsinfo.strException + "')</script>");
                Session.Remove("paper");
                return;
            }
            date1.Text = "";
            Page.ClientScript.RegisterStartupScript(GetType(), "", "<script>alert('共成功导入 '+'" + dsinfo.dsrowscount.ToString() + "'+' 行。')</script>");
            Session.Remove("paper");
            divloadf.Visible = false;
            divloadt.Visible = false;
            if (dsinfo.ds.Tables[0].Rows.Count > 0)
            {
                lbRowsNum1.Text = "导入错误 " + dsinfo.ds.Tables[0].Rows.Count.ToString() + " 行。见下表：";
                lbRowsNum1.Attributes.Add("style", "color :Red ; font-weight :bold ; font-size :16px");
                GridView1.DataSource = dsinfo.ds;
                GridView1.DataBind();
                btExcel.Visible = true;
                Session["paper"] = dsinfo.ds;
            }
            else
            {
                lbRowsNum1.Text = "";
                date1.Text = "";
            }
        }
        /// <summary>
        /// Registers each uploaded header that is not yet a field of the project, sets the
        /// department's field order, rebuilds lbsql and imports only if the headers then match.
        /// </summary>
        protected void btLoadf1_Click(object sender, EventArgs e)
        {
            string[] excelcol = lbexcel.Text.Split(',');
            dsinfo = projectB_BLL.selectFieldList(rblProjectA.Text);
            if (dsinfo.strException != null)
            {
                Page.ClientScript.RegisterStartupScript(GetType(), "", "<script>alert('" + dsinfo.strException + "')</script>");
            }
            else
            {
                StringBuilder sb = new StringBuilder();
                if (dsinfo.ds.Tables[0].Rows.Count > 0)
                {
                    for (int i = 0; i < dsinfo.ds.Tables[0].Rows.Count; i++)
                    {
                        sb.Append(dsinfo.ds.Tables[0].Rows[i]["字段名称"].ToString() + ",");
                    }
                }
                // When the project has no fields, sy holds a single empty string, so every valid
                // header counts as new.
                string[] sy = sb.ToString().TrimEnd(',').Split(',');
                for (int n = 0; n < excelcol.Count(); n++)
                {
                    // Accepts header lengths from 2 to 24 characters; the first header outside
                    // that range stops the whole process.
                    if (excelcol[n].ToString().Length > 1 && excelcol[n].ToString().Length < 25)
                    {
                        // "人员编号" is never registered as a field.
                        if (excelcol[n].ToString() != "人员编号" && !sy.Contains(excelcol[n].ToString()))
                        {
                            trinfo = projectB_BLL.insField(rblProjectA.Text.Trim(), excelcol[n].ToString());
                            if (trinfo.strException != null)
                            {
                                Page.ClientScript.RegisterStartupScript(GetType(), "", "<script>alert('" + trinfo.strException + "')</script>");
                                return;
                            }
                            trinfo = projectB_BLL.upField();
                            if (trinfo.strException != null)
                            {
                                Page.ClientScript.RegisterStartupScript(GetType(), "", "<script>alert('" + trinfo.strException + "')</script>");
                                return;
                            }
                        }
                    }
                    else
                    {
                        Page.ClientScript.RegisterStartupScript(GetType(), "", "<script>alert('字段" + HttpUtility.JavaScriptStringEncode(excelcol[n].ToString()) + "字数请控制在2-25之间。')</script>");
                        return;
                    }
                }

                // Called with "0" before the per-column calls; if it fails, no positions are
                // written.
                trinfo = projectB_BLL.updataFieldAndDepartment(rblProjectA.Text, ddlDepartment.Text, "0");
                if (trinfo.strException != null)
                {
                    Page.ClientScript.RegisterStartupScript(GetType(), "", "<script>alert('" + trinfo.strException + "')</script>");
                    return;
                }
                for (int i = 0; i < excelcol.Count(); i++)
                {
                    if (excelcol[i].ToString() != "人员编号")
                    {
                        // The position passed is the header's 1-based index in the upload, and
                        // "人员编号" still uses up its index. For example, "人员编号,A,B" gives A position
                        // 2 and B position 3.
                        trinfo = projectB_BLL.updataFieldAndDepartment(rblProjectA.Text.Trim(), excelcol[i].ToString(), ddlDepartment.Text.Trim(), (i+1).ToString());
                        if (trinfo.strException != null)
                        {
                            Page.ClientScript.RegisterStartupScript(GetType(), "", "<script>alert('" + trinfo.strException + "')</script>");
                            return;
                        }
                    }
                }
                trinfo = projectB_BLL.upField();
                // lbsql is rebuilt from the stored configuration and compared with the headers in
                // the same way as in viewLoad.
                viewSQLField();
                string[] selnodename = lbsql.Text.Trim().Split(',');
                excelcol = lbexcel.Text.Trim().Split(',');
                bool flog = true;
                if (selnodename.Count() == excelcol.Count())
                {
                    for (int j = 0; j < excelcol.Count(); j++)
                    {
                        if (!selnodename.Contains(excelcol[j]))
                        {
                            flog = false;
                            break;
                        }
                    }
                    if (flog == true)
                    {
                        loadin();
                    }
                    else
                    {
                        Page.ClientScript.RegisterStartupScript(GetType(), "", "<script>alert('更新项目异常，请重试1。')</script>");
                        return;
                    }
                }
                else
                {
                    Page.ClientScript.RegisterStartupScript(GetType(), "", "<script>alert('更新项目异常，请重试2。')</script>");
                    return;
                }
            }
        }
        /// <summary>
        /// Reads the mapping from GridView2: each row's label is an expected field and its dropdown
        /// is the chosen uploaded header. lbsql and lbexcel are rebuilt in grid order.
        /// </summary>
        protected void btLoadf2_Click(object sender, EventArgs e)
        {
            DropDownList ddl;
            StringBuilder sbexcel = new StringBuilder();
            StringBuilder sbsql = new StringBuilder();
            for (int i = 0; i < GridView2.Rows.Count; i++)
            {
                ddl = (DropDownList)GridView2.Rows[i].Cells[1].FindControl("ddl1");
                Label lb = (Label)GridView2.Rows[i].Cells[0].Controls[1];

                sbexcel.Append("," + ddl.Text);
                sbsql.Append("," + lb.Text);
            }
            lbsql.Text = sbsql.ToString().TrimStart(',');
            lbexcel.Text = sbexcel.ToString().TrimStart(',');

            string[] excel = sbexcel.ToString().TrimStart(',').Split(',');

            string[] sql = sbsql.ToString().TrimStart(',').Split(',');

            DataSet paper = (DataSet)Session["paper"];
            if (paper == null)
            {
                return;
            }
            // Pairwise check: two fields mapped to the same header stop the import with an alert
            // naming that header.
            for (int i = 0; i < excel.Length - 1; i++)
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
            // Each chosen header first gets a temporary name "lscol" plus its index, so that
            // renaming a column to a field name can't collide with another uploaded header still
            // to be renamed, as when A and B are swapped.
            for (int i = 0; i < excel.Length; i++)
            {
                Random val = new Random();
                string col = "lscol" + i.ToString();

                // While the temporary name is taken, random digits are appended until it is
                // unique.
                while (paper.Tables[0].Columns.Contains(col))
                {
                    col = col + ((val.Next(1000) + 1) * 10 + val.Next(10));
                }
                paper.Tables[0].Columns[excel[i]].ColumnName = col;
                excel[i] = col;
            }
            // Runs backwards so that removing a column doesn't shift the indexes still to be
            // visited; unmapped columns are dropped, except the four columns that are always kept.
            for (int i = paper.Tables[0].Columns.Count - 1; i >= 0; i--)
            {
                if (!excel.Contains(paper.Tables[0].Columns[i].ColumnName) && paper.Tables[0].Columns[i].ColumnName != "人员编号" && paper.Tables[0].Columns[i].ColumnName != "姓名" && paper.Tables[0].Columns[i].ColumnName != "所属机构" && paper.Tables[0].Columns[i].ColumnName != "日期")
                {
                    paper.Tables[0].Columns.Remove(paper.Tables[0].Columns[i].ColumnName);
                }
            }
            // Renames each temporary column to its expected field name, leaving sql[i] and
            // excel[i] in the same order.
            for (int i = 0; i < sql.Length; i++)
            {
                if (sql[i] != excel[i])
                {
                    paper.Tables[0].Columns[excel[i]].ColumnName = sql[i];
                }
            }
            loadin2();
        }

        /// <summary>
        /// A new project changes the expected fields, so lbsql is rebuilt and the earlier results
        /// are cleared.
        /// </summary>
        protected void rblProjectA_SelectedIndexChanged(object sender, EventArgs e)
        {
            viewSQLField();
            GridView1.DataSource = null;
            GridView1.DataBind();
            lbRowsNum1.Text = "";
            btExcel.Visible = false;
        }

        /// <summary>
        /// Same reset as for a project change, because the expected fields depend on the department
        /// as well.
        /// </summary>
        protected void ddlDepartment_SelectedIndexChanged(object sender, EventArgs e)
        {
            viewSQLField();
            GridView1.DataSource = null;
            GridView1.DataBind();
            lbRowsNum1.Text = "";
            btExcel.Visible = false;
        }
    }
}
