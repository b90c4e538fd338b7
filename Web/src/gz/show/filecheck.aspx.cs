/*
 * Checks an uploaded staff and wage workbook without importing it. btLoad1 reads the workbook,
 * shows its "view" table and keeps the DataSet in Session["paper"]. It then compares each row's
 * region, and for unit managers also the unit, with the logged-in user's staff record before
 * showing btFileCheck. btFileCheck verifies the first six column names and every date and fills
 * blank summaries. It passes the DataSet to GZ_System.filecheck and stores the result, which
 * btExcel streams as a workbook download. Page_Load only gates the page by session rank.
 */
using System;
using System.Data;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using System.Web.UI.HtmlControls;
using System.IO;
using System.Collections.Generic;
using System.Text;
using GARTATRO.BLL;
using GZ.BLL;
namespace Web.gz.show
{
    public partial class filecheck : System.Web.UI.Page
    {
        LS_Departmentandpost departmetnBLL = new LS_Departmentandpost();
        GZ_ProjectB projectB_BLL = new GZ_ProjectB();
        LS_xls xlsBLL = new LS_xls();
        /// <summary>
        /// Shared result holder that each BLL call replaces, so btLoad1 keeps the "all" table in dt
        /// before its staff lookup.
        /// </summary>
        GARTATRO.Model.datasetinfo dsinfo = new GARTATRO.Model.datasetinfo();
        GARTATRO.Model.transitinfo trinfo = new GARTATRO.Model.transitinfo();
        GZ_System gzsystemBLL = new GZ_System();
        LS_Staff staffBLL = new LS_Staff();

        protected void Page_Load(object sender, EventArgs e)
        {
            // Without a rank the session is cleared and the parent window is sent to the default
            // page.
            if (Session["rank"] == null || Session["rank"].ToString() == "")
            {
                Session.Clear();
                Response.Write("<script language=javascript >window.parent.location.href='../../default.aspx'</script>");
                return;
            }
            // Only the unit-manager and region-manager ranks may use the page; all others get a
            // message and a hidden panel.
            if (Session["rank"].ToString() != "管理本单位" && Session["rank"].ToString() != "管理本行业区域")
            {
                Panel1.Visible = false;
                lbMessage.Text = "您没有导入数据权限。";
                return;
            }
        }

