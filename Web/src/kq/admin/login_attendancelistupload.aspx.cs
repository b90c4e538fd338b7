/*
 * Imports attendance summary data from an uploaded Excel file in two steps, with a preview between
 * them. Page_Load checks the session and rank, and on first load shows the upload panel only when
 * the system setting netatt is not "T". btLoad1 saves and parses the file, normalises it with
 * dsformant, previews up to ten rows and keeps the whole DataSet in Session["paper"]. If dsformant
 * reports duplicate rows, only a download is offered; otherwise btLoad2 imports the stored set.
 * Rows that fail to import replace Session["paper"] so btExcel can download them.
 */
using System;
using System.Data;
using System.Web.UI.WebControls;

namespace Web.kq.admin
{
    public partial class login_attendancelistupload : System.Web.UI.Page
    {
        GARTATRO.BLL.LS_xls xlsBLL = new GARTATRO.BLL.LS_xls();
        KQ.BLL.KQ_Attendancelist attendancelistBLL = new KQ.BLL.KQ_Attendancelist();
        KQ.BLL.KQ_System kqsystemBLL = new KQ.BLL.KQ_System();
        KQ.BLL.KQ_ProjectB ProjectB_BLL = new KQ.BLL.KQ_ProjectB();

        GARTATRO.Model.datasetinfo dsinfo = new GARTATRO.Model.datasetinfo();
        GARTATRO.Model.transitinfo trinfo = new GARTATRO.Model.transitinfo();
        GARTATRO.Model.mg mg = new GARTATRO.Model.mg();
        lspublic lspub = new lspublic();
      

        protected void Page_Load(object sender, EventArgs e)
        {
            // A request without a session object under "mg" is sent to the admin login page.
            if (Session["mg"] == null)
            {
                Response.Redirect("/admin/default.aspx");
            }

            mg = (GARTATRO.Model.mg)Session["mg"];
            // Rejects ranks that contain neither 超级管理员 nor 考勤管理员. Response.End stops the request,
            // so no handler runs.
            if ((!mg.mgrank.Contains("超级管理员")) && (!mg.mgrank.Contains("考勤管理员")))
            {
                Response.Write("<script language=javascript>alert('您没有管理权限。');window.parent.location.href='/navigation/admin/main.aspx'</script>");
                Response.End();
                return;
            }

            // Read only on first load. Later postbacks keep the panel visibility set here.
            if (!Page.IsPostBack)
            {



                // If the settings query fails, the panel keeps its markup default.
                dsinfo = kqsystemBLL.selectkqinfo();
                if (dsinfo.strException != null)
                {
                    return;
                    
                }

                if (dsinfo.ds.Tables[0].Rows.Count > 0)
                {
                    // "T" hides the upload panel and alerts the user, so manual import is
                    // unavailable while that setting is on.
                    if (dsinfo.ds.Tables[0].Rows[0]["netatt"].ToString().Trim() == "T")
                    {
                        pl.Visible = false;
                        Page.ClientScript.RegisterStartupScript(GetType(),"","<script>alert('系统已经启用网络考勤功能，考勤自动统计。')</script>");
                       
                    }
                    else
                    {
                        pl.Visible = true;
                    }
                }
            }
        }

