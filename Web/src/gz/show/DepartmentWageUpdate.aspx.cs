/*
 * Lets a user with wage rights for at least one department upload an Excel sheet of wage figures,
 * check its columns against the field list set up for the chosen project and department, and pass
 * it to the wage layer for import. Page_Load fills the department and project lists, and
 * ViewSQLField writes the expected columns into lbsql. ViewLoad saves and reads the upload, fills
 * name, department and date for each row, compares the columns with lbsql and keeps the DataSet in
 * Session["paper"] for later postbacks. When the columns match, the user imports directly with
 * Loadin. Otherwise the user first registers the Excel columns as project fields (BtLoadf1Click),
 * or maps the columns by hand in GridView2 (BtLoadf2Click, then Loadin2). Rows the wage layer
 * rejects are shown and kept in the session for export.
 */
using System;
using System.Data;
using System.Text;
using System.Collections.Generic;
using System.Linq;
using System.Web;
using System.Web.UI;
using System.Web.UI.WebControls;

using GARTATRO.BLL;
using GARTATRO.Model;
using GZ.BLL;

namespace Web.gz.show
{
    public partial class DepartmentWageUpdate : System.Web.UI.Page
    {
        private readonly LSPermission lsPBLL = new LSPermission();
        private readonly GZWage wageBLL = new GZWage();
        private readonly GZProjectB projectB_BLL = new GZProjectB();
        private readonly LSXls xlsBLL = new LSXls();
        /// <summary>
        /// Holds the result of whichever business call ran last, so each call overwrites the
        /// previous result.
        /// </summary>
        private DataSetInfo dsinfo = new DataSetInfo();
        private TransitInfo trinfo = new TransitInfo();
        private readonly GZProject projectBLL = new GZProject();
        /// <summary>
        /// Replaced in Page_Load by the logged-in user from the session; its Cu() supplies the
        /// culture for string conversions here.
        /// </summary>
        private Mg mg = new Mg();
        private readonly LsClass LsC = new LsClass();
        private readonly LSStaff staffBLL = new LSStaff();

        #region//加载
        protected void Page_Load(object sender, EventArgs e)
        {
            if (Session["mg"] == null)
            {
                // Response.Redirect(string) ends the response, so the session cast below is not
                // reached without a logged-in user.
                Response.Redirect("/Default.aspx");
            }
            
            mg = (Mg)Session["mg"];
            // Departments this user may manage for "工资"; an empty array means no rights, and the
            // response ends after an alert.
            string[] d = lsPBLL.GetDepartment(mg.MgId, "工资");
            if (d.Length > 0)
            {
                if (!Page.IsPostBack)
                {
                    // Runs only on the first request, before the project tree is read, so the
                    // lists are built from the updated data.
                    projectB_BLL.UpdateProjectBDepartment();
                    projectB_BLL.UpdateProjectBProjectA();
                    ddlDepartment.DataSource = d;
                    ddlDepartment.DataBind();
                    dsinfo = projectBLL.SelectTree();
                    if (dsinfo.StrException != null)
                    {
                        Page.ClientScript.RegisterStartupScript(GetType(), "", "<script>alert('" + dsinfo.StrException + "')</script>");
                        return;
                    }
                    rblProjectA.DataSource = dsinfo.Ds.Tables[0];
                    rblProjectA.DataTextField = "project";
                    rblProjectA.DataBind();
                    if (rblProjectA.Items.Count > 0)
                    {
                        // Selects the first project so that ViewSQLField has a project to query.
                        rblProjectA.Items[0].Selected = true;
                        ViewSQLField();
                    }
                    else
                    {
                        // Every alert on this page is registered with the same type and an empty
                        // key, so only the first one registered in a request reaches the browser.
                        Page.ClientScript.RegisterStartupScript(GetType(), "", "<script>alert('请到联系管理员添加模块')</script>");
                    }
                }
            }
            else
            {
                Response.Write("<script>alert('您没有管理权限。')</script>");
                Response.End();
            }
        }

