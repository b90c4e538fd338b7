/*
 * Imports a wage spreadsheet for one project. On first load it fills the project list according to
 * the session rank, and on every load it builds in lbsql the bracketed column list an upload must
 * match. btLoad1 reads the uploaded workbook and compares its header with lbsql. It then checks
 * each row's region or unit against the logged-in user's staff record and keeps the DataSet in
 * Session["paper"]. btLoad2 passes that DataSet to GZ_Wage.upload and, if rows come back, stores
 * them so btExcel can stream them as a download. ImageButton1 streams a sample workbook built from
 * the same field list.
 */
using System;
using System.Data;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using System.Web.UI.HtmlControls;
using GARTATRO.Model;
using System.IO;
using System.Text;
using GARTATRO.BLL;
using GZ.BLL;

namespace Web.gz.show
{
    public partial class departmentwageUpdate1 : System.Web.UI.Page
    {
        LS_Departmentandpost departmetnBLL = new LS_Departmentandpost();
        GZ_ProjectB projectB_BLL = new GZ_ProjectB();
        LS_xls xlsBLL = new LS_xls();
        GZ_Project projectA_BLL = new GZ_Project();
        LS_Staff staffBLL = new LS_Staff();
        /// <summary>
        /// Shared result holder that each BLL call replaces, so any table needed after a later call
        /// (such as dt in btLoad1) must be taken into a local variable first.
        /// </summary>
        GARTATRO.Model.datasetinfo dsinfo = new GARTATRO.Model.datasetinfo();
        /// <summary>
        /// Filled from Session["zhengjian"] in Page_Load and again in strIndustry; the staff lookup
        /// in strIndustry uses it.
        /// </summary>
        string strZhengjian = "";//用户证件号

        protected void Page_Load(object sender, EventArgs e)
        {
            // Without a rank the session is cleared and the script sends the parent window to the
            // default page; return skips the rest of Page_Load.
            if (Session["rank"] == null || Session["rank"].ToString() == "")
            {
                Session.Clear();
                Response.Write("<script language=javascript >window.parent.location.href='../../default.aspx'</script>");
                return;
            }
            // When no ID number is in the session, neither the project list nor the field list is
            // built on this request.
            if (Session["zhengjian"] != null && Session["zhengjian"].ToString() != "")
            {
                strZhengjian = Session["zhengjian"].ToString();

                string rankString = Session["rank"].ToString();
                // The list is bound only on the first request; on postbacks the dropdown keeps its
                // items and the posted selection, so ddlProjectA.Text is the user's chosen
                // project.
                if (!IsPostBack )
                {
                    switch (rankString)
                    {
                        case "管理本单位":
                            dsinfo = projectA_BLL.selectProject("单位");
                            if (dsinfo.nException > 0)
                            {
                                this.Page.ClientScript.RegisterStartupScript(this.GetType(), "", "<script>alert('系统出现异常1，请联系管理员处理。')</script>");//系统出现异常，请联系管理员处理。
                                Panel1.Visible = false;
                            }
                            // An empty project list means this user may not import, and hiding
                            // Panel1 triggers the early return below.
                            if (dsinfo.ds.Tables[0].Rows.Count > 0)
                            {
                                ddlProjectA.DataSource = dsinfo.ds;
                                ddlProjectA.DataTextField = "project";
                                ddlProjectA.DataBind();
                            }
                            else
                            {
                                lbMessage.Text = "您没有导入数据权限。";
                                Panel1.Visible = false;
                            }
                            break;
                        case "管理本行业区域":
                            dsinfo = projectA_BLL.selectProject("行业或区域");//允许访问的单位列表
                            if (dsinfo.nException > 0)
                            {
                                this.Page.ClientScript.RegisterStartupScript(this.GetType(), "", "<script>alert('系统出现异常1，请联系管理员处理。')</script>");//系统出现异常，请联系管理员处理。
                                Panel1.Visible = false;
                            }
                            if (dsinfo.ds.Tables[0].Rows.Count > 0)
                            {
                                ddlProjectA.DataSource = dsinfo.ds;
                                ddlProjectA.DataTextField = "project";
                                ddlProjectA.DataBind();
                            }
                            else
                            {
                                lbMessage.Text = "您没有导入数据权限。";
                                Panel1.Visible = false;
                            }
                            break;
                        default:
                            lbMessage.Text = "您没有导入数据权限。";
                            Panel1.Visible = false;
                            break;
                    }
                    // Panel1 is hidden on every refusal path above, so the field list is not built
                    // for users who may not import.
                    if (!Panel1.Visible)
                    {
                        return;
                    }
                }


                // Rebuilt on every request, including postbacks, so on a postback it matches the
                // project selected in the posted form before any click handler compares against
                // it.
                lbsql.Text = "";
                // strIndustry runs its own staff lookup and overwrites dsinfo first;
                // selectFieldAndDepartment then replaces dsinfo with the field list.
                dsinfo = projectB_BLL.selectFieldAndDepartment(ddlProjectA.Text, strIndustry());
                if (dsinfo.nException > 0)
                {
                    this.Page.ClientScript.RegisterStartupScript(this.GetType(), "", "<script>alert('请先在“字段选择”中选择查询字段，然后再进行导入操作。')</script>");
                }
                else
                {
                    if (dsinfo.ds.Tables[0].Rows.Count > 0)
                    {
                        StringBuilder strBuilder = new StringBuilder();
                        // Column 0 of each returned row is a field name, appended as ",[name]".
                        for (int i = 0; i < dsinfo.ds.Tables[0].Rows.Count; i++)
                        {
                            strBuilder.Append(",[" + dsinfo.ds.Tables[0].Rows[i][0].ToString() + "]");
                        }
                        // Example: fields A and B give
                        // "[证件号],[姓名],[行业或区域],[单位],[日期],[摘要],[A],[B]". The six fixed columns
                        // always lead, and btLoad1 needs the Excel header to produce exactly this
                        // string.
                        lbsql.Text = "[证件号],[姓名],[行业或区域],[单位],[日期],[摘要]" + strBuilder.ToString();
                    }
                    else
                    {
                        this.Page.ClientScript.RegisterStartupScript(this.GetType(), "", "<script>alert('请先在“字段选择”中选择查询字段，然后再进行导入操作。')</script>");
                    }
                }
            }
        }

