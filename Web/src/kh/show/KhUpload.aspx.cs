/*
 * Handles an evaluation-score import page: it checks that the user has departments to manage,
 * uploads an Excel sheet, validates and scores its rows, then imports the stored result into a
 * chosen evaluation period. The upload path (BtLoad1Click to ViewLoad) checks columns against the
 * department's item list in lbsql, looks up each staff member, computes a weighted score and
 * grade, and shows a preview. The processed DataSet is kept in Session["paper"] between requests;
 * Loadin later reads it to import, and BtExcelClick exports it. ViewSQLField must fill lbsql
 * before an upload is checked, and a department change clears any pending upload.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using System.Web;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Data;
using System.IO;
using GARTATRO.BLL;
using GARTATRO.Model;

namespace Web.kh.show
{
    public partial class KhUpload : System.Web.UI.Page
    {

        private readonly GARTATRO.BLL.LSPermission lsPBLL = new GARTATRO.BLL.LSPermission();
        private readonly GARTATRO.BLL.LSXls xlsBLL = new GARTATRO.BLL.LSXls();
        private readonly GARTATRO.BLL.LSStaff staffBLL = new GARTATRO.BLL.LSStaff();

        /// <summary>
        /// Shared result holders that each business call overwrites, so a method must read dsinfo
        /// or trinfo straight after its own call, before calling another method that reassigns
        /// them.
        /// </summary>
        private GARTATRO.Model.DataSetInfo dsinfo = new GARTATRO.Model.DataSetInfo();
        private GARTATRO.Model.TransitInfo trinfo = new GARTATRO.Model.TransitInfo();

        private readonly KH.BLL.KHEvaluation evaluationBLL = new KH.BLL.KHEvaluation();
        private readonly KH.BLL.KHProjectB projectB_BLL = new KH.BLL.KHProjectB();
        private readonly KH.BLL.KHLevel levelBLL = new KH.BLL.KHLevel();
        /// <summary>
        /// Replaced in Page_Load by the object stored in Session["mg"]; its MgId selects the
        /// departments and its Cu() result is passed to every culture-sensitive parse and format.
        /// </summary>
        private GARTATRO.Model.Mg mg = new GARTATRO.Model.Mg();

        private readonly LsClass LsC = new LsClass();
        
        
        protected void Page_Load(object sender, EventArgs e)
        {
            // Response.Redirect(string) ends the response, so the cast below only runs when the
            // session object exists.
            if (Session["mg"] == null) { Response.Redirect("/Default.aspx"); }
            mg = (GARTATRO.Model.Mg)Session["mg"];

            // Only departments this user holds the "考核" permission for are offered; an empty
            // result shows an alert and ends the response, so no control is filled.
            string[] sDep = lsPBLL.GetDepartment(mg.MgId, "考核");
            if (sDep.Length > 0)
            {
                if (!Page.IsPostBack)
                {
                    ddlDepartment.DataSource = sDep;
                    ddlDepartment.DataBind();                 

                    //更新机构字段
                    UpDepartment();
                    // The department list is bound first because ViewDdlDate and ViewSQLField read
                    // ddlDepartment's current text.
                    ViewDdlDate();
                    ViewSQLField();
                   

                }
            }
            else { Response.Write("<script>alert('您没有管理权限。')</script>"); Response.End(); }
        }

        protected void BtLoad1Click(object sender, EventArgs e)
        {
            // ddlDate is empty when no unlocked period exists, so uploading is refused before any
            // file is touched.
            if (ddlDate.Items.Count == 0)
            {
                Page.ClientScript.RegisterStartupScript(GetType(), "", "<script>alert('不是导入数据时间。')</script>"); return;
            }

            ViewLoad();
        }

        protected void BtLoadtClick(object sender, EventArgs e)
        {
            Loadin();
        }
        /// <summary>
        /// 导入数据
        /// </summary>
        private void Loadin()
        {

            // The period's lock state is reread at import time rather than trusted from the list
            // built when the page first loaded.
            dsinfo=evaluationBLL.SelectEvaluationDate(ddlDate.Text.Trim());             
                     
            if (dsinfo.StrException != null)
            {
                Page.ClientScript.RegisterStartupScript(GetType(), "", "<script>alert('" + dsinfo.StrException + "')</script>"); return;
            }
            else
            {
				if(dsinfo.Ds.Tables[0].Rows.Count>0)
				{
					// A period whose lock column is "锁" blocks the import; an empty result means
					// the selected date is not an evaluation period at all.
					if(dsinfo.Ds.Tables[0].Rows[0]["lock"].ToString().Trim()=="锁")
					{
						Page.ClientScript.RegisterStartupScript(GetType(), "", "<script>alert('数据处于锁定状态，您没有导入权限。')</script>"); return;
					}
				}
				else
				{
					Page.ClientScript.RegisterStartupScript(GetType(), "", "<script>alert('非数据导入时间。')</script>"); return;
				}				
            }

            // This is the scored DataSet that ViewLoad stored after the preview.
            DataSet ds = (DataSet)Session["paper"];
            string sDepartment = ddlDepartment.Text;

            // Judging by its use below, DsRowsCount counts rows imported successfully and Ds holds
            // the rows that failed.
            dsinfo = evaluationBLL.UpdateEevaluation(ds, ddlDate.Text.Trim(), sDepartment);
            if (dsinfo.StrException != null)
            {
                Page.ClientScript.RegisterStartupScript(GetType(), "", "<script>alert('" + dsinfo.StrException + "')</script>");
                Session.Remove("paper"); return;
            }
            else
            {
                // The count is joined into a JavaScript string expression so the alert reads as
                // one sentence.
                Page.ClientScript.RegisterStartupScript(GetType(), "", "<script>alert('共成功导入 '+'" + dsinfo.DsRowsCount.ToString() + "'+' 行。')</script>"); 
                Session.Remove("paper");
                btLoadt.Visible = false;
                if (dsinfo.Ds.Tables[0].Rows.Count > 0)
                {
                    lbRowsNum1.Text = "导入错误 " + dsinfo.Ds.Tables[0].Rows.Count.ToString() + " 行。见下表：";
                    lbRowsNum1.Attributes.Add("style", "color :Red ; font-weight :bold ; font-size :16px");
                    GridView1.DataSource = dsinfo.Ds;
                    GridView1.DataBind();

                    btExcel.Visible = true;
                    // Failed rows replace the imported data in the session so the Excel button
                    // exports only the errors.
                    Session["paper"] = dsinfo.Ds;
                }
                else
                {
                    lbRowsNum1.Text = "";
                }
            }
        }

        /// <summary>
        /// 赋值导入日期
        /// </summary>
        private void ViewDdlDate()
        {
            // Only periods whose lock state is "未锁" are listed as import targets.
            dsinfo = evaluationBLL.SelectEvaluationDateLock("未锁");
            if (dsinfo.StrException != null)
            {
                Page.ClientScript.RegisterStartupScript(GetType(), "", "<script>alert('" + dsinfo.StrException + "')</script>"); return;
            }
            else
            {
                ddlDate.Items.Clear();
                ddlDate.DataSource = dsinfo.Ds;
                ddlDate.DataTextField = "evaluationdate";
                ddlDate.DataBind();

                if (ddlDate.Items.Count == 0)
                {
                    // With no open period the user is sent back to Kh.aspx.
                    Page.ClientScript.RegisterStartupScript(GetType(), "", "<script>alert('没有可导入数据的考核周期。');window.location.href='Kh.aspx'</script>"); return;
                }
            }
        }

        protected void ImageButton1Click(object sender, ImageClickEventArgs e)
        {
            // Provides a template: the department's item list is exported as an Excel sheet, or a
            // fixed workbook is served when the department has no items.
            dsinfo = projectB_BLL.SelectFieldAndDepartment(ddlDepartment.Text.Trim());
            if (dsinfo.StrException == null)
            {
                
                    if (dsinfo.Ds.Tables[0].Rows.Count > 0)
                    {
                        LsC.DtToExcel(dsinfo.Ds.Tables[0], Page);
                    }
                    else
                    {
                        Response.Redirect("/share/kaohe.xls");
                    }               
            }

        }

        protected void BtExcelClick(object sender, EventArgs e)
        {
            // The stored table is removed before export, so a second click with nothing stored
            // does nothing.
            DataSet ds = (DataSet)Session["paper"];
            Session.Remove("paper");
            if (ds == null) { return; }

            LsC.DtToExcel(ds.Tables[0], Page);
        }

        void UpDepartment()
        {
            // Runs once on the first page load, before the period and item lists are built.
            trinfo = projectB_BLL.UpdateProjectBDepartment();
            if (trinfo.StrException != null)
            {
                Page.ClientScript.RegisterStartupScript(GetType(), "", "<script>alert('" + trinfo.StrException + "')</script>"); return;
            }
        }
        void ViewSQLField()
        {
            // Builds the expected column list: "人员编号" followed by each item name from column 0,
            // e.g. items A and B give "人员编号,A,B". ViewLoad splits this text to validate the
            // uploaded sheet.
            dsinfo = projectB_BLL.SelectFieldAndDepartment(ddlDepartment.Text.Trim());
            if (dsinfo.StrException != null)
            {
                Page.ClientScript.RegisterStartupScript(GetType(), "", "<script>alert('" + dsinfo.StrException + "')</script>"); return;
            }

            var sb=new StringBuilder();
            for (int i = 0; i < dsinfo.Ds.Tables[0].Rows.Count; i++)
            {
                sb.Append(","+dsinfo.Ds.Tables[0].Rows[i][0].ToString());
            }
            lbsql.Text = "人员编号"+sb.ToString();
        }

        /// <summary>
        /// 导入文件内容
        /// </summary>
        void ViewLoad()
        {
            // The previous preview and both action buttons are cleared so an earlier upload cannot
            // be imported or exported after a new one fails.
            GridView1.DataSource = null;
            GridView1.DataBind();
            btExcel.Visible = false;
            btLoadt.Visible = false;

            #region//文件检查
            string strExname = "";//文件后缀
            string sUploadfilepath = FileUpload1.FileName;

            if (string.IsNullOrWhiteSpace(sUploadfilepath))
            {
                Page.ClientScript.RegisterStartupScript(GetType(), "", "<script>alert('请选择文件。')</script>"); return;
            }
            //取出文件后缀
            int i = sUploadfilepath.LastIndexOf(".");
            if (i >= 0)
            {
                // Only the ".xls" and ".xlsx" extensions, compared in lower case, are accepted.
                strExname = sUploadfilepath.Substring(i).ToLower(mg.Cu());
                if (strExname != ".xls"&&strExname != ".xlsx")
                {
                    Page.ClientScript.RegisterStartupScript(GetType(), "", "<script>alert('文件格式不正确，请上传EXCEL文件。')</script>"); return;
                }
            }

            string newpath = LsC.FileMappath() + "temp";
            if (!Directory.Exists(newpath))
            {
                Directory.CreateDirectory(newpath);
            }
            // The saved file is named from the current time as hhmmss plus the original extension,
            // inside the temp folder created above.
            string dFile = newpath + "\\" + DateTime.Now.ToString("hhmmss", mg.Cu()) + strExname;

            FileUpload1.SaveAs(dFile); //保存在服务器上
            #endregion
            
            #region//读取EXCEL
            dsinfo = xlsBLL.UploadFileXls(dFile);
            if (dsinfo.StrException != null)
            {
                Page.ClientScript.RegisterStartupScript(GetType(), "", "<script>alert('" + dsinfo.StrException + "')</script>"); return;
            }
            // Columns that this page fills itself, or that carry no item score, are dropped so the
            // sheet's remaining columns can be compared with lbsql.
            if (dsinfo.Ds.Tables[0].Columns.Contains("序号"))
                dsinfo.Ds.Tables["all"].Columns.Remove("序号");
            if (dsinfo.Ds.Tables[0].Columns.Contains("姓名"))
                dsinfo.Ds.Tables[0].Columns.Remove("姓名");
            if (dsinfo.Ds.Tables[0].Columns.Contains("所属机构"))
                dsinfo.Ds.Tables[0].Columns.Remove("所属机构");
            if (dsinfo.Ds.Tables[0].Columns.Contains("考核周期"))
                dsinfo.Ds.Tables[0].Columns.Remove("考核周期");
            if (dsinfo.Ds.Tables[0].Columns.Contains("评价人"))
                dsinfo.Ds.Tables[0].Columns.Remove("评价人");
            if (dsinfo.Ds.Tables[0].Columns.Contains("考核得分"))
                dsinfo.Ds.Tables[0].Columns.Remove("考核得分");
            if (dsinfo.Ds.Tables[0].Columns.Contains("考核等第"))
                dsinfo.Ds.Tables[0].Columns.Remove("考核等第");
            if (dsinfo.Ds.Tables[0].Columns.Contains("数据锁定"))
                dsinfo.Ds.Tables[0].Columns.Remove("数据锁定");

            var sbEXCEL = new StringBuilder();
            for (int k = 0; k < dsinfo.Ds.Tables[0].Columns.Count; k++)
            {
                sbEXCEL.Append("," + dsinfo.Ds.Tables[0].Columns[k].ToString());
            }
            // Each name was prefixed with a comma, so the leading comma is trimmed before
            // splitting.
            lbexcel.Text = sbEXCEL.ToString().TrimStart(',');
            string[] sEXCEL = lbexcel.Text.Trim().Split(',');
            if (!sEXCEL.Contains("人员编号"))
            {
                Page.ClientScript.RegisterStartupScript(GetType(), "", "<script>alert('EXCEL表中不存在人员编号列。')</script>"); return;
            }
            DataSet ds = dsinfo.Ds;

            string[] sSQL = lbsql.Text.Trim().Split(',');
            // The sheet matches when it has as many columns as lbsql and every sheet column
            // appears in it. A mismatch hides the import button and ends the check, but scoring
            // and the preview still run below.
            if (sSQL.Length == sEXCEL.Length)
            {
                btLoadt.Visible = true;
                for (int k = 0; k < sEXCEL.Length; k++)
                {
                    if (!sSQL.Contains(sEXCEL[k]))
                    {
                        btLoadt.Visible = false; Page.ClientScript.RegisterStartupScript(GetType(), "", "<script>alert('EXCEL项目和系统项目不同，无法导入。')</script>"); break;
                    }
                }
            }
            else
            {
                btLoadt.Visible = false;
                Page.ClientScript.RegisterStartupScript(GetType(), "", "<script>alert('EXCEL项目和系统项目不同，无法导入。')</script>"); return;
            }
            #endregion
            // These columns are added only after the column comparison, so they are not part of
            // it.
            ds.Tables["all"].Columns.Add("姓名");
            ds.Tables["all"].Columns.Add("所属机构");
            ds.Tables["all"].Columns.Add("考核得分");
            ds.Tables["all"].Columns.Add("考核等第");
            //所属机构的项目。
            dsinfo = projectB_BLL.SelectFieldAndDepartment(ddlDepartment.Text);
            if (dsinfo.StrException != null)
            {
                Page.ClientScript.RegisterStartupScript(GetType(), "", "<script>alert('" + dsinfo.StrException + "')</script>"); return;
            }
            DataTable dtP = dsinfo.Ds.Tables[0];

            //核对员工和所属机构，计算得分
            for (int r = 0; r < ds.Tables["all"].Rows.Count; r++)
            {
                int intBaseTotal = 0;//默认分数
                int intExamineTotal = 0;//考核得分

                // Each row's 人员编号 must match a staff record whose 所属机构 equals the selected
                // department; any row that fails stops the whole upload with an alert.
                dsinfo = staffBLL.GetStaffStaffId(ds.Tables["all"].Rows[r]["人员编号"].ToString());
                if (dsinfo.StrException != null)
                {
                    Page.ClientScript.RegisterStartupScript(GetType(), "", "<script>alert('" + dsinfo.StrException + "')</script>"); return;
                }
                if (dsinfo.Ds.Tables[0].Rows.Count > 0 && ddlDepartment.Text == dsinfo.Ds.Tables[0].Rows[0]["所属机构"].ToString())
                {
                    DataTable dtTStaff = dsinfo.Ds.Tables[0];
                    ds.Tables["all"].Rows[r]["姓名"] = dtTStaff.Rows[0]["姓名"].ToString();
                    ds.Tables["all"].Rows[r]["所属机构"] = dtTStaff.Rows[0]["所属机构"].ToString();

                    for (int fc = 0; fc < dtP.Rows.Count; fc++)
                    {
                        // Each item row gives a field name and a weight, read from the column
                        // named after the selected department. Only items that appear in the sheet
                        // count toward the score.
                        if (sEXCEL.Contains(dtP.Rows[fc]["字段名称"].ToString().Trim()))
                        {
                            intBaseTotal += Convert.ToInt32(dtP.Rows[fc][ddlDepartment.Text].ToString().Trim(), mg.Cu());
                            int intScore;
                            // A score cell that is not an integer stops the whole upload and hides
                            // the import button.
                            if (!int.TryParse(ds.Tables["all"].Rows[r][dtP.Rows[fc]["字段名称"].ToString().Trim()].ToString(), System.Globalization.NumberStyles.Integer, mg.Cu(), out intScore))
                            {
                                btLoadt.Visible = false;
                                Page.ClientScript.RegisterStartupScript(GetType(), "", "<script>alert('人员编号为" + ds.Tables["all"].Rows[r]["人员编号"].ToString() + "的员工考核分数不是整数，请确认后重新提交。')</script>"); return;
                            }
                            intExamineTotal += intScore *
                                Convert.ToInt32(dtP.Rows[fc][ddlDepartment.Text].ToString().Trim(), mg.Cu());                                
                        }
                    }


                    // The weighted mean is scaled to 20: weights 3 and 2 with scores 4 and 5 give
                    // 22 × 20 / 5 = 88.
                    double dScore = intExamineTotal * 20.0 / intBaseTotal;
                    // The stored score is rounded to two decimals, but the grade below is chosen
                    // from the unrounded dScore.
                    ds.Tables["all"].Rows[r]["考核得分"] = Math.Round(dScore, 2).ToString(mg.Cu());
                    //得分和等第（等第由高往低得）
                    dsinfo = levelBLL.SelectLevel();
                    if (dsinfo.Ds.Tables[0].Rows.Count > 0)
                    {
                        for (int k = 0; k < dsinfo.Ds.Tables[0].Rows.Count; k++)
                        {                          
                            // The first level in returned order whose levelnum is at or below the
                            // score wins: with levels 90, 75 and 60, a score of 88 skips 90 and
                            // gets the 75 level. A score below every level leaves the grade empty.
                            if (dScore >= Convert.ToInt32(dsinfo.Ds.Tables[0].Rows[k]["levelnum"].ToString().Trim(), mg.Cu()))
                            {
                                ds.Tables["all"].Rows[r]["考核等第"] = dsinfo.Ds.Tables[0].Rows[k]["levelname"].ToString().Trim(); break;
                            }

                        }
                    }
                }
                else
                {
                    Page.ClientScript.RegisterStartupScript(GetType(), "", "<script>alert('本机构中不存在人员编号为" + ds.Tables["all"].Rows[r]["人员编号"].ToString() + "的员工，请确认后重新提交。')</script>"); return;
                }
            }
            // Clone copies only the schema, so the preview table starts with no rows.
            DataTable dt = ds.Tables["all"].Clone();

            #region  输出EXCEL文件到页面
            // At most the first ten rows are previewed, each value copied as a string; the full
            // count is shown separately below.
            int count = 10;
            if (ds.Tables["all"].Rows.Count < 10)
            {
                count = ds.Tables["all"].Rows.Count;
            }
            for (int r = 0; r < count; r++)
            {
                DataRow dr = dt.NewRow();

                for (int k = 0; k < ds.Tables["all"].Columns.Count; k++)
                {
                    dr[k] = ds.Tables["all"].Rows[r][k].ToString();
                }

                dt.Rows.Add(dr);
            }
            GridView1.DataSource = dt;
            GridView1.DataBind();
            #endregion

            lbRowsNum1.Text = "EXCEL文件中共有 " + ds.Tables["all"].Rows.Count.ToString() + " 行数据。";

            // The whole scored set, not only the preview, is kept for Loadin and for the Excel
            // export.
            Session["paper"] = ds;
        }



        protected void DdlDepartmentSelectedIndexChanged(object sender, EventArgs e)
        {
            // The expected column list is rebuilt for the new department, and any pending upload
            // is discarded so rows checked against another department cannot be imported.
            ViewSQLField();
            lbRowsNum1.Text = "";          
            btExcel.Visible = false;
            btLoadt.Visible = false;
            Session.Remove("paper");
        }
        protected void GridView1RowCreated(object sender, GridViewRowEventArgs e)
        {
            e.Row.Style.Add("word-break", "overflow-wrap");
            // Integer division spreads the width evenly across the cells, e.g. 3 cells give 33%
            // each.
            int num = 100 / e.Row.Cells.Count;
            for (int i = 0; i < e.Row.Cells.Count; i++)//每一行的列数,为 e.Row.Cells.Count  
            {
                e.Row.Cells[i].Attributes.Add("style", "width:" + num.ToString(mg.Cu()) + "%");//这样的话,一行的指定所有列被填满屏幕的%100  
            }
        }

    }
}