        private void ViewSQLField()
        {
            // Builds lbsql as "人员编号" followed by the "字段名称" values set up for the current project
            // and department. For example, fields A and B give "人员编号,A,B". That label is the
            // reference list used by ViewLoad and BtLoadf1Click, and it also feeds the rows of
            // GridView2.
            string[] fieldNames = projectB_BLL.GetField(rblProjectA.Text, ddlDepartment.Text, "所有").AsEnumerable().Select(d => d.Field<string>("字段名称")).ToArray();
            lbsql.Text = "人员编号," + string.Join(",", fieldNames);
        }
        private void ViewLoad()
        {
            // Clears any earlier preview, mapping grid and export button before the new file is
            // checked.
            GridView1.DataSource = null;
            GridView1.DataBind();
            GridView2.DataSource = null;
            GridView2.DataBind();
            btExcel.Visible = false;
            string houzui = "";
            string fileName = FileUpload1.FileName;

            if (string.IsNullOrWhiteSpace(fileName))
            {
                Page.ClientScript.RegisterStartupScript(GetType(), "", "<script>alert('请选择文件。')</script>");
                return;
            }
            // A file name without a dot skips the extension check, and the file is then saved with
            // no extension.
            int t = fileName.LastIndexOf(".");
            if (t >= 0)
            {
                houzui = fileName.Substring(t).ToLower(mg.Cu());
                if (houzui != ".xls" && houzui != ".xlsx")
                {
                    Page.ClientScript.RegisterStartupScript(GetType(), "", "<script>alert('文件格式不正确，请上传EXCEL文件。')</script>");
                    return;
                }
            }
            string p = LsC.FileMappath() + "temp";
            if (!System.IO.Directory.Exists(p))
            {
                System.IO.Directory.CreateDirectory(p);
            }
            // A GUID name gives each upload its own temp file under the mapped "temp" folder.
            string Wjm = p + "\\" + Guid.NewGuid().ToString("N") + houzui;
            FileUpload1.SaveAs(Wjm);

            dsinfo = xlsBLL.UploadFileXls(Wjm);
            if (dsinfo.StrException != null)
            {
                Page.ClientScript.RegisterStartupScript(GetType(), "", "<script>alert('" + dsinfo.StrException + "')</script>");
                return;
            }

            // The page fills these three columns itself, so they are dropped from the upload.
            // Without this, the Columns.Add calls further down would throw on a duplicate name,
            // and the columns would also be counted in lbexcel.
            if (dsinfo.Ds.Tables[0].Columns.Contains("姓名"))
            {
                dsinfo.Ds.Tables[0].Columns.Remove("姓名");
            }
            if (dsinfo.Ds.Tables[0].Columns.Contains("所属机构"))
            {
                dsinfo.Ds.Tables[0].Columns.Remove("所属机构");
            }
            if (dsinfo.Ds.Tables[0].Columns.Contains("日期"))
            {
                dsinfo.Ds.Tables[0].Columns.Remove("日期");
            }

            StringBuilder s = new StringBuilder();
            for (int i = 0; i < dsinfo.Ds.Tables[0].Columns.Count; i++)
            {
                s.Append("," + dsinfo.Ds.Tables[0].Columns[i].ToString());
            }
            // lbexcel now holds the uploaded column names in sheet order, for example "人员编号,A,B".
            lbexcel.Text = s.ToString().TrimStart(',');
            string[] excelcol = lbexcel.Text.Trim().Split(',');
            //显示上传的excel页面
            DataSet ds1 = dsinfo.Ds;
            DataTable dt1 = ds1.Tables["all"].Clone();
            // The preview keeps at most ten rows, converted to strings: 25 rows give 10, and 4
            // rows give 4.
            int _n = 10;
            if (ds1.Tables["all"].Rows.Count < 10)
            {
                _n = ds1.Tables["all"].Rows.Count;
            }
            for (int i = 0; i < _n; i++)//前十行
            {
                DataRow dr = dt1.NewRow();
                for (int j = 0; j < ds1.Tables["all"].Columns.Count; j++)
                {
                    dr[j] = ds1.Tables["all"].Rows[i][j].ToString();
                }
                dt1.Rows.Add(dr);
            }

            GridView1.DataSource = dt1;
            GridView1.DataBind();


            // Checked after the preview is bound, so the user still sees the sheet when the staff
            // number column is missing.
            if (!excelcol.Contains("人员编号"))
            {
                Page.ClientScript.RegisterStartupScript(GetType(), "", "<script>alert('EXCEL表中不存在人员编号列。')</script>");
                return;
            }
            //增加三列
            dsinfo.Ds.Tables["all"].Columns.Add("姓名");
            dsinfo.Ds.Tables["all"].Columns.Add("所属机构");
            dsinfo.Ds.Tables["all"].Columns.Add("日期");
            divloadf.Visible = false;
            divloadt.Visible = false;
            // textcol is the expected field list, and ddlcol is the list of departments this user
            // may manage.
            string[] textcol = lbsql.Text.Trim().Split(',');
            string[] ddlcol = new string[ddlDepartment.Items.Count];
            for (int i = 0; i < ddlDepartment.Items.Count; i++)
            {
                ddlcol[i] = ddlDepartment.Items[i].Text;
            }

            for (int i = 0; i < ds1.Tables["all"].Rows.Count; i++)
            {
                // Each row's staff number is looked up. The first number that is not found, or
                // whose "所属机构" is outside ddlcol, stops the whole load with an alert, and
                // Session["paper"] is not written on that path.
                dsinfo = staffBLL.GetStaffStaffId(ds1.Tables["all"].Rows[i]["人员编号"].ToString());
                if (dsinfo.StrException != null)
                {
                    Page.ClientScript.RegisterStartupScript(GetType(), "", "<script>alert('" + dsinfo.StrException + "')</script>");
                    return;
                }
                if (dsinfo.Ds.Tables[0].Rows.Count > 0)
                {
                    if (ddlcol.Contains(dsinfo.Ds.Tables[0].Rows[0]["所属机构"].ToString()))
                    {
                        ds1.Tables["all"].Rows[i]["姓名"] = dsinfo.Ds.Tables[0].Rows[0]["姓名"].ToString();
                        ds1.Tables["all"].Rows[i]["所属机构"] = dsinfo.Ds.Tables[0].Rows[0]["所属机构"].ToString();
                        // The date is stored with its hyphens removed, so "YYYY-MM-DD" becomes
                        // "YYYYMMDD".
                        ds1.Tables["all"].Rows[i]["日期"] = date1.Text.Trim().Replace("-", "");
                    }
                    else
                    {
                        Page.ClientScript.RegisterStartupScript(GetType(), "", "<script>alert('人员编号" + HttpUtility.JavaScriptStringEncode(ds1.Tables["all"].Rows[i]["人员编号"].ToString()) + "不在管理范围内，请修改后重新提交。')</script>");
                        return;
                    }
                }
                else
                {
                    Page.ClientScript.RegisterStartupScript(GetType(), "", "<script>alert('系统中不存在人员编号" + HttpUtility.JavaScriptStringEncode(ds1.Tables["all"].Rows[i]["人员编号"].ToString()) + "，请修改后重新提交。')</script>");
                    return;
                }
            }

            // A match needs the same number of columns, and every Excel column must be in lbsql;
            // order does not matter. With lbsql "人员编号,A,B", Excel "B,人员编号,A" shows divloadt, while
            // "人员编号,A,C" shows divloadf.
            if (textcol.Length == excelcol.Length)
            {
                //匹配字段
                divloadf.Visible = false;
                divloadt.Visible = true;
                for (int i = 0; i < excelcol.Length; i++)
                {
                    if (!textcol.Contains(excelcol[i]))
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

            if (divloadf.Visible)
            {
                // Each GridView2 row is one expected field; GridView2RowDataBound then offers the
                // Excel columns beside it.
                GridView2.DataSource = lbsql.Text.Split(',');
                GridView2.DataBind();
            }
            // Reached only when every row passed the staff checks, so only a fully checked DataSet
            // is stored in the session below.
            lbRowsNum1.Text = "EXCEL文件中共有 " + ds1.Tables["all"].Rows.Count + " 行数据。";
            //保存到session
            Session["paper"] = ds1;
        }

        protected void BtLoad1Click(object sender, EventArgs e)
        {
            // If ViewLoad already registered an alert, the date alert below shares its empty key
            // and is not shown.
            ViewLoad();
            Page.ClientScript.RegisterStartupScript(GetType(), "", "<script>alert('本次导入工资日期为："+HttpUtility.JavaScriptStringEncode(date1.Text)+"')</script>");
        }

        //匹配表列
        protected void GridView2RowDataBound(object sender, GridViewRowEventArgs e)
        {
            // Each mapping row gets a dropdown of the Excel columns from lbexcel. The column whose
            // name equals the expected field in the row's label is preselected; when there is
            // none, the list is shown in red for a manual choice. Controls[1] of the first cell is
            // expected to be that label.
            if (e.Row.RowType == DataControlRowType.DataRow)
            {
                string[] s = lbexcel.Text.Split(',');
                DropDownList ddl1 = (DropDownList)e.Row.FindControl("ddl1");
                ddl1.DataSource = s;
                ddl1.DataBind();
                Label lab1 = (Label)e.Row.Cells[0].Controls[1];
                //当统计数据(text)在下拉菜单有，就选择它,否则变红色
                if (ddl1.Items.FindByText(lab1.Text.Trim()) != null)
                {
                    ddl1.Text = lab1.Text.Trim();
                }
                else
                {
                    ddl1.Attributes.Add("style", "color :Red ");
                }
            }
        }

        //鼠标经过
        protected void GridView1RowDataBound(object sender, GridViewRowEventArgs e)
        {
            if (e.Row.RowType == DataControlRowType.DataRow)
            {
                // The row's previous colour is kept in the client-side variable c and restored on
                // mouseout.
                e.Row.Attributes.Add("onmouseover", "c=this.style.backgroundColor;this.style.backgroundColor='#99CCFF'");
                e.Row.Attributes.Add("onmouseout", "this.style.backgroundColor=c");
            }
        }

        //验证失败导出EXCEL
        protected void BtExcelClick(object sender, EventArgs e)
        {
            // Exports the first table of the stored DataSet. After a failed import, Loadin has
            // replaced it with the error rows. The DataSet is removed first, so a second click
            // returns without exporting.
            DataSet ds = (DataSet)Session["paper"];
            if (ds == null)
            {
                return;
            }
            Session.Remove("paper");
            LsC.DtToExcel(ds.Tables[0], Page);
        }

        protected void ImageButton1Click(object sender, ImageClickEventArgs e)
        {
            // Offers a template: the configured field list is exported when it has rows; otherwise
            // the static workbook is downloaded.
            DataTable dt = projectB_BLL.GetField(rblProjectA.Text, ddlDepartment.Text, "所有");
            if (dt.Rows.Count > 0)
            {
                LsC.DtToExcel(dt, Page);
            }
            else
            {
                Response.Redirect("/share/gongzi.xls");
            }
        }

        #region 导入

        protected void BtLoadtClick(object sender, EventArgs e)
        {
            Loadin();
        }
        //直接导入
        private void Loadin()
        {
            DataSet ds = (DataSet)Session["paper"];
            string department = ddlDepartment.Text;
            // The wage layer returns a count of imported rows in DsRowsCount and the rejected rows
            // in Ds.Tables[0].
            dsinfo = wageBLL.Upload(ds, department, rblProjectA.Text);
            if (dsinfo.StrException != null)
            {
                //数据库配置错误
                Page.ClientScript.RegisterStartupScript(GetType(), "", "<script>alert('" + dsinfo.StrException + "')</script>");
                // The stored upload is dropped after an error, so the user has to load the file
                // again.
                Session.Remove("paper");
                return;
            }

            date1.Text = "";
            Page.ClientScript.RegisterStartupScript(GetType(), "", "<script>alert('共成功导入 '+'" + dsinfo.DsRowsCount + "'+' 行。')</script>");
            Session.Remove("paper");
            divloadf.Visible = false;
            divloadt.Visible = false;
            // When rows were rejected, they replace the session data so that btExcel exports
            // exactly these rows.
            if (dsinfo.Ds.Tables[0].Rows.Count > 0)
            {
                lbRowsNum1.Text = "导入错误 " + dsinfo.Ds.Tables[0].Rows.Count + " 行。见下表：";
                lbRowsNum1.Attributes.Add("style", "color :Red ; font-weight :bold ; font-size :16px");
                GridView1.DataSource = dsinfo.Ds;
                GridView1.DataBind();
                btExcel.Visible = true;
                Session["paper"] = dsinfo.Ds;
            }
            else
            {
                //导入无验证错误消息列的文件
                lbRowsNum1.Text = "";
                date1.Text = "";
            }
        }
        //select导入
        private void Loadin2()
        {
            DataSet ds = (DataSet)Session["paper"];
            // Same flow as Loadin, but it also passes lbsql, which BtLoadf2Click has set to the
            // field names in GridView2 row order.
            dsinfo = wageBLL.Upload(ds, ddlDepartment.Text, rblProjectA.Text, lbsql.Text);
            if (dsinfo.StrException != null)
            {
                //数据库配置错误
                Page.ClientScript.RegisterStartupScript(GetType(), "", "<script>alert('" + dsinfo.StrException + "')</script>");
                Session.Remove("paper");
                return;
            }

            date1.Text = "";
            Page.ClientScript.RegisterStartupScript(GetType(), "", "<script>alert('共成功导入 '+'" + dsinfo.DsRowsCount + "'+' 行。')</script>");
            Session.Remove("paper");
            divloadf.Visible = false;
            divloadt.Visible = false;
            if (dsinfo.Ds.Tables[0].Rows.Count > 0)
            {
                lbRowsNum1.Text = "导入错误 " + dsinfo.Ds.Tables[0].Rows.Count + " 行。见下表：";
                lbRowsNum1.Attributes.Add("style", "color :Red ; font-weight :bold ; font-size :16px");
                GridView1.DataSource = dsinfo.Ds;
                GridView1.DataBind();
                btExcel.Visible = true;
                Session["paper"] = dsinfo.Ds;
            }
            else
            {
                //导入无验证错误消息列的文件
                lbRowsNum1.Text = "";
                date1.Text = "";
            }
        }
        //更新项目字段后导入
        protected void BtLoadf1Click(object sender, EventArgs e)
        {
            // Registers each Excel column that is missing from the project's fields as a new
            // field, renumbers the department's fields to follow the Excel order, then imports
            // only if lbsql now matches the sheet.
            string[] excelcol = lbexcel.Text.Split(',');
            string[] _colname = projectB_BLL.GetField(rblProjectA.Text);
            for (int i = 0; i < excelcol.Length; i++)
            {
                // A name is accepted only with 2 to 24 characters. The first name outside that
                // range stops the step, and fields added earlier in the loop are not undone here.
                if (excelcol[i].ToString().Length > 1 && excelcol[i].ToString().Length < 25)
                {
                    if (excelcol[i].ToString() != "人员编号" && !_colname.Contains(excelcol[i].ToString()))
                    {
                        // Each new field is inserted and saved with Up() on its own; an error
                        // reported by Up() stops the loop.
                        projectB_BLL.Ins(rblProjectA.Text.Trim(), excelcol[i].ToString());
                        trinfo = projectB_BLL.Up();
                        if (trinfo.StrException != null)
                        {
                            Page.ClientScript.RegisterStartupScript(GetType(), "", "<script>alert('" + trinfo.StrException + "')</script>");
                            return;
                        }
                    }
                }
                else
                {
                    Page.ClientScript.RegisterStartupScript(GetType(), "", "<script>alert('字段" + HttpUtility.JavaScriptStringEncode(excelcol[i].ToString()) + "字数请控制在2-25之间。')</script>");
                    return;
                }
            }
            // All of the department's fields for the project are first set to "0". Each Excel
            // column then gets its 1-based sheet position, so "人员编号,A,B" gives A "2" and B "3";
            // "人员编号" is skipped but still uses a position.
            projectB_BLL.UpdataFieldAndDepartment(rblProjectA.Text, ddlDepartment.Text, "0");
            for (int i = 0; i < excelcol.Length; i++)
            {
                if (excelcol[i].ToString() != "人员编号")
                {
                    projectB_BLL.UpAndDepartment(rblProjectA.Text.Trim(), excelcol[i].ToString(), ddlDepartment.Text.Trim(), (i + 1).ToString());
                }
            }
            trinfo = projectB_BLL.Up();
            // lbsql is read again from storage and checked with the same count-and-contains rule
            // as ViewLoad.
            ViewSQLField();
            _colname = lbsql.Text.Trim().Split(',');
            excelcol = lbexcel.Text.Trim().Split(',');
            bool boo = true;
            if (_colname.Length == excelcol.Length)
            {
                for (int i = 0; i < excelcol.Length; i++)
                {
                    if (!_colname.Contains(excelcol[i]))
                    {
                        boo = false;
                        break;
                    }
                }
                if (boo)
                {
                    Loadin();
                }
                else
                {
                    Page.ClientScript.RegisterStartupScript(GetType(), "", "<script>alert('更新项目异常，请重试1。')</script>");
                }
            }
            else
            {
                Page.ClientScript.RegisterStartupScript(GetType(), "", "<script>alert('更新项目异常，请重试2。')</script>");
            }
        }
        protected void BtLoadf2Click(object sender, EventArgs e)
        {
            DropDownList ddl;
            StringBuilder excelcol = new StringBuilder();
            StringBuilder textcol=new StringBuilder();
            // For each expected field in GridView2, this collects the Excel column chosen in its
            // dropdown, keeping the row order in both lists.
            for (int j = 0; j < GridView2.Rows.Count; j++)
            {
                //excel listbox
                ddl = (DropDownList)GridView2.Rows[j].Cells[1].FindControl("ddl1");
                //table
                Label lab = (Label)GridView2.Rows[j].Cells[0].Controls[1];
                excelcol.Append("," + ddl.Text);
                textcol.Append("," + lab.Text);
            }
            lbsql.Text = textcol.ToString().TrimStart(',');
            lbexcel.Text = excelcol.ToString().TrimStart(',');

            string[] ecxelcolumn = excelcol.ToString().TrimStart(',').Split(',');
            string[] textcolum = textcol.ToString().TrimStart(',').Split(',');

            DataSet ds2 = (DataSet)Session["paper"];//取excel的dataset
            if (ds2 == null)
            {
                return;
            }
            //下拉选中是否重复
            for (int i = 0; i < ecxelcolumn.Length - 1; i++)
            {
                for (int j = i + 1; j < ecxelcolumn.Length; j++)
                {
                    if (ecxelcolumn[i] == ecxelcolumn[j])
                    {
                        Page.ClientScript.RegisterStartupScript(GetType(), "", "<script>alert('" + HttpUtility.JavaScriptStringEncode(ecxelcolumn[i]) + "有重复。')</script>");
                        return;
                    }
                }
            }
            //把要修改的列修改为不重复数
            for (int i = 0; i < ecxelcolumn.Length; i++)
            {
                Random ran = new Random();
                string _col = "lscol" + i.ToString();
                while (ds2.Tables[0].Columns.Contains(_col))
                {
                    _col += ((ran.Next(1000) + 1) * 10 + ran.Next(10)).ToString(mg.Cu());
                }
                ds2.Tables[0].Columns[ecxelcolumn[i]].ColumnName = _col;
                ecxelcolumn[i] = _col;
            }
            //删除之外的excel列
            for (int i = ds2.Tables[0].Columns.Count - 1; i >= 0; i--)
            {
                if (!ecxelcolumn.Contains(ds2.Tables[0].Columns[i].ColumnName) && ds2.Tables[0].Columns[i].ColumnName != "人员编号" && ds2.Tables[0].Columns[i].ColumnName != "姓名" && ds2.Tables[0].Columns[i].ColumnName != "所属机构" && ds2.Tables[0].Columns[i].ColumnName != "日期")
                {
                    ds2.Tables[0].Columns.Remove(ds2.Tables[0].Columns[i].ColumnName);
                }
            }
            //修改excel的列，按下拉菜单排序
            for (int i = 0; i < textcolum.Length; i++)
            {
                // Each temporary name is renamed to its field name, so the table's column names
                // now match the lbsql order passed by Loadin2.
                if (textcolum[i] != ecxelcolumn[i])
                {
                    ds2.Tables[0].Columns[ecxelcolumn[i]].ColumnName = textcolum[i];
                }

            }
            Loadin2();
        }

        #endregion

        protected void RblProjectASelectedIndexChanged(object sender, EventArgs e)
        {
            // Reloads the expected fields for the new project and clears the previous result;
            // Session["paper"] is left as it was.
            ViewSQLField();
            GridView1.DataSource = null;
            GridView1.DataBind();
            lbRowsNum1.Text = "";
            btExcel.Visible = false;
        }

        protected void DdlDepartmentSelectedIndexChanged(object sender, EventArgs e)
        {
            // Same reset as a project change, since the field list depends on the department too.
            ViewSQLField();
            GridView1.DataSource = null;
            GridView1.DataBind();
            lbRowsNum1.Text = "";
            btExcel.Visible = false;
        }

        protected void GridView1RowCreated(object sender, GridViewRowEventArgs e)
        {
            e.Row.Style.Add("word-break", "overflow-wrap");
            // Integer division gives each cell an equal share of the width, so 7 cells get 14%
            // each, 98% in all.
            int i = (100 / e.Row.Cells.Count);
            for (int k = 0; k < e.Row.Cells.Count; k++)
            {
                e.Row.Cells[k].Attributes.Add("style", "width:" + i.ToString(mg.Cu()) + "%");
            }
        }
    }
    #endregion
}