        protected void btLoad1_Click(object sender, EventArgs e)
        {
            // Both stay hidden unless this upload passes every check below; btLoad2 is shown again
            // only at the end.
            btExcel.Visible = false;
            btLoad2.Visible = false;
            string type = "";
            String s = FileUpload1.FileName;
            if (s != null && s != "")
            {
                // The last four characters decide the type: "pay.xls" gives ".xls" and "pay.xlsx"
                // gives "xlsx". The comparison below is case-sensitive, so "PAY.XLS" gives ".XLS"
                // and is rejected.
                type = s.Substring(s.Length - 4);
            }
            else
            {
                this.Page.ClientScript.RegisterStartupScript(this.GetType(), "", "<script>alert('请先选择文件。')</script>");//请先选择文件。
                return;
            }

            if (string.Equals(type, ".xls") || string.Equals(type, "xlsx"))
            {
                // Uploads are saved under a "temp" folder at the site root, created on first use.
                string fileSaveUrl = Server.MapPath("\\") + "temp";
                if (!Directory.Exists(fileSaveUrl))
                {
                    Directory.CreateDirectory(fileSaveUrl);
                }

                string NewName = "";
                if (type == ".xls")
                {
                    // The name comes from the 12-hour clock time, e.g. 14:05:09 gives
                    // "020509.xls".
                    NewName = fileSaveUrl + "\\" + DateTime.Now.ToString("hhmmss") + ".xls";
                }
                if (type == "xlsx")
                {
                    NewName = fileSaveUrl + "\\" + DateTime.Now.ToString("hhmmss") + ".xlsx";
                }
                FileUpload1.SaveAs(NewName);
                // The finally block deletes the saved copy even when reading it throws.
                try
                {
                    // On success the DataSet holds a "view" table for display and an "all" table
                    // used for the checks below.
                    dsinfo = xlsBLL.uploadfile_xls(NewName, type);
                }
                finally
                {
                    File.Delete(NewName);
                }
                if (dsinfo.nException > 0)
                {
                    this.Page.ClientScript.RegisterStartupScript(this.GetType(), "", "<script>alert('读取EXCEL文件失败，请检查导入的文件格式是否为EXCEL97以上版本，且数据表名称为sheet1。')</script>");
                    return;
                }

                StringBuilder strBuilderEx = new StringBuilder();
                // Builds the header string from the columns of Tables[0], in sheet order.
                for (int i = 0; i < dsinfo.ds.Tables[0].Columns.Count; i++)
                {
                    strBuilderEx.Append(",[" + dsinfo.ds.Tables[0].Columns[i].ToString() + "]");
                }
                // TrimStart drops the leading comma so the format matches lbsql, e.g.
                // ",[证件号],[姓名]" becomes "[证件号],[姓名]". The match is exact, so column order, count
                // and spelling must all agree.
                lbexcel.Text = strBuilderEx.ToString().TrimStart(',');

                if (lbsql.Text != lbexcel.Text)
                {
                    this.Page.ClientScript.RegisterStartupScript(this.GetType(), "", "<script>alert('不能导入，EXCEL表中的项目名称与系统中设定的项目名称不一致，请查看页面上的详细信息并进行修改后再导入。')</script>");//不能导入，EXCEL表中的项目名称与系统中设定的项目名称不一致，请查看页面上的详细信息并进行修改后再导入。
                    lbColunms.Text = "请比对系统中的项目与EXCEL表中的项目是否一一对应，如果EXCEL文件有误，请修正后重新导入；如果系统设置的项目有误，请重新设置。";
                    lbColunms.Attributes.Add("style", "color :Red ; font-weight :bold ; font-size :16px");
                }
                else
                {
                    lbColunms.Text = "数据库中的项目与EXCEL表中的项目一一对应。";
                    lbColunms.Attributes.Add("style", "color :Green ; font-weight :bold ; font-size :12px");
                    // The DataSet is stored before the row checks; each failure path below removes
                    // it again.
                    Session["paper"] = dsinfo.ds;
                    GridView1.Visible = true;
                    GridView1.DataSource = dsinfo.ds.Tables["view"];
                    GridView1.DataBind();
                    // "view" is removed from the same DataSet object just stored in the session,
                    // so the later import sees only the remaining tables.
                    dsinfo.ds.Tables.Remove("view");
                    // Taken now because the staff lookup below replaces dsinfo.
                    DataTable dt = dsinfo.ds.Tables["all"];

                    string rankString = Session["rank"].ToString();
                    if (rankString == "管理本行业区域")//管理本行业区域
                    {
                        // Row 0 of the returned table is the logged-in user's staff record, giving
                        // the region or unit to compare against.
                        dsinfo = staffBLL.selectstaff_zhengjian(Session["zhengjian"].ToString());
                        if (dsinfo.nException > 0)
                        {
                            this.Page.ClientScript.RegisterStartupScript(this.GetType(), "", "<script>alert('系统出现异常1，请联系管理员处理。')</script>");//系统出现异常，请联系管理员处理。
                            Session.Remove("paper");
                            return;
                        }
                        // Column index 2 is the region column, by the fixed order in lbsql. The
                        // first row that differs aborts with its ID number in the alert.
                        // JavaScriptStringEncode keeps quotes in the ID from breaking the script
                        // string.
                        for (int i = 0; i < dt.Rows.Count; i++)
                        {
                            if (dt.Rows[i][2].ToString() != dsinfo.ds.Tables[0].Rows[0]["行业或区域"].ToString())
                            {
                                this.Page.ClientScript.RegisterStartupScript(this.GetType(), "", "<script>alert('EXCEL表中有非本行业区域的员工，请修改。对应证件号为：" + HttpUtility.JavaScriptStringEncode(dt.Rows[i][0].ToString()) + "')</script>");//EXCEL表中有非本行业区域的员工，请修改。
                                Session.Remove("paper");
                                return;
                            }
                        }
                    }
                    else
                    {
                        // A unit manager is checked on column index 3, the unit, only.
                        if (rankString == "管理本单位")//管理本单位
                        {
                            dsinfo = staffBLL.selectstaff_zhengjian(Session["zhengjian"].ToString());
                            if (dsinfo.nException > 0)
                            {
                                this.Page.ClientScript.RegisterStartupScript(this.GetType(), "", "<script>alert('系统出现异常1，请联系管理员处理。')</script>");//系统出现异常，请联系管理员处理。
                                Session.Remove("paper");
                                return;
                            }
                            for (int i = 0; i < dt.Rows.Count; i++)
                            {
                                if (dt.Rows[i][3].ToString() != dsinfo.ds.Tables[0].Rows[0]["单位"].ToString())
                                {
                                    this.Page.ClientScript.RegisterStartupScript(this.GetType(), "", "<script>alert('EXCEL表中有非本单位的员工，请修改。对应证件号为：" + HttpUtility.JavaScriptStringEncode(dt.Rows[i][0].ToString()) + "')</script>");//EXCEL表中有非本单位的员工，请修改。
                                    Session.Remove("paper");
                                    return;
                                }
                            }
                        }
                        else
                        {
                            // Any other rank may not import, even if it reached this handler.
                            this.Page.ClientScript.RegisterStartupScript(this.GetType(), "", "<script>alert('您没有导入权限。')</script>");//您没有导入权限。
                            Session.Remove("paper");
                            return;
                        }
                    }
                    // The count comes from the "all" table.
                    lbRowsNum1.Text = "EXCEL文件中共有 " + dt.Rows.Count + " 行数据。";
                    btLoad2.Visible = true;
                }
            }
            else
            {
                this.Page.ClientScript.RegisterStartupScript(this.GetType(), "", "<script>alert('请上传后缀名为 .xls 的EXCEL文件。')</script>");//请上传后缀名为 .xls 的EXCEL文件。
            }
        }

