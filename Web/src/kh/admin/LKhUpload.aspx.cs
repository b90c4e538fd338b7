/*
 * Imports a spreadsheet of per-staff item scores for one department into one unlocked evaluation
 * period. The spreadsheet is first checked against the department's configured items, then saved.
 * On first load the page refreshes department data, fills the department and period lists, and
 * records the expected column list in lbsql. ViewLoad saves the upload to a temp folder, reads it,
 * strips fixed columns and compares the remaining headers with lbsql. It then adds name,
 * department, weighted score and grade to each row, previews up to ten rows and keeps the whole
 * DataSet in Session["paper"]. Loadin writes that DataSet for the chosen period and puts any
 * failed rows back into Session["paper"] so BtExcelClick can export them.
 */
using System;
using System.Data;
using System.Linq;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.HtmlControls;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using System.Xml.Linq;
using System.Text;
using System.IO;
using System.Globalization;
using GARTATRO.Model;

namespace Web.kh.admin
{
    public partial class LKhUpload : System.Web.UI.Page
    {
        /// <summary>
        /// Shared result holder that most lookups overwrite, so a value read from it is only valid
        /// until the next call assigns it.
        /// </summary>
        DataSetInfo dsinfo = new DataSetInfo();
        TransitInfo trinfo = new TransitInfo();
        private readonly GARTATRO.BLL.LSXls xlsBLL = new GARTATRO.BLL.LSXls();
        private readonly KH.BLL.KHEvaluation evaluationBLL = new KH.BLL.KHEvaluation();
        private readonly KH.BLL.KHProjectB projectB_BLL = new KH.BLL.KHProjectB();
        private readonly KH.BLL.KHLevel levelBLL = new KH.BLL.KHLevel();
        private readonly LsClass LsC = new LsClass();
        private Mg mg = new Mg();
        private readonly GARTATRO.BLL.LSStaff staffBLL = new GARTATRO.BLL.LSStaff();