        protected void btLoad1_Click(object sender, EventArgs e)
        {
            // Clears the grid, buttons and labels left from any earlier upload before this one is
            // checked.
            GridView1.DataSource = null;
            GridView1.DataBind();
            btExcel.Visible = false;
            btEXCEL_up.Visible = false;
            btLoad2.Visible = false;
            lbRowsNum1.Text = "";
            lbFailMessage.Text = "";



            //EXCEL格式判断
            string strFileType = "";
            string fileName = FileUpload1.FileName;
            // An empty file name means no file was chosen.
            if (fileName == "")
            {
                Page.ClientScript.RegisterStartupScript(GetType(), "", "<script>alert('请选择文件。')</script>");
                return;
            }

            // Only .xls and .xlsx pass, compared in lower case. A name without a dot skips the
            // check and is saved with no extension.
            int fileNamePosition = fileName.LastIndexOf(".");
            if (fileNamePosition >= 0)
            {
                strFileType = fileName.Substring(fileNamePosition).ToLower();
                if (strFileType != ".xls" && strFileType != ".xlsx")
                {
                    Page.ClientScript.RegisterStartupScript(GetType(), "", "<script>alert('文件格式不正确，请上传EXCEL文件。')</script>");
                    return;
                }
            }


            //保存临时上传文件
            string strTemp = lspub.filemappath() + "temp";
            if (!System.IO.Directory.Exists(strTemp))
            {
                System.IO.Directory.CreateDirectory(strTemp);
            }
            // The temp name is the upload time in 12-hour hhmmss form, so a file uploaded at
            // 14:05:09 becomes 020509.xlsx.
            string StrTempFile = strTemp + "\\" + System.DateTime.Now.ToString("hhmmss") + strFileType;
            FileUpload1.SaveAs(StrTempFile);

            // Parses the saved workbook into a DataSet. A parse error ends the upload with its
            // message.
            dsinfo = xlsBLL.uploadfile_xls(StrTempFile);
            if (dsinfo.strException != null)
            {
                Page.ClientScript.RegisterStartupScript(GetType(), "", "<script>alert('" + dsinfo.strException + "')</script>");
                return;
            }

            // A workbook with no rows in its first table gets an alert and stops here.
            if (dsinfo.ds.Tables[0].Rows.Count > 0)
            {
                 // dsformant returns a set holding table "all". Its dsrowscount is used below as
                 // the number of duplicated rows.
                 dsinfo = attendancelistBLL.dsformant(dsinfo.ds);
                if (dsinfo.strException != null)
                {
                     Page.ClientScript.RegisterStartupScript(GetType(), "", "<script>alert('"+dsinfo.strException+"')</script>");
                     return;
                }

                GridView1.Visible = true;
                DataSet goodsDs = dsinfo.ds;

                // The preview copies the schema of "all" and at most its first ten rows as
                // strings. Of 25 rows 10 are shown; of 4 rows all 4 are shown.
                DataTable dtImformation = goodsDs.Tables["all"].Clone();
                int rowsNum = 10;
                if (goodsDs.Tables["all"].Rows.Count < 10)
                {
                    rowsNum = goodsDs.Tables["all"].Rows.Count;
                }
                for (int i = 0; i < rowsNum; i++)
                {
                    DataRow newRow = dtImformation.NewRow();
                    for (int j = 0; j < goodsDs.Tables["all"].Columns.Count; j++)
                    {
                        newRow[j] = goodsDs.Tables["all"].Rows[i][j].ToString();
                    }
                    dtImformation.Rows.Add(newRow);
                }

                GridView1.DataSource = dtImformation;
                GridView1.DataBind();

                // Keeps the full set for btLoad2 and the download buttons on later postbacks.
                Session["paper"] = dsinfo.ds;



                //有重复行
                if (dsinfo.dsrowscount > 0)
                {
                    // With duplicates present, only the download of the stored set's first table
                    // is offered and the import button stays hidden.
                    lbRowsNum1.Text = "EXCEL文件中共有 " + dsinfo.ds.Tables["all"].Rows.Count.ToString() + " 行数据，其中 " + dsinfo.dsrowscount.ToString() + " 行数据有重复，请下载统计表核查。";
                    btEXCEL_up.Visible = true;
                    return;
                }
                else
                {//无重复行
                    lbRowsNum1.Text = "EXCEL文件中共有 " + dsinfo.ds.Tables["all"].Rows.Count.ToString() + " 行数据。";
                    // With no duplicates, the import button is offered.
                    btLoad2.Visible = true;


                }
            }
            else
            {
                Page.ClientScript.RegisterStartupScript(GetType(), "", "<script>alert('EXCEL文件中没有数据。')</script>");
                return;
            }


        }