        protected void btLoad2_Click(object sender, EventArgs e)
        {
            // Holds the DataSet checked in btLoad1, with "view" already removed.
            DataSet ds = (DataSet)Session["paper"];
            GZ_Wage wage=new GZ_Wage();
            // The returned dsrowscount is the number of imported rows. The rows in ds.Tables[0]
            // are listed below as import errors.
            dsinfo = wage.upload(ds,strIndustry(),ddlProjectA.Text);
            if (dsinfo.nException > 0)
            {
                this.Page.ClientScript.RegisterStartupScript(this.GetType(), "", "<script>alert('系统出现异常2，请联系管理员处理。')</script>");
                GridView1.Visible = false;
                Session.Remove("paper");
            }
            else
            {
                // The count is placed inside a JavaScript string literal in the alert.
                this.Page.ClientScript.RegisterStartupScript(this.GetType(), "", "<script>alert('共成功导入 '+'" + dsinfo.dsrowscount.ToString() + "'+' 行。')</script>");
                btLoad2.Visible = false;
                Session.Remove("paper");

                // Returned rows are shown in the grid and stored in the session so btExcel can
                // export them.
                if (dsinfo.ds.Tables[0].Rows.Count > 0)
                {
                    lbRowsNum1.Text = "导入错误 " + dsinfo.ds.Tables[0].Rows.Count + " 行。见下表：";
                    lbRowsNum1.Attributes.Add("style", "color :Red ; font-weight :bold ; font-size :16px");
                    GridView1.DataSource = dsinfo.ds;
                    GridView1.DataBind();
                    btExcel.Visible = true;
                    // Session["paper"] now holds the error rows, not the uploaded sheet.
                    Session["paper"] = dsinfo.ds;
                }
                else
                {
                    GridView1.Visible = false;
                    lbRowsNum1.Text = "";
                }

            }
        }
        protected void GridView1_RowDataBound(object sender, GridViewRowEventArgs e)
        {
            for (int i = 0; i < GridView1.Rows.Count; i++)
            {
                // Only data rows get the hover script; the page-global variable c keeps the row
                // colour so onmouseout can restore it.
                if (e.Row.RowType == DataControlRowType.DataRow)
                {
                    e.Row.Attributes.Add("onmouseover", "c=this.style.backgroundColor;this.style.backgroundColor='#99CCFF'");
                    //鼠标移动颜色--浅兰色
                    e.Row.Attributes.Add("onmouseout", "this.style.backgroundColor=c");
                    //鼠标离开颜色－－原始颜色（白色）
                }
            }
        }