        protected void btLoad1_Click(object sender, EventArgs e)
        {
            // Both buttons stay hidden until the upload passes every check below.
            btFileCheck.Visible = false;
            btExcel.Visible = false;
            string type = "";
            String s = FileUpload1.FileName;
            if (s != null && s != "")
            {
                // The last four characters give ".xls" or "xlsx"; the case-sensitive comparison
                // below rejects any other suffix.
                type = s.Substring(s.Length - 4);
            }
            else
            {
                this.Page.ClientScript.RegisterStartupScript(this.GetType(), "", "<script>alert('请先选择文件。')</script>");//请先选择文件。
                return;
            }

            if (string.Equals(type, ".xls") || string.Equals(type, "xlsx"))
            {
                string fileSaveUrl = Server.MapPath("\\") + "temp";
                if (!Directory.Exists(fileSaveUrl))
                {
                    Directory.CreateDirectory(fileSaveUrl);
                }
                string NewName = "";
                if (type == ".xls")
                {
                    // Named from the 12-hour clock time, e.g. 14:05:09 gives "020509.xls".
                    NewName = fileSaveUrl + "\\" + DateTime.Now.ToString("hhmmss") + ".xls";
                }
                if (type == "xlsx")
                {
                    NewName = fileSaveUrl + "\\" + DateTime.Now.ToString("hhmmss") + ".xlsx";
                }
                FileUpload1.SaveAs(NewName);
                dsinfo = xlsBLL.uploadfile_xls(NewName, type);
                if (dsinfo.nException > 0)
                {
                    this.Page.ClientScript.RegisterStartupScript(this.GetType(), "", "<script>alert('读取EXCEL文件失败，请检查导入的文件格式是否为EXCEL97以上版本，且数据表名称为sheet1。')</script>");
                    return;
                }

                // Stored before the row checks; every failure path below removes it.
                Session["paper"] = dsinfo.ds;
                GridView1.Visible = true;
                GridView1.DataSource = dsinfo.ds.Tables["view"];
                GridView1.DataBind();
                // The count is taken from "all" before "view" is removed from the same DataSet.
                lbMessage.Text = "EXCEL文件中共有 " + dsinfo.ds.Tables["all"].Rows.Count + " 行数据。";
                dsinfo.ds.Tables.Remove("view");
                DataTable dt = dsinfo.ds.Tables["all"];

                string rankString = Session["rank"].ToString();
                if (rankString == "管理本行业区域")//管理本行业区域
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
                        // Column index 2 is the region. The reported row number starts at 1 for
                        // the first data row, so i = 0 shows "1".
                        if (dt.Rows[i][2].ToString() != dsinfo.ds.Tables[0].Rows[0]["行业或区域"].ToString())
                        {
                            this.Page.ClientScript.RegisterStartupScript(this.GetType(), "", "<script>alert('EXCEL表中有非本行业区域的员工，请修改。第一个出错行：" + (i + 1) + "')</script>");//EXCEL表中有非本行业区域的员工，请修改。
                            Session.Remove("paper");
                            return;
                        }
                    }
                }
                else
                {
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
                            // Unit managers must match both region (index 2) and unit (index 3); a
                            // mismatch in either aborts.
                            if (dt.Rows[i][2].ToString() != dsinfo.ds.Tables[0].Rows[0]["行业或区域"].ToString() || dt.Rows[i][3].ToString() != dsinfo.ds.Tables[0].Rows[0]["单位"].ToString())
                            {
                                this.Page.ClientScript.RegisterStartupScript(this.GetType(), "", "<script>alert('EXCEL表中有非本单位的员工，请修改。第一个出错行：" + (i + 1) + "')</script>");//EXCEL表中有非本单位的员工，请修改。
                                Session.Remove("paper");
                                return;
                            }
                        }
                    }
                    else
                    {
                        this.Page.ClientScript.RegisterStartupScript(this.GetType(), "", "<script>alert('您没有导入权限。')</script>");//您没有导入权限。
                        Session.Remove("paper");
                        return;
                    }
                }
                // Only a sheet whose rows all belong to the user's region or unit reaches the
                // check step.
                btFileCheck.Visible = true;
            }
            else
            {
                this.Page.ClientScript.RegisterStartupScript(this.GetType(), "", "<script>alert('请上传后缀名为 .xls 的EXCEL文件。')</script>");//请上传后缀名为 .xls 的EXCEL文件。
            }
        }

        protected void btFileCheck_Click(object sender, EventArgs e)
        {
            DataSet paper = (DataSet)Session["paper"];
            // A missing DataSet (session expired, or removed by a failed check) or an empty "all"
            // table shows the no-data message.
            if (paper != null && paper.Tables["all"].Rows.Count > 0)
            {
                // Names are checked by position, so the sheet must start with these six columns in
                // exactly this order; later columns are not checked.
                if (paper.Tables["all"].Columns[0].ColumnName == "证件号"
                    && paper.Tables["all"].Columns[1].ColumnName == "姓名"
                    && paper.Tables["all"].Columns[2].ColumnName == "行业或区域"
                    && paper.Tables["all"].Columns[3].ColumnName == "单位"
                    && paper.Tables["all"].Columns[4].ColumnName == "日期"
                    && paper.Tables["all"].Columns[5].ColumnName == "摘要")
                {
                    for (int i = 0; i < paper.Tables["all"].Rows.Count; i++)
                    {
                        // The pattern is anchored only at the start: "12345678x" passes, while
                        // "1234-5678" and "1234567" fail.
                        if (!System.Text.RegularExpressions.Regex.IsMatch(paper.Tables["all"].Rows[i]["日期"].ToString(), @"^(\d){8}"))
                        {
                            this.Page.ClientScript.RegisterStartupScript(this.GetType(), "", "<script>alert('请检查EXCEL文件中日期是否为8位数字，第一个出错行：" + (i + 1) + "。')</script>");
                            return;
                        }
                        // Blank or whitespace-only summaries become "无" in the stored DataSet
                        // before it is sent for checking.
                        if (paper.Tables["all"].Rows[i]["摘要"].ToString().Trim() == "")
                        {
                            paper.Tables["all"].Rows[i]["摘要"] = "无";
                        }
                    }

                    // The result holds the checked "all" table, the new-staff row count in
                    // dsrowscount and the duplicate-name row count in strstaffnum.
                    dsinfo = gzsystemBLL.filecheck(paper);
                    if (dsinfo.nException > 0)
                    {
                        this.Page.ClientScript.RegisterStartupScript(this.GetType(), "", "<script>alert('更新失败。')</script>");
                    }
                    else
                    {
                        lbMessage.Text = "共有数据 " + dsinfo.ds.Tables["all"].Rows.Count.ToString() + " 行，其中新员工有 " + dsinfo.dsrowscount.ToString() + " 行，重名员工有 "+dsinfo.strstaffnum+" 行。";
                        Session.Remove("paper");
                        // Replaces the uploaded sheet with the checked result, which btExcel
                        // exports.
                        Session["paper"] = dsinfo.ds;
                        btExcel.Visible = true;
                    }
                }
                else
                {
                    this.Page.ClientScript.RegisterStartupScript(this.GetType(), "", "<script>alert('请检查EXCEL文件中前6列是否依次是：证件号、姓名、行业或区域、单位、日期、摘要。')</script>");
                }
            }
            else
            {
                lbMessage.Text = "没有待检查的数据。";
                return;
            }

        }

        protected void btExcel_Click(object sender, EventArgs e)
        {
            DataSet ds = (DataSet)Session["paper"];
            // Removed at once, so a second click finds no data.
            Session.Remove("paper");
            string fileSaveUrl = Server.MapPath("\\") + "temp";
            if (!Directory.Exists(fileSaveUrl))
            {
                Directory.CreateDirectory(fileSaveUrl);
            }
            // A 14-digit timestamp plus a random number from 0 to 9998 makes the temp name.
            string strpath = fileSaveUrl + "\\" + DateTime.Now.ToString("yyyyMMddHHmmss") + new Random().Next(9999) + ".xls";

            try
            {
                trinfo = xlsBLL.Write_xls(ds, strpath);
                if (trinfo.nException > 0)
                {
                    this.Page.ClientScript.RegisterStartupScript(this.GetType(), "", "<script>alert('系统出现异常3，请联系管理员处理。')</script>");
                    return;
                }

                using (FileStream objFileStream = new FileStream(strpath, FileMode.OpenOrCreate))
                {
                    Response.Clear();
                    Response.Buffer = true;
                    Response.Charset = "GB2312";
                    // The file name is URL-encoded as UTF-8 while the body charset is GB2312.
                    Response.AppendHeader("Content-Disposition", "attachment;filename=" + HttpUtility.UrlEncode("更新后工资数据列表", Encoding.UTF8) + ".xls");
                    Response.ContentEncoding = System.Text.Encoding.GetEncoding("GB2312");
                    //设置输出流为简体中文
                    Response.ContentType = "application/ms-excel";
                    //设置输出文件类型为excel文件。
                    byte[] bt = new byte[objFileStream.Length];
                    objFileStream.Read(bt, 0, (int)objFileStream.Length);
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

        protected void GridView1_RowDataBound(object sender, GridViewRowEventArgs e)
        {
            for (int i = 0; i < GridView1.Rows.Count; i++)
            {
                // Only data rows get the hover script; the global c keeps the original colour for
                // onmouseout.
                if (e.Row.RowType == DataControlRowType.DataRow)
                {
                    e.Row.Attributes.Add("onmouseover", "c=this.style.backgroundColor;this.style.backgroundColor='#99CCFF'");
                    //鼠标移动颜色--浅兰色
                    e.Row.Attributes.Add("onmouseout", "this.style.backgroundColor=c");
                    //鼠标离开颜色－－原始颜色（白色）
                }
            }
        }
    }
}