        protected void btLoad2_Click(object sender, EventArgs e)
        {
            // Depends on btLoad1 having stored the set earlier in this session.
            DataSet dsImport2 = (DataSet)Session["paper"];


            // upload returns the imported row count in dsrowscount and any rows that failed in its
            // first table.
            dsinfo = attendancelistBLL.upload(dsImport2);
            if (dsinfo.strException != null)
            {
                Page.ClientScript.RegisterStartupScript(GetType(), "", "<script>alert('" + dsinfo.strException+ "')</script>");
                GridView1.Visible = false;
                // A failed import clears the stored set, so the file must be uploaded again.
                Session.Remove("paper");
                return;
            }
            else
            {

               
                // Reports how many rows were imported, even when some rows failed.
                Page.ClientScript.RegisterStartupScript(GetType(), "", "<script>alert('共成功导入 '+'" + dsinfo.dsrowscount.ToString() + @"'+' 行。')</script>");
                btLoad2.Visible = false;

                Session.Remove("paper");


                if (dsinfo.ds.Tables[0].Rows.Count > 0)
                {
                    // Failed rows are listed in red and stored in Session["paper"] for
                    // btExcel_Click to download.
                    lbRowsNum1.Text = "导入错误 " + dsinfo.ds.Tables[0].Rows.Count.ToString() + " 行。见下表：";
                    lbRowsNum1.Attributes.Add("style", "color :Red ; font-weight :bold ; font-size :16px");

                    GridView1.DataSource = dsinfo.ds;
                    GridView1.DataBind();
                    btExcel.Visible = true;

                    Session["paper"] = dsinfo.ds;
                }
                else
                {
                    // When every row is imported, the grid and label are cleared.
                    GridView1.Visible = false;
                    lbRowsNum1.Text = "";
                }
            }
        }

        protected void GridView1_RowDataBound(object sender, GridViewRowEventArgs e)
        {
            if (e.Row.RowType == DataControlRowType.DataRow)
            {
                e.Row.Attributes.Add("onmouseover", "c=this.style.backgroundColor;this.style.backgroundColor='#99CCFF'");
                //当鼠标移开时，索引行改变背景色 
                e.Row.Attributes.Add("onmouseout", "this.style.backgroundColor=c");
            }

        }



        protected void btExcel_Click(object sender, EventArgs e)
        {
            // With nothing stored, the click does nothing.
            DataSet dsImport1 = (DataSet)Session["paper"];
            if (dsImport1 == null)
            {
                return;
            }

            // Removing the set before export means a second click finds nothing and returns.
            Session.Remove("paper");
            lspub.DtToExcel(dsImport1.Tables[0], this.Page);


        }
     

 

        protected void ImageButton1_Click(object sender, System.Web.UI.ImageClickEventArgs e)
        {
            // Exports the field list from KQ_ProjectB to Excel. An empty list sends the user to
            // login_projectB.aspx with an alert. A BLL error ends the click silently.
            dsinfo=ProjectB_BLL.selectFieldList();
            if(dsinfo.strException==null)
            {
                if (dsinfo.ds.Tables[0].Rows.Count > 0)
                {
                    lspub.DtToExcel(dsinfo.ds.Tables[0], this.Page);
                }
                else
                {
                    Page.ClientScript.RegisterStartupScript(GetType(), "", "<script>alert('请先设置考勤统计项目。');window.location.href='login_projectB.aspx'</script>");
                    return;
                }
            }
            
        }

        protected void btEXCEL_up_Click(object sender, EventArgs e)
        {

            // Unlike btExcel_Click, this leaves Session["paper"] in place, so repeated downloads
            // return the same table.
            DataSet dsImport1 = (DataSet)Session["paper"];
            lspub.DtToExcel(dsImport1.Tables[0], this.Page);
        
        }
    }
}
