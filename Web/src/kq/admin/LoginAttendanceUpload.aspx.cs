/*
 * Lets an admin upload an Excel attendance sheet, preview it and import it. Page_Load redirects
 * when Session["mg"] is missing and checks the "考勤" permission. On the first request it hides the
 * upload panel when the system setting says network attendance is on. BtLoad1Click saves the file
 * to a temp folder, reads it, checks the required columns, formats it, previews up to ten rows and
 * keeps the formatted DataSet in Session["paper"]. BtLoad2Click imports that DataSet and stores
 * any failed rows back in the same session key so they can be exported.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Web;
using System.Web.UI.WebControls;

namespace Web.kq.admin
{
    public partial class LAttendanceUpload : System.Web.UI.Page
    {
        readonly GARTATRO.BLL.LSXls xlsBLL = new GARTATRO.BLL.LSXls();
        readonly KQ.BLL.KQAttendanceDetails AttendancedetailsBLL = new KQ.BLL.KQAttendanceDetails();
        /// <summary>
        /// 考勤设置
        /// </summary>
        readonly KQ.BLL.KQSystem kqsystemBLL = new KQ.BLL.KQSystem();
        /// <summary>
        /// Reused by every handler to hold the latest business-layer result: StrException, Ds and
        /// DsRowsCount.
        /// </summary>
        GARTATRO.Model.DataSetInfo dsinfo = new GARTATRO.Model.DataSetInfo();
        readonly LsClass LsC = new LsClass();
        /// <summary>
        /// Replaced from the session in Page_Load; its Cu() supplies the culture used to format
        /// values.
        /// </summary>
        GARTATRO.Model.Mg mg = new GARTATRO.Model.Mg();

        protected void Page_Load(object sender, EventArgs e)
        {
            // Response.Redirect ends the response by default, so the cast below only runs when a
            // session value exists.
            if (Session["mg"] == null)
                Response.Redirect("/admin/Default.aspx");
            mg = (GARTATRO.Model.Mg)Session["mg"];
            //检验权限
            LsC.PermissionsAdmin(Page, "考勤", mg.MgLogin, mg.MgRank);
            // The setting check runs only on the first request, not on button postbacks.
            if (!Page.IsPostBack)
            {
                //判断系统是否启用网络考勤功能
                dsinfo = kqsystemBLL.SelectKqInfo();
                // On a settings error, pl keeps whatever visibility the markup gives it.
                if (dsinfo.StrException != null)
                    return;
                if (dsinfo.Ds.Tables[0].Rows.Count > 0)
                {
                    // A trimmed value of "T" in the first settings row turns network attendance on
                    // and hides the upload panel.
                    if (dsinfo.Ds.Tables[0].Rows[0]["netatt"].ToString().Trim() == "T")
                    {
                        pl.Visible = false;
                        Page.ClientScript.RegisterStartupScript(this.GetType(), "", "<script>alert('系统已经启用网络考勤功能，数据自动导入。')</script>");
                    }
                    else
                        pl.Visible = true;
                }

            }
        }
        protected void BtLoad1Click(object sender, EventArgs e)
        {
            // Clears the results and buttons from any earlier upload so only those that fit this
            // file appear.
            GridView1.DataSource = null;
            GridView1.DataBind();
            btExcel.Visible = false;
            btEXCEL_up.Visible = false;
            btLoad2.Visible = false;
            lbRowsNum1.Text = "";
            lbFailMessage.Text = "";
            //取得后缀名
            string exet = "";
            //打开文件
            string file = FileUpload1.FileName;

            if (string.IsNullOrWhiteSpace(file))
            {
                Page.ClientScript.RegisterStartupScript(this.GetType(), "", "<script>alert('请选择文件。')</script>");
                return;
            }

            // With no dot, k1 is -1, the extension check is skipped and exet stays empty. For
            // "a.XLSX", exet becomes ".xlsx".
            int k1 = file.LastIndexOf(".");

            if (k1 >= 0)
            {
                exet = file.Substring(k1).ToLower();
                if (exet != ".xls" && exet != ".xlsx")
                {
                    Page.ClientScript.RegisterStartupScript(this.GetType(), "", "<script>alert('文件格式不正确，请上传EXCEL文件。')</script>");
                    return;
                }
            }

            //服务器端文件路径 临时文件夹 
            string Path = LsC.FileMappath() + "temp";
            if (!System.IO.Directory.Exists(Path))
            {
                System.IO.Directory.CreateDirectory(Path);
            }

            //服务器文件完整路径
            string filepath = Path + "\\" + System.DateTime.Now.ToString("hhmmss", mg.Cu()) + exet;
            //上传至服务器
            FileUpload1.SaveAs(filepath);

            dsinfo = xlsBLL.UploadFileXls(filepath);
            if (dsinfo.StrException != null)
            {
                Page.ClientScript.RegisterStartupScript(this.GetType(), "", "<script>alert('" + dsinfo.StrException + "')</script>");
                return;
            }
            
            //数据填充 
            if (dsinfo.Ds.Tables[0].Rows.Count > 0)
            {
                // Only the "all" table is checked, and it must contain all five headers before
                // formatting.
                if (!dsinfo.Ds.Tables["all"].Columns.Contains("人员编号") || !dsinfo.Ds.Tables["all"].Columns.Contains("姓名") || !dsinfo.Ds.Tables["all"].Columns.Contains("所属机构") || !dsinfo.Ds.Tables["all"].Columns.Contains("考勤记录") || !dsinfo.Ds.Tables["all"].Columns.Contains("备注"))
                {
                    Page.ClientScript.RegisterStartupScript(this.GetType(), "", "<script>alert('请检查EXCEL表中是否有人员编号、姓名、所属机构、考勤记录、备注项目。')</script>");
                    return;
                }
                // From here on, DsRowsCount is read as the number of duplicated rows in the
                // formatted data.
                dsinfo = AttendancedetailsBLL.DsFormant(dsinfo.Ds);
                GridView1.Visible = true;
                System.Data.DataSet ds = dsinfo.Ds;
                // Clone copies only the schema. The preview is filled with string copies of the
                // first rows.
                System.Data.DataTable dt = ds.Tables["all"].Clone();
                // A sheet of 25 rows previews 10; a sheet of 4 rows previews 4.
                int num = 10;
                if (ds.Tables["all"].Rows.Count < 10)
                    num = ds.Tables["all"].Rows.Count;
                for (int i = 0; i < num; i++)
                {
                    System.Data.DataRow dr = dt.NewRow();
                    for (int j = 0; j < ds.Tables["all"].Columns.Count; j++)
                    {
                        dr[j] = ds.Tables["all"].Rows[i][j].ToString();
                    }
                    dt.Rows.Add(dr);
                }
                GridView1.DataSource = dt;
                GridView1.DataBind();
                //重新存放
                Session["paper"] = dsinfo.Ds;
                // When there are duplicates, only the export button is offered and the import
                // button stays hidden.
                if (dsinfo.DsRowsCount > 0)
                {
                    lbRowsNum1.Text = "EXCEL文件中共有 " + dsinfo.Ds.Tables["all"].Rows.Count.ToString() + " 行数据，其中 " + dsinfo.DsRowsCount.ToString() + " 行数据有重复，请核查。";
                    btEXCEL_up.Visible = true;
                }
                else
                {
                    lbRowsNum1.Text = "EXCEL文件中共有 " + dsinfo.Ds.Tables["all"].Rows.Count.ToString() + " 行数据。";
                    btLoad2.Visible = true;
                }
            }
            else
            {
                Page.ClientScript.RegisterStartupScript(this.GetType(), "", "<script>alert('EXCEL文件中没有数据。')</script>");
            }
        }
        protected void BtLoad2Click(object sender, EventArgs e)
        {
            // Reads the DataSet stored by BtLoad1Click.
            System.Data.DataSet paper = (System.Data.DataSet)Session["paper"];

            // The result carries StrException on failure, the imported count in DsRowsCount, and
            // the failed rows in the first table.
            dsinfo = AttendancedetailsBLL.InsAttendanceDetails(paper);
            if (dsinfo.StrException != null)
            {
                Page.ClientScript.RegisterStartupScript(this.GetType(), "", "<script>alert('" + dsinfo.StrException + "')</script>");
                GridView1.Visible = false;
                // On failure the uploaded data is discarded, so a new upload is needed.
                Session.Remove("paper");
                return;
            }
            Page.ClientScript.RegisterStartupScript(this.GetType(), "", "<script>alert('共成功导入 '+'" + dsinfo.DsRowsCount.ToString() + "'+' 行。')</script>");
            btLoad2.Visible = false;
            Session.Remove("paper");
            if (dsinfo.Ds.Tables[0].Rows.Count > 0)
            {
                lbRowsNum1.Text = "导入错误 " + dsinfo.Ds.Tables[0].Rows.Count.ToString() + " 行。见下表：";
                lbRowsNum1.Attributes.Add("style", "color :Red ; font-weight :bold ; font-size :16px");
                GridView1.DataSource = dsinfo.Ds;
                GridView1.DataBind();
                btExcel.Visible = true;
                // The failed rows replace the uploaded data in the session, so BtExcelClick
                // exports them.
                Session["paper"] = dsinfo.Ds;
            }
            else
            {
                GridView1.Visible = false;
                lbRowsNum1.Text = "";
            }
        }
        protected void GridView1RowDataBound(object sender, GridViewRowEventArgs e)
        {
            if (e.Row.RowType == DataControlRowType.DataRow)
            {
                // Saves the row's colour in a page-wide script variable c so onmouseout can
                // restore it.
                e.Row.Attributes.Add("onmouseover", "c=this.style.backgroundColor;this.style.backgroundColor='#99CCFF'");
                e.Row.Attributes.Add("onmouseout", "this.style.backgroundColor=c");
            }
        }
        protected void BtExcelClick(object sender, EventArgs e)
        {
            // Removing the data after reading it lets this export run once per import result.
            System.Data.DataSet ds = (System.Data.DataSet)Session["paper"];
            Session.Remove("paper");
            LsC.DtToExcel(ds.Tables[0], Page);
        }
        protected void BtEXCELupClick(object sender, EventArgs e)
        {
            // Unlike BtExcelClick, this keeps the session data, so the duplicate rows can be
            // exported again.
            System.Data.DataSet ds = (System.Data.DataSet)Session["paper"];
            LsC.DtToExcel(ds.Tables[0], Page);
        }
        protected void GridView1RowCreated(object sender, GridViewRowEventArgs e)
        {
            e.Row.Style.Add("word-break", "overflow-wrap");
            // Integer division splits the width evenly and drops the remainder: 5 cells get 20%
            // each, 3 cells get 33% each.
            int num = 100 / e.Row.Cells.Count;
            for (int i = 0; i < e.Row.Cells.Count; i++)
            {
                e.Row.Cells[i].Attributes.Add("style", "width:" + num.ToString(mg.Cu()) + "%");
            }
        }
    }
}