        protected void Page_Load(object sender, EventArgs e)
        {

            if (Session["mg"] == null) //判断Session变量是否过期
            { Response.Redirect("/admin/Default.aspx"); }
            // Response.Redirect with one argument ends the response, so this cast only runs when a
            // session object is present.
            mg = (Mg)Session["mg"];
            // Permission check for the 考核 module, using the login and rank from the session
            // object.
            LsC.PermissionsAdmin(this.Page, "考核", mg.MgLogin, mg.MgRank);

            if (!Page.IsPostBack)
            {
                UpDepartment();

                DdlDepartmentBind();

                ViewDdlDate();

                // ViewSQLField must run after DdlDepartmentBind because it reads
                // ddlDepartment.Text to build the expected column list.
                ViewSQLField();
            }
        }
        //考核周期
        private void ViewDdlDate()
        {
            // Only periods whose lock state is 未锁 are offered, so data can go only into an
            // unlocked period; with none, the user is sent to LKhSetdate.aspx.
            dsinfo = evaluationBLL.SelectEvaluationDateLock("未锁");
            if (dsinfo.StrException != null)
            {
                Page.ClientScript.RegisterStartupScript(this.GetType(), "", "<script>alert('" + dsinfo.StrException + "')</script>");
                return;
            }
            ddlDate.Items.Clear();
            ddlDate.DataSource = dsinfo.Ds;
            ddlDate.DataTextField = "evaluationdate";
            ddlDate.DataBind();
            if (ddlDate.Items.Count == 0) { Page.ClientScript.RegisterStartupScript(this.GetType(), "", "<script>alert('没有可导入数据的考核周期，请添加考核周期或修改考核周期锁定状态。');window.location.href='LKhSetdate.aspx'</script>"); }

        }
        //机构列表
        private void DdlDepartmentBind()
        {
            ddlDepartment.Items.Clear();
            ddlDepartment.DataSource = projectB_BLL.SelectField();
            ddlDepartment.DataBind();
            if (ddlDepartment.Items.Count == 0)
            { Page.ClientScript.RegisterStartupScript(this.GetType(), "", "<script>alert('请确认已经设置了下属机构')</script>"); return; }

        }
        //导入
        protected void BtLoad1Click(object sender, EventArgs e)
        {
            // An empty period list means no unlocked period exists, so the import is refused
            // before the file is touched.
            if (ddlDate.Items.Count == 0)
            { Page.ClientScript.RegisterStartupScript(this.GetType(), "", "<script>alert('不是导入数据时间。')</script>"); return; }
            ViewLoad();
        }
        private void ViewLoad()
        {
            // Clears the previous preview and hides both action buttons; btLoadt is shown again
            // only when the new file passes the header comparison.
            GridView1.DataSource = null; GridView1.DataBind(); btExcel.Visible = false; btLoadt.Visible = false;
            string extname = "";
            string fileInfo = FileUpload1.FileName;
            if (string.IsNullOrWhiteSpace(fileInfo))
            { Page.ClientScript.RegisterStartupScript(this.GetType(), "", "<script>alert('请选择文件。')</script>"); return; }
            else
            {
                // Only the text after the last dot is checked, case-insensitively; a name with no
                // dot skips the check and is saved with an empty extension.
                int j = fileInfo.LastIndexOf(".");
                if (j >= 0)
                {
                    extname = fileInfo.Substring(j).ToLower();
                    if (extname != ".xls" && extname != ".xlsx")
                    { Page.ClientScript.RegisterStartupScript(this.GetType(), "", "<script>alert('文件格式不正确，请上传EXCEL文件。')</script>"); return; }

                }

            }
            string fileName = LsC.FileMappath() + "temp";
            if (!Directory.Exists(fileName)) { Directory.CreateDirectory(fileName); }

            // The saved name is the current time as hhmmss (12-hour clock) plus the extension,
            // e.g. 031522.xlsx, inside the temp folder.
            fileName += @"\" + DateTime.Now.ToString("hhmmss") + extname;
            FileUpload1.SaveAs(fileName);

            dsinfo = xlsBLL.UploadFileXls(fileName);
            if (dsinfo.StrException != null)
            {
                Page.ClientScript.RegisterStartupScript(this.GetType(), "", "<script>alert('" + dsinfo.StrException + "')</script>");
                return;
            }

            //去掉导入数据中的固定字段.
            if (dsinfo.Ds.Tables[0].Columns.Contains("序号")) { dsinfo.Ds.Tables["all"].Columns.Remove("序号"); }
            // Fixed columns are dropped so that only 人员编号 and score item columns remain for the
            // comparison with lbsql.
            if (dsinfo.Ds.Tables[0].Columns.Contains("姓名")) { dsinfo.Ds.Tables[0].Columns.Remove("姓名"); }
            if (dsinfo.Ds.Tables[0].Columns.Contains("所属机构")) { dsinfo.Ds.Tables[0].Columns.Remove("所属机构"); }
            if (dsinfo.Ds.Tables[0].Columns.Contains("考核周期")) { dsinfo.Ds.Tables[0].Columns.Remove("考核周期"); }
            if (dsinfo.Ds.Tables[0].Columns.Contains("评价人")) { dsinfo.Ds.Tables[0].Columns.Remove("评价人"); }
            if (dsinfo.Ds.Tables[0].Columns.Contains("考核得分")) { dsinfo.Ds.Tables[0].Columns.Remove("考核得分"); }
            if (dsinfo.Ds.Tables[0].Columns.Contains("考核等第")) { dsinfo.Ds.Tables[0].Columns.Remove("考核等第"); }
            if (dsinfo.Ds.Tables[0].Columns.Contains("数据锁定")) { dsinfo.Ds.Tables[0].Columns.Remove("数据锁定"); }

            // Builds a comma list of the remaining headers, e.g. 人员编号,A,B, shows it in lbexcel and
            // splits it back into arrexcel.
            StringBuilder sblfield = new StringBuilder();
            for (int i = 0; i < dsinfo.Ds.Tables[0].Columns.Count; i++)
            { sblfield.Append("," + dsinfo.Ds.Tables[0].Columns[i].ToString()); }
            lbexcel.Text = sblfield.ToString().TrimStart(',');
            string[] arrexcel = lbexcel.Text.Trim().Split(',');

            // 人员编号 is required because every row is looked up by it below.
            if (!arrexcel.Contains("人员编号")) { Page.ClientScript.RegisterStartupScript(this.GetType(), "", "<script>alert('EXCEL表中不存在人员编号列。')</script>"); return; }

            DataSet paper = dsinfo.Ds;

            string[] arrsql = lbsql.Text.Trim().Split(',');

            // The upload matches only if both lists have the same length and every Excel header
            // appears in lbsql; column order does not matter. A length mismatch returns at once,
            // while an unknown header inside the loop only hides btLoadt and stops the loop, so
            // scoring and the preview still run.
            if (arrsql.Length == arrexcel.Length)
            {
                btLoadt.Visible = true;
                for (int i = 0; i < arrexcel.Length; i++)
                {
                    if (!arrsql.Contains(arrexcel[i]))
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


            #region "excel和系统项目一致时，添加检查项字段，计算得分，机构"

            //添加检查项目
            paper.Tables["all"].Columns.Add("姓名");
            // These columns are filled per row below and are added after the comparison, so they
            // never count as Excel headers.
            paper.Tables["all"].Columns.Add("所属机构");

            paper.Tables["all"].Columns.Add("考核得分");
            paper.Tables["all"].Columns.Add("考核等第");

            //计算满分
            dsinfo = projectB_BLL.SelectFieldAndDepartment(ddlDepartment.Text);
            if (dsinfo.StrException != null)
            { Page.ClientScript.RegisterStartupScript(this.GetType(), "", "<script>alert('" + dsinfo.StrException + "')</script>"); return; }
            DataTable dtsub = dsinfo.Ds.Tables[0];
            // Full mark: each dtsub row is a score item whose weight sits in the column named
            // after the selected department, and allsub is their sum; weights 2 and 3 give allsub
            // = 5.
            Int32 allsub = 0;
            for (int i = 0; i < dtsub.Rows.Count; i++)
            {
                allsub += Convert.ToInt32(dtsub.Rows[i][ddlDepartment.Text].ToString().Trim(), mg.Cu());
                //满分数
            }
            //计算得分

            for (int k = 0; k < paper.Tables["all"].Rows.Count; k++)
            {
                int scoreAdd = 0;

                //添加姓名
                dsinfo = staffBLL.GetStaffStaffId(paper.Tables["all"].Rows[k]["人员编号"].ToString());
                if (dsinfo.StrException != null)
                { Page.ClientScript.RegisterStartupScript(this.GetType(), "", "<script>alert('" + dsinfo.StrException + "')</script>"); return; }
                // A row is accepted only if the staff number exists and that person belongs to the
                // selected department; any other row aborts the whole preview with an alert before
                // Session["paper"] is set.
                if (dsinfo.Ds.Tables[0].Rows.Count > 0 && ddlDepartment.Text == dsinfo.Ds.Tables[0].Rows[0]["所属机构"].ToString())
                {
                    DataTable dtsuser = dsinfo.Ds.Tables[0];
                    paper.Tables["all"].Rows[k]["姓名"] = dtsuser.Rows[0]["姓名"].ToString();

                    //添加机构
                    paper.Tables["all"].Rows[k]["所属机构"] = dtsuser.Rows[0]["所属机构"].ToString();

                    //添加得分
                    for (int s = 0; s < dtsub.Rows.Count; s++)
                    {
                        // Only items that are also Excel columns add to the score, and each such
                        // cell must parse as an integer or the preview stops.
                        if (arrexcel.Contains(dtsub.Rows[s]["字段名称"].ToString().Trim()))
                        {
                            //得分 = 分值×权重
                            int cellScore;
                            if (!int.TryParse(paper.Tables["all"].Rows[k][dtsub.Rows[s]["字段名称"].ToString().Trim()].ToString(), NumberStyles.Integer, mg.Cu(), out cellScore))
                            { Page.ClientScript.RegisterStartupScript(this.GetType(), "", "<script>alert('人员编号为" + HttpUtility.JavaScriptStringEncode(paper.Tables["all"].Rows[k]["人员编号"].ToString()) + "的员工得分不是整数，请确认后重新提交。')</script>"); return; }
                            scoreAdd += cellScore * Convert.ToInt32(dtsub.Rows[s][ddlDepartment.Text].ToString().Trim(), mg.Cu());
                        }
                    }
                    // Weighted average rounded to two places: cells 80 and 90 with weights 2 and 3
                    // give scoreAdd = 160 + 270 = 430, and 430 / 5 = 86. Since the division is in
                    // double, allsub = 0 gives infinity or NaN rather than an exception.
                    double result = Math.Round((double)scoreAdd / allsub, 2);
                    // Stored as text with mg.Cu() as format provider; columns added by name alone
                    // are string columns.
                    paper.Tables["all"].Rows[k]["考核得分"] = result.ToString(mg.Cu());

                    //计算等第
                    dsinfo = levelBLL.SelectLevel();
                    // Grade rows are scanned in the order SelectLevel returns them, and the first
                    // whose levelnum the result reaches is used; if none matches, 考核等第 stays
                    // empty. The levels are re-read for every staff row.
                    if (dsinfo.Ds.Tables[0].Rows.Count > 0)
                    {
                        for (int j = 0; j < dsinfo.Ds.Tables[0].Rows.Count; j++)
                        {
                            if (result >= Convert.ToInt32(dsinfo.Ds.Tables[0].Rows[j]["levelnum"].ToString().Trim(), mg.Cu()))
                            {
                                paper.Tables["all"].Rows[k]["考核等第"] = dsinfo.Ds.Tables[0].Rows[j]["levelname"].ToString().Trim();
                                break;
                            }
                        }
                    }
                }
                else
                {
                    Page.ClientScript.RegisterStartupScript(this.GetType(), "", "<script>alert('本机构中不存在人员编号为" + HttpUtility.JavaScriptStringEncode(paper.Tables["all"].Rows[k]["人员编号"].ToString()) + "的员工，请确认后重新提交。')</script>"); return;
                }



            }
            #endregion

            // The preview copies at most the first ten rows into an empty clone with the same
            // columns, as text; lbRowsNum1 still reports the full row count.
            DataTable dtshow = paper.Tables["all"].Clone();
            int rowsNum = 10;
            if (paper.Tables["all"].Rows.Count < 10) { rowsNum = paper.Tables["all"].Rows.Count; }
            for (int i = 0; i < rowsNum; i++)
            {
                DataRow row = dtshow.NewRow();
                for (int j = 0; j < paper.Tables["all"].Columns.Count; j++)
                {
                    row[j] = paper.Tables["all"].Rows[i][j].ToString();
                }
                dtshow.Rows.Add(row);
            }

            GridView1.DataSource = dtshow;
            GridView1.DataBind();

            lbRowsNum1.Text = "EXCEL文件中共有 " + paper.Tables["all"].Rows.Count.ToString() + " 行数据。";
            // The full computed DataSet is kept across postbacks for Loadin and BtExcelClick.
            Session["paper"] = paper;

        }
        //数据库字段
        private void ViewSQLField()
        {
            // lbsql becomes 人员编号 followed by the first column of each item row for the department,
            // e.g. 人员编号,A,B; this is the list ViewLoad compares headers against.
            dsinfo = projectB_BLL.SelectFieldAndDepartment(ddlDepartment.Text.Trim());
            if (dsinfo.StrException != null)
            { Page.ClientScript.RegisterStartupScript(this.GetType(), "", "<script>alert('" + dsinfo.StrException + "')</script>"); return; }
            StringBuilder sblfield = new StringBuilder();
            for (int i = 0; i < dsinfo.Ds.Tables[0].Rows.Count; i++)
            { sblfield.Append("," + dsinfo.Ds.Tables[0].Rows[i][0].ToString()); }
            lbsql.Text = "人员编号" + sblfield.ToString();
        }
        //显示模板
        protected void ImageButton1Click(object sender, ImageClickEventArgs e)
        {
            // With items configured, their table is sent as an Excel file to serve as the
            // template; otherwise the static /share/kaohe.xls is served, and on a lookup error
            // nothing happens.
            dsinfo = projectB_BLL.SelectFieldAndDepartment(ddlDepartment.Text.Trim());
            if (dsinfo.StrException == null)
            {
                if (dsinfo.Ds.Tables[0].Rows.Count > 0)
                {
                    LsC.DtToExcel(dsinfo.Ds.Tables[0], this.Page);
                }
                else
                {
                    Response.Redirect("/share/kaohe.xls");
                }
            }

        }
        protected void GridView1RowDataBound(object sender, GridViewRowEventArgs e)
        {
            //鼠标经过时,行背景色变
            if (e.Row.RowType == DataControlRowType.DataRow)
            {
                //鼠标经过时,行背景色变色
                e.Row.Attributes.Add("onmouseover", "c=this.style.backgroundColor;this.style.backgroundColor='#99CCFF'");
                //鼠标移出时，行背景色恢复
                e.Row.Attributes.Add("onmouseout", "this.style.backgroundColor=c");
            }

        }
        protected void BtExcelClick(object sender, EventArgs e)
        {
            // Exports the first table of whatever Session["paper"] holds, either the preview
            // DataSet or the failed rows left by Loadin. Removing it means a second click reports
            // nothing to export.
            DataSet paper = (DataSet)Session["paper"];
            if (paper == null)
            { btExcel.Visible = false; Page.ClientScript.RegisterStartupScript(this.GetType(), "", "<script>alert('没有可导出的数据。')</script>"); return; }
            Session.Remove("paper");
            LsC.DtToExcel(paper.Tables[0], this.Page);
        }

        protected void DdlDepartmentSelectedIndexChanged(object sender, EventArgs e)
        {
            // Rebuilds lbsql for the new department and discards any prepared upload, so data
            // scored for one department cannot be written under another.
            ViewSQLField();
            lbRowsNum1.Text = "";
            btExcel.Visible = false;
            btLoadt.Visible = false;
            Session.Remove("paper");
        }
        protected void BtLoadtClick(object sender, EventArgs e)
        {
            Loadin();
        }
        private void Loadin()
        {
            // The period is re-read at submit time, so a period locked (锁) since the preview, or
            // no longer found, is refused.
            dsinfo = evaluationBLL.SelectEvaluationDate(ddlDate.Text.Trim());
            if (dsinfo.StrException != null)
            {
                Page.ClientScript.RegisterStartupScript(this.GetType(), "", "<script>alert('" + dsinfo.StrException + "')</script>");
                return;
            }
            if (dsinfo.Ds.Tables[0].Rows.Count > 0)
            {
                if (dsinfo.Ds.Tables[0].Rows[0]["lock"].ToString().Trim() == "锁")
                { Page.ClientScript.RegisterStartupScript(this.GetType(), "", "<script>alert('数据处于锁定状态，您没有修改权限。')</script>"); return; }
            }
            else
            { Page.ClientScript.RegisterStartupScript(this.GetType(), "", "<script>alert('此周期目前不能导入。')</script>"); return; }

            // Session["paper"] comes from ViewLoad, which is also the only code that makes btLoadt
            // visible.
            DataSet paper = (DataSet)Session["paper"];

            //导入本周期数据;
            string strDepartment = ddlDepartment.Text;
            dsinfo = evaluationBLL.UpdateEevaluation(paper, ddlDate.Text.Trim(), strDepartment);
            if (dsinfo.StrException != null)
            {
                Page.ClientScript.RegisterStartupScript(this.GetType(), "", "<script>alert('" + dsinfo.StrException + "')</script>");
                Session.Remove("paper");
                return;
            }
            // DsRowsCount is reported as the imported row count, while Ds holds the rows that
            // failed.
            Page.ClientScript.RegisterStartupScript(this.GetType(), "", "<script>alert('共成功导入 '+'" + dsinfo.DsRowsCount.ToString(mg.Cu()) + "'+' 行。')</script>");

            Session.Remove("paper");
            btLoadt.Visible = false;

            // Failed rows replace the preview and are kept in Session["paper"], so btExcel exports
            // them rather than the uploaded data.
            if (dsinfo.Ds.Tables[0].Rows.Count > 0)
            {
                lbRowsNum1.Text = "导入错误 " + dsinfo.Ds.Tables[0].Rows.Count.ToString() + " 行。见下表：";
                lbRowsNum1.Attributes.Add("style", "color :Red ; font-weight :bold ; font-size :16px");
                GridView1.DataSource = dsinfo.Ds;
                GridView1.DataBind();
                btExcel.Visible = true;
                Session["paper"] = dsinfo.Ds;
            }
            else
            { lbRowsNum1.Text = ""; }

        }
        protected void GridView1RowCreated(object sender, GridViewRowEventArgs e)
        {
            e.Row.Style.Add("word-break", "overflow-wrap");
            // Splits the width evenly with integer division: 3 cells get 33% each and 7 get 14%,
            // leaving any remainder unassigned.
            int num = 100 / e.Row.Cells.Count;
            for (int i = 0; i < e.Row.Cells.Count; i++)
            {
                e.Row.Cells[i].Attributes.Add("style", "width:" + num.ToString(mg.Cu()) + "%");
            }
        }
        private void UpDepartment()
        {
            // Refreshes department data through the project BLL; on error it only alerts, and the
            // page load continues.
            trinfo = projectB_BLL.UpdateProjectBDepartment();
            if (trinfo.StrException != null)
            { Page.ClientScript.RegisterStartupScript(this.GetType(), "", "<script>alert('" + trinfo.StrException + "')</script>"); return; }
        }
    }
}
