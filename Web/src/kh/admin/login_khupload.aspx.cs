/*
 * Imports evaluation scores for one department and one period from an uploaded Excel file. On
 * first load the page refreshes department data, binds the departments and the unlocked periods,
 * and stores the department's expected column list in lbsql. An upload reads the sheet, checks its
 * columns against lbsql, looks up each staff member, computes a weighted score and a grade, shows
 * up to ten rows, and keeps the full DataSet in Session["paper"]. btLoadt then writes that DataSet
 * for the chosen period. Any rows that fail are put back into Session["paper"] so btExcel can
 * export them.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Web;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Text;
using System.Data;

namespace Web.kh.admin
{
    public class login_khupload : System.Web.UI.Page
    {
        protected System.Web.UI.HtmlControls.HtmlHead Head1;
        protected System.Web.UI.HtmlControls.HtmlForm form1;
        protected DropDownList ddlDate;
        protected DropDownList ddlDepartment;
        protected FileUpload FileUpload1;
        protected Button btLoad1;
        protected Label Label1;
        protected Label lbRowsNum1;
        protected ImageButton ImageButton1;
        protected System.Web.UI.HtmlControls.HtmlTable tableview;
        protected GridView GridView1;
        protected Button btExcel;
        protected Label lbsql;
        protected Label lbexcel;
        protected Button btLoadt;

        /// <summary>
        /// dsinfo holds the result of most BLL calls, and each call overwrites the previous result,
        /// so copy out what you need before the next call (viewLoad keeps dt for this reason).
        /// </summary>
        GARTATRO.Model.datasetinfo dsinfo = new GARTATRO.Model.datasetinfo();
        GARTATRO.Model.transitinfo trinfo = new GARTATRO.Model.transitinfo();
        GARTATRO.BLL.LS_xls xlsBLL = new GARTATRO.BLL.LS_xls();
        KH.BLL.KH_Evaluation evaluationBLL = new KH.BLL.KH_Evaluation();
        KH.BLL.KH_ProjectB projectB_BLL = new KH.BLL.KH_ProjectB();
        KH.BLL.KH_Level levelBLL = new KH.BLL.KH_Level();
        lspublic lspub = new lspublic();
        GARTATRO.Model.mg mg = new GARTATRO.Model.mg();
        GARTATRO.BLL.LS_Staff staffBLL = new GARTATRO.BLL.LS_Staff();

        /// <summary>
        /// Runs the access check on every request. Response.Redirect with one argument ends the
        /// response, so the cast below only runs when a session object exists.
        /// </summary>
        protected void Page_Load(object sender, EventArgs e)
        {
            if (Session["mg"] == null)
            {
                Response.Redirect("/admin/default.aspx");
            }
            GARTATRO.Model.mg user = (GARTATRO.Model.mg)Session["mg"];
            if (!user.mgrank.Contains("超级管理员") && !user.mgrank.Contains("考核管理员"))
            {
                string script = "<script language=javascript>alert('您没有管理权限。');window.parent.location.href='/navigation/admin/main.aspx'</script>";
                // On a postback the alert script replaces the whole response and the event
                // handlers never run. On a first load the script is registered and initialisation
                // is skipped.
                if (Page.IsPostBack)
                {
                    Response.Clear();
                    Response.Write(script);
                    Response.End();
                }
                ClientScript.RegisterStartupScript(this.GetType(), "", script);
                return;
            }
            // The order matters. Departments are refreshed before they are bound. viewSQLField
            // reads ddlDepartment.Text, so it must run after ddlDepartmentbind has selected the
            // first department.
            if (!Page.IsPostBack)
            {
                mg = user;
                upDepartment();
                ddlDepartmentbind();
                viewddlDate();
                viewSQLField();
            }
        }

        /// <summary>
        /// An empty ddlDate means viewddlDate found no unlocked period, so there is nothing to
        /// import into.
        /// </summary>
        protected void btLoad1_Click(object sender, EventArgs e)
        {
            if (ddlDate.Items.Count == 0)
            {
                Page.ClientScript.RegisterStartupScript(this.GetType(), "", "<script>alert('不是导入数据时间。')</script>");
                return;
            }
            viewLoad();
        }

        /// <summary>
        /// c is a page-level script variable shared by all rows. It holds the colour that was saved
        /// at the last mouseover.
        /// </summary>
        protected void GridView1_RowDataBound(object sender, GridViewRowEventArgs e)
        {
            if (e.Row.RowType == DataControlRowType.DataRow)//如果是绑定数据行 
            {
                //当鼠标停留时更改背景色 
                e.Row.Attributes.Add("onmouseover", "c=this.style.backgroundColor;this.style.backgroundColor='#99CCFF'");
                //当鼠标移开时还原背景色 
                e.Row.Attributes.Add("onmouseout", "this.style.backgroundColor=c");
            }
        }

        /// <summary>
        /// btExcel is only made visible in loadin after failed rows, so it normally exports those
        /// rows. The DataSet is removed before the export, so a second click does nothing.
        /// </summary>
        protected void btExcel_Click(object sender, EventArgs e)
        {
            DataSet ds = (DataSet)Session["paper"];
            if (ds == null)
            {
                return;
            }
            Session.Remove("paper");
            lspub.DtToExcel(ds.Tables[0], this.Page);
        }

        /// <summary>
        /// Serves a template for the selected department. The department's field rows are exported
        /// as a spreadsheet, or the static file under /share is sent when there are none. If the
        /// lookup reports an error, nothing happens.
        /// </summary>
        protected void ImageButton1_Click(object sender, ImageClickEventArgs e)
        {
            dsinfo = projectB_BLL.selectFieldAndDepartment(ddlDepartment.Text.Trim());
            if (dsinfo.strException == null)
            {
                if (dsinfo.ds.Tables[0].Rows.Count > 0)
                {
                    lspub.DtToExcel(dsinfo.ds.Tables[0], this.Page);
                    return;
                }
                else
                {
                    Response.Redirect("/share/kaohe.xls");
                }
            }
        }

        /// <summary>
        /// Data checked against one department must not be imported under another. So lbsql is
        /// rebuilt here, and both the pending DataSet and the import/export buttons are cleared.
        /// </summary>
        protected void ddlDepartment_SelectedIndexChanged(object sender, EventArgs e)
        {
            viewSQLField();
            lbRowsNum1.Text = "";
            btExcel.Visible = false;
            btLoadt.Visible = false;
            Session.Remove("paper");
        }

        protected void btLoadt_Click(object sender, EventArgs e)
        {
            loadin();
        }

        /// <summary>
        /// Only periods returned for the "未锁" state are offered. When there are none, the user is
        /// sent to the period setup page.
        /// </summary>
        private void viewddlDate()
        {
            dsinfo = evaluationBLL.selectevaluationdate_lock("未锁");
            if (dsinfo.strException != null)
            {
                Page.ClientScript.RegisterStartupScript(this.GetType(), "", "<script>alert('" + dsinfo.strException + "')</script>");
                return;
            }
            ddlDate.Items.Clear();
            ddlDate.DataSource = dsinfo.ds;
            ddlDate.DataTextField = "evaluationdate";
            ddlDate.DataBind();

            if (ddlDate.Items.Count == 0)
            {
                Page.ClientScript.RegisterStartupScript(this.GetType(), "", "<script>alert('没有可导入数据的考核周期，请添加考核周期或修改考核周期锁定状态。');window.location.href='login_khsetdate.aspx'</script>");
            }
        }

        private void ddlDepartmentbind()
        {
            ddlDepartment.Items.Clear();
            GARTATRO.Model.datasetinfo dsDepartment = projectB_BLL.selectField();
            if (dsDepartment.strException != null)
            {
                Page.ClientScript.RegisterStartupScript(this.GetType(), "", "<script>alert('" + dsDepartment.strException + "')</script>");
                return;
            }
            ddlDepartment.DataSource = dsDepartment.ds.Tables[0];
            ddlDepartment.DataTextField = "name";
            ddlDepartment.DataBind();

            if (ddlDepartment.Items.Count == 0)
            {
                Page.ClientScript.RegisterStartupScript(this.GetType(), "", "<script>alert('请确认已经设置了下属机构')</script>");
                return;
            }
        }

        /// <summary>
        /// An error here is reported, but it does not stop the rest of Page_Load, because the
        /// return only leaves this method.
        /// </summary>
        private void upDepartment()
        {
            trinfo = projectB_BLL.UpdateProjectB_Department();
            if (trinfo.strException != null)
            {
                Page.ClientScript.RegisterStartupScript(this.GetType(), "", "<script>alert('" + trinfo.strException + "')</script>");
                return;
            }
        }

        /// <summary>
        /// Validates the sheet and builds the scored preview without writing any evaluation data.
        /// It starts by clearing the grid and hiding both buttons.
        /// </summary>
        private void viewLoad()
        {
            GridView1.DataSource = null;
            GridView1.DataBind();
            btExcel.Visible = false;
            btLoadt.Visible = false;

            //--------判断上传文件格式
            string fileExtension = "", fileUploadname = FileUpload1.FileName;
            // 判断是否选择文件 
            if (fileUploadname == "")
            {
                Page.ClientScript.RegisterStartupScript(this.GetType(), "", "<script>alert('请选择文件。')</script>");
                return;
            }
            // Only the text after the last dot counts, lower-cased, so "Scores.XLSX" passes as
            // ".xlsx". A name with no dot keeps an empty extension and skips this check.
            int pos = fileUploadname.LastIndexOf(".");
            if (pos >= 0)
            {
                fileExtension = fileUploadname.Substring(pos).ToLower();
                if (fileExtension != ".xls" && fileExtension != ".xlsx")//判断是否是Excel文件
                {
                    Page.ClientScript.RegisterStartupScript(this.GetType(), "", "<script>alert('文件格式不正确，请上传EXCEL文件。')</script>");
                    return;
                }
            }
            // 在服务器端创建文件夹
            string UploadDirectory = lspub.filemappath() + "temp";
            if (!System.IO.Directory.Exists(UploadDirectory))
            {
                System.IO.Directory.CreateDirectory(UploadDirectory);
            }
            // The temp name is the 12-hour clock time plus the extension. For example, a .xlsx
            // uploaded at 15:04:05 is saved as temp\030405.xlsx.
            string tempfilename = UploadDirectory + @"\" + DateTime.Now.ToString("hhmmss") + fileExtension;
            FileUpload1.SaveAs(tempfilename);
            //---------未将以上操作分离到xlsBLL中是因为上操作与页面有关

            dsinfo = xlsBLL.uploadfile_xls(tempfilename);
            if (dsinfo.strException != null)
            {
                Page.ClientScript.RegisterStartupScript(this.GetType(), "", "<script>alert('" + dsinfo.strException + "')</script>");
                return;
            }

            // Dropping these descriptive and computed columns leaves only 人员编号 and the score
            // columns, which is what lbsql lists. The name, department, score and grade columns
            // are added back empty at the end of the check.
            if (dsinfo.ds.Tables[0].Columns.Contains("序号"))
            {
                dsinfo.ds.Tables["all"].Columns.Remove("序号");
            }
            if (dsinfo.ds.Tables[0].Columns.Contains("姓名"))
            {
                dsinfo.ds.Tables[0].Columns.Remove("姓名");
            }
            if (dsinfo.ds.Tables[0].Columns.Contains("所属机构"))
            {
                dsinfo.ds.Tables[0].Columns.Remove("所属机构");
            }
            if (dsinfo.ds.Tables[0].Columns.Contains("考核周期"))
            {
                dsinfo.ds.Tables[0].Columns.Remove("考核周期");
            }
            if (dsinfo.ds.Tables[0].Columns.Contains("评价人"))
            {
                dsinfo.ds.Tables[0].Columns.Remove("评价人");
            }
            if (dsinfo.ds.Tables[0].Columns.Contains("考核得分"))
            {
                dsinfo.ds.Tables[0].Columns.Remove("考核得分");
            }
            if (dsinfo.ds.Tables[0].Columns.Contains("考核等第"))
            {
                dsinfo.ds.Tables[0].Columns.Remove("考核等第");
            }
            if (dsinfo.ds.Tables[0].Columns.Contains("数据锁定"))
            {
                dsinfo.ds.Tables[0].Columns.Remove("数据锁定");
            }
            // The remaining column names are joined into lbexcel and split again into excelx. For
            // example, columns 人员编号, A and B give "人员编号,A,B".
            StringBuilder sb = new StringBuilder();
            for (int i = 0; i < dsinfo.ds.Tables[0].Columns.Count; i++)
            {
                sb.Append("," + dsinfo.ds.Tables[0].Columns[i].ToString());
            }
            lbexcel.Text = sb.ToString().TrimStart(new char[] { ',' });
            string[] excelx = lbexcel.Text.Trim().Split(new char[] { ',' });
            if (!excelx.Contains("人员编号"))
            {
                Page.ClientScript.RegisterStartupScript(this.GetType(), "", "<script>alert('EXCEL表中不存在人员编号列。')</script>");
                return;
            }
            DataSet ds = dsinfo.ds;
            // The sheet must have exactly the set of names in lbsql, in any order: the counts must
            // match and every sheet column must occur in lbsql. A mismatch found inside the loop
            // hides btLoadt but lets the method continue.
            string[] sql = lbsql.Text.Trim().Split(new char[] { ',' });
            if (sql.Count() == excelx.Count())
            {
                btLoadt.Visible = true;
                for (int i = 0; i < excelx.Count(); i++)
                {
                    if (!sql.Contains(excelx[i]))
                    {
                        btLoadt.Visible = false;
                        Page.ClientScript.RegisterStartupScript(this.GetType(), "", "<script>alert('EXCEL项目和系统项目不同，无法导入。')</script>");
                        break;
                    }
                }
            }
            else
            {
                btLoadt.Visible = false;
                Page.ClientScript.RegisterStartupScript(this.GetType(), "", "<script>alert('EXCEL项目和系统项目不同，无法导入。')</script>");
                return;
            }
            ds.Tables["all"].Columns.Add("姓名");
            ds.Tables["all"].Columns.Add("所属机构");
            ds.Tables["all"].Columns.Add("考核得分");
            ds.Tables["all"].Columns.Add("考核等第");

            dsinfo = projectB_BLL.selectFieldAndDepartment(ddlDepartment.Text);
            if (dsinfo.strException != null)
            {
                Page.ClientScript.RegisterStartupScript(this.GetType(), "", "<script>alert('" + dsinfo.strException + "')</script>");
                return;
            }
            DataTable dt = dsinfo.ds.Tables[0];

            // douDepartmen is the sum of the selected department's weight column over all of its
            // fields. It is the divisor for every staff score.
            int douDepartmen = 0;
            for (int i = 0; i < dt.Rows.Count; i++)
            {
                douDepartmen += Convert.ToInt32(dt.Rows[i][ddlDepartment.Text].ToString().Trim(), mg.cu());
            }

            // Each row must belong to a staff member of the selected department. The first row
            // that does not stops the whole preview.
            for (int i = 0; i < ds.Tables["all"].Rows.Count; i++)
            {
                int ksfdlj = 0;

                dsinfo = staffBLL.selectstaff_zhengjian(ds.Tables["all"].Rows[i]["人员编号"].ToString());
                if (dsinfo.strException != null)
                {
                    Page.ClientScript.RegisterStartupScript(this.GetType(), "", "<script>alert('" + dsinfo.strException + "')</script>");
                    return;
                }
                if (dsinfo.ds.Tables[0].Rows.Count > 0 && ddlDepartment.Text == dsinfo.ds.Tables[0].Rows[0]["所属机构"].ToString())
                {
                    DataTable dt2 = dsinfo.ds.Tables[0];
                    ds.Tables["all"].Rows[i]["姓名"] = dt2.Rows[0]["姓名"].ToString();
                    ds.Tables["all"].Rows[i]["所属机构"] = dt2.Rows[0]["所属机构"].ToString();

                    // Weighted sum: each configured field that appears in the sheet adds its
                    // integer score times the department's weight. With weights 2 and 3
                    // (douDepartmen 5) and scores 80 and 90, ksfdlj is 160 + 270 = 430. A blank or
                    // non-integer cell aborts with an alert that names the staff number.
                    for (int j = 0; j < dt.Rows.Count; j++)
                    {
                        if (excelx.Contains(dt.Rows[j]["字段名称"].ToString().Trim()))
                        {
                            int score;
                            if (!int.TryParse(ds.Tables["all"].Rows[i][dt.Rows[j]["字段名称"].ToString().Trim()].ToString(), System.Globalization.NumberStyles.Integer, mg.cu(), out score))
                            {
                                btLoadt.Visible = false;
                                Page.ClientScript.RegisterStartupScript(this.GetType(), "", "<script>alert('人员编号为" + ds.Tables["all"].Rows[i]["人员编号"].ToString() + "的员工得分不是整数，请确认后重新提交。')</script>");
                                return;
                            }
                            ksfdlj += score * Convert.ToInt32(dt.Rows[j][ddlDepartment.Text].ToString().Trim(), mg.cu());
                        }
                    }
                    // The division is done in double so the fraction is kept. For example, 431 / 5
                    // gives 86.2, not 86.
                    double ksdf = Math.Round((double)ksfdlj / (double)douDepartmen, 2);
                    ds.Tables["all"].Rows[i]["考核得分"] = ksdf.ToString(mg.cu());

                    // The grade is the first level row, in the order returned, whose levelnum the
                    // score reaches. With thresholds listed as 90, 75, 60, a score of 86.2 gets
                    // the second level's name. A score below every threshold leaves the grade
                    // empty.
                    dsinfo = levelBLL.selectlevel();
                    if (dsinfo.ds.Tables[0].Rows.Count > 0)
                    {
                        for (int j = 0; j < dsinfo.ds.Tables[0].Rows.Count; j++)
                        {
                            if (ksdf >= Convert.ToInt32(dsinfo.ds.Tables[0].Rows[j]["levelnum"].ToString().Trim(), mg.cu()))
                            {
                                ds.Tables["all"].Rows[i]["考核等第"] = dsinfo.ds.Tables[0].Rows[j]["levelname"].ToString().Trim();
                                break;
                            }
                        }
                    }
                }
                else
                {
                    Page.ClientScript.RegisterStartupScript(this.GetType(), "", "<script>alert('本机构中不存在人员编号为" + ds.Tables["all"].Rows[i]["人员编号"].ToString() + "的员工，请确认后重新提交。')</script>");
                    return;
                }
            }
            // The preview copies at most the first ten rows, as strings, into an empty clone. The
            // full DataSet goes to Session["paper"] for loadin.
            DataTable dtt = ds.Tables["all"].Clone();
            int rowsNum = 10;
            if (ds.Tables["all"].Rows.Count < 10)
            {
                rowsNum = ds.Tables["all"].Rows.Count;
            }
            for (int i = 0; i < rowsNum; i++)
            {
                DataRow newRow = dtt.NewRow();
                for (int j = 0; j < ds.Tables["all"].Columns.Count; j++)
                {
                    newRow[j] = ds.Tables["all"].Rows[i][j].ToString();
                }
                dtt.Rows.Add(newRow);
            }
            GridView1.DataSource = dtt;
            GridView1.DataBind();
            lbRowsNum1.Text = "EXCEL文件中共有 " + ds.Tables["all"].Rows.Count.ToString() + " 行数据。";
            Session["paper"] = ds;
        }

        /// <summary>
        /// Writes the DataSet prepared by viewLoad into the chosen period for the selected
        /// department. The period is read again first, so a period that has been locked in the
        /// meantime is refused. Rows returned in dsinfo.ds count as failures: they are shown in
        /// GridView1 and stored back in Session["paper"] for btExcel.
        /// </summary>
        private void loadin()
        {
            dsinfo = evaluationBLL.selectevaluationdate(ddlDate.Text.Trim());
            if (dsinfo.strException != null)
            {
                Page.ClientScript.RegisterStartupScript(this.GetType(), "", "<script>alert('" + dsinfo.strException + "')</script>");
                return;
            }
            if (dsinfo.ds.Tables[0].Rows.Count > 0)
            {
                if (dsinfo.ds.Tables[0].Rows[0]["lock"].ToString().Trim() == "锁")
                {
                    Page.ClientScript.RegisterStartupScript(this.GetType(), "", "<script>alert('数据处于锁定状态，您没有修改权限。')</script>");
                    return;
                }
            }
            else
            {
                Page.ClientScript.RegisterStartupScript(this.GetType(), "", "<script>alert('此周期目前不能导入。')</script>");
                return;
            }
            DataSet ds = (DataSet)Session["paper"];
            string depart = ddlDepartment.Text;
            dsinfo = evaluationBLL.updateevaluation(ds, ddlDate.Text.Trim(), depart);
            if (dsinfo.strException != null)
            {
                Page.ClientScript.RegisterStartupScript(this.GetType(), "", "<script>alert('" + dsinfo.strException + "')</script>");
                Session.Remove("paper");
                return;
            }
            Page.ClientScript.RegisterStartupScript(this.GetType(), "", "<script>alert('共成功导入 '+'" + dsinfo.dsrowscount.ToString() + "'+' 行。')</script>");
            Session.Remove("paper");
            btLoadt.Visible = false;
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
            }
        }

        /// <summary>
        /// Builds lbsql as "人员编号" followed by the first column of each field row for the selected
        /// department, for example "人员编号,A,B". viewLoad compares the sheet's columns against it.
        /// </summary>
        private void viewSQLField()
        {
            dsinfo = projectB_BLL.selectFieldAndDepartment(ddlDepartment.Text.Trim());
            if (dsinfo.strException != null)
            {
                Page.ClientScript.RegisterStartupScript(this.GetType(), "", "<script>alert('" + dsinfo.strException + "')</script>");
                return;
            }
            StringBuilder sb = new StringBuilder();
            for (int i = 0; i < dsinfo.ds.Tables[0].Rows.Count; i++)
            {
                sb.Append("," + dsinfo.ds.Tables[0].Rows[i][0].ToString());
            }
            lbsql.Text = "人员编号" + sb.ToString();
        }

    }
}