        protected void btExcel_Click(object sender, EventArgs e)
        {
            DataSet ds = (DataSet)Session["paper"];
            // The data is removed at once, so a later click finds nothing in the session.
            Session.Remove("paper");
            string fileSaveUrl = Server.MapPath("\\") + "temp";
            if (!Directory.Exists(fileSaveUrl))
            {
                Directory.CreateDirectory(fileSaveUrl);
            }
            // The name is a 14-digit timestamp plus Random.Next(9999), a number from 0 to 9998
            // appended without padding.
            string strpath = fileSaveUrl + "\\" + DateTime.Now.ToString("yyyyMMddHHmmss") + new Random().Next(9999) + ".xls";

            try
            {
                GARTATRO.Model.transitinfo trinfo = xlsBLL.Write_xls(ds, strpath); 
                if (trinfo.nException > 0)
                {
                    this.Page.ClientScript.RegisterStartupScript(this.GetType(), "", "<script>alert('系统出现异常3，请联系管理员处理。')</script>");
                    return;
                }

                // The whole file is read into memory and deleted from disk before the bytes are
                // written to the response.
                using (FileStream objFileStream = new FileStream(strpath, FileMode.OpenOrCreate))
                {
                    Response.Clear();
                    Response.Buffer = true;
                    Response.Charset = "GB2312";
                    // The file name is URL-encoded as UTF-8 so the Chinese characters reach the
                    // browser intact, while the body charset is set to GB2312.
                    Response.AppendHeader("Content-Disposition", "attachment;filename=" + HttpUtility.UrlEncode("错误工资数据列表", Encoding.UTF8) + ".xls");
                    Response.ContentEncoding = System.Text.Encoding.GetEncoding("GB2312");
                    //设置输出流为简体中文
                    Response.ContentType = "application/ms-excel";
                    //设置输出文件类型为excel文件。
                    byte[] bt = new byte[objFileStream.Length];
                    objFileStream.Read(bt, 0, (int)objFileStream.Length);
                    objFileStream.Close();
                    File.Delete(strpath);
                    Response.BinaryWrite(bt);
                    Response.Flush();
                    Response.End();
                    objFileStream.Close();
                    objFileStream.Dispose();
                }
            }
            catch
            {
                this.Page.ClientScript.RegisterStartupScript(this.GetType(), "", "<script>alert('导出失败。')</script>");
            }
        }
        protected void ImageButton1_Click(object sender, ImageClickEventArgs e)
        {
            GARTATRO.Model.datasetinfo excel;
            // Uses the same field list as Page_Load, so the sample's columns match what btLoad1
            // expects.
            excel = projectB_BLL.selectFieldAndDepartment(ddlProjectA.Text, strIndustry());
            if (excel.nException > 0)
            {
                this.Page.ClientScript.RegisterStartupScript(this.GetType(), "", "<script>alert('请先在“字段选择”中选择查询字段，然后再进行导入操作。')</script>");
            }
            else
            {
                if (excel.ds.Tables[0].Rows.Count > 0)
                {
                    string fileSaveUrl = Server.MapPath("\\") + "temp";
                    if (!Directory.Exists(fileSaveUrl))
                    {
                        Directory.CreateDirectory(fileSaveUrl);
                    }
                    string strpath = fileSaveUrl + "\\" + DateTime.Now.ToString("yyyyMMddHHmmss") + new Random().Next(9999) + ".xls";

                    // Writes a workbook whose header is the six fixed columns followed by the
                    // selected fields.
                    xlsBLL.Write_xls_wageexample(excel.ds, strpath);//创建表格

                    FileStream objFileStream = new FileStream(strpath, FileMode.OpenOrCreate);
                    using (objFileStream)
                    {
                        Response.Clear();
                        Response.Buffer = true;
                        Response.Charset = "GB2312";
                        // The download name is the selected project name followed by the
                        // sample-sheet suffix.
                        Response.AppendHeader("Content-Disposition", "attachment;filename=" + HttpUtility.UrlEncode(ddlProjectA.Text + "数据导入样表", Encoding.UTF8) + ".xls");
                        Response.ContentEncoding = System.Text.Encoding.GetEncoding("GB2312");
                        //设置输出流为简体中文
                        Response.ContentType = "application/ms-excel";
                        //设置输出文件类型为excel文件。
                        byte[] bt = new byte[objFileStream.Length];
                        objFileStream.Read(bt, 0, (int)objFileStream.Length);
                        objFileStream.Close();
                        File.Delete(strpath);
                        Response.BinaryWrite(bt);
                        Response.Flush();
                        Response.End();
                        objFileStream.Close();
                        objFileStream.Dispose();
                    }
                }
                else
                {
                    this.Page.ClientScript.RegisterStartupScript(this.GetType(), "", "<script>alert('请先在“字段选择”中选择查询字段，然后再进行导入操作。')</script>");
                }
            }
        }

        /// <summary>
        /// Returns the region stored in the logged-in user's staff record, or "" after alerting
        /// when the lookup fails. It also refreshes strZhengjian and overwrites dsinfo.
        /// </summary>
        private string strIndustry()
        {
            string strindustry = "";
            if (Session["zhengjian"] != null && Session["zhengjian"].ToString() != "")
            {
                strZhengjian = Session["zhengjian"].ToString();
            }
            dsinfo = staffBLL.selectstaff_zhengjian(strZhengjian);
            if (dsinfo.nException > 0)
            {
                this.Page.ClientScript.RegisterStartupScript(this.GetType(), "", "<script>alert('系统出现异常1，请联系管理员处理。')</script>");//系统出现异常，请联系管理员处理。
                return strindustry;
            }
            strindustry = dsinfo.ds.Tables[0].Rows[0]["行业或区域"].ToString();
            return strindustry;
        }
    }
}
