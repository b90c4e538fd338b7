/*
 * Shows the signed-in staff member's wage records one project at a time. Page_Load fills the
 * project radio list with the projects that return wage rows for the session's mgid. It selects
 * the first of them and renders its latest record through viewWage, as pairs of header and value
 * rows in GridView1. tijiao_Click checks the date span against a limit from the wage system
 * settings, then fills GridView2 with the records in that range. btexcel_Click reruns the same
 * range query into a temporary .xls that is streamed back as a download. Panel toggles switch
 * between the latest-record view and the range search, and the print buttons transfer to
 * wageprint.aspx.
 */
using System;
using System.Web;
using System.Web.UI;
using System.Web.UI.WebControls;
using GZ.BLL;
using GARTATRO.BLL;
using GARTATRO.Model;
using System.IO;
using System.Data;
using System.Text;

namespace Web.gz.show
{
    public partial class wage1 : System.Web.UI.Page
    {
        /// <summary>
        /// Used only for filemappath, whose result is the root of the temp folder for Excel
        /// exports.
        /// </summary>
        private lspublic lspub = new lspublic();
        private GARTATRO.BLL.LS_xls xlsBLL = new GARTATRO.BLL.LS_xls();
        private GARTATRO.BLL.LS_Staff staffBLL = new GARTATRO.BLL.LS_Staff();
        private GZ.BLL.GZ_Wage wageBLL = new GZ.BLL.GZ_Wage();
        private GZ.BLL.GZ_System gzsystemBLL = new GZ.BLL.GZ_System();
        private GZ.BLL.GZ_Project projectBLL = new GZ.BLL.GZ_Project();
        /// <summary>
        /// Shared result holder that each BLL call replaces; every step reads strException and ds
        /// from it right after its own call, before the next call overwrites it.
        /// </summary>
        private GARTATRO.Model.datasetinfo dsinfo = new GARTATRO.Model.datasetinfo();
        /// <summary>
        /// Reloaded from Session["mg"] by each handler, so its mgid always belongs to the current
        /// request's user.
        /// </summary>
        private GARTATRO.Model.mg mg = new GARTATRO.Model.mg();
        /// <summary>
        /// Set only by btPrintViewAll_Click, just before the values are appended to the transfer
        /// URL.
        /// </summary>
        private string strDateStar;
        private string strDateEnd;

        protected void Page_Load(object sender, EventArgs e)
        {
            // Response.Redirect with one argument ends the request, so the cast below only runs
            // when a session object exists; every handler that reads mg repeats this check.
            if (Session["mg"] == null)
            {
                Response.Redirect("../../default.aspx");
            }
            mg = (GARTATRO.Model.mg)Session["mg"];
            if (!Page.IsPostBack)
            {
                // Loads the user's staff record to check the staff number before any wage data is
                // shown.
                dsinfo = staffBLL.selectstaff_zhengjian(mg.mgid);
                if (dsinfo.strException != null)
                {
                    this.Page.ClientScript.RegisterStartupScript(GetType(), "",
                                "<script>alert('" + dsinfo.strException + "')</script>");
                    return;
                }
                // On a mismatch the session is cleared and a script sends the parent window to the
                // quit page; server code keeps going and builds the list, but the browser
                // navigates away.
                if (dsinfo.strstaffnum != "LICENSE_TOKEN_PLACEHOLDER")
                {
                    Session.RemoveAll();
                    System.Web.UI.ClientScriptManager cs = Page.ClientScript;
                    cs.RegisterStartupScript(this.GetType(), "",
                        "<script language=javascript>window.parent.location.href='../../share/quit.htm'</script>");
                }
                dsinfo = projectBLL.selecttree();
                if (dsinfo.strException != null)
                {
                    this.Page.ClientScript.RegisterStartupScript(GetType(), "",
                                "<script>alert('" + dsinfo.strException + "')</script>");
                    return;
                }
                DataTable dt = dsinfo.ds.Tables[0];
                rblProjectA.Items.Clear();
                // One selectWage call per project in the tree, so a project is listed only if it
                // returns at least one wage row for this user.
                for (int ix = 0; ix < dt.Rows.Count; ix++)
                {
                    dsinfo = wageBLL.selectWage(dt.Rows[ix]["project"].ToString(), mg.mgid);
                    if (dsinfo.strException != null)
                    {
                        // An error on any single project stops the whole list and sends the user
                        // to the notice page.
                        Page.ClientScript.RegisterStartupScript(this.GetType(), "",
                        "<script>alert('查询明细异常');window.location.href='../../yw/notice.aspx'</script>");
                        return;
                    }
                    if (dsinfo.ds != null)
                    {
                        if (dsinfo.ds.Tables[0].Rows.Count > 0)
                        {
                            rblProjectA.Items.Add(dt.Rows[ix]["project"].ToString());

                        }
                    }
                    
                }
                if (rblProjectA.Items.Count > 0)
                {
                    // The first listed project becomes the initial selection, and viewWage reads
                    // its name from rblProjectA.Text.
                    rblProjectA.Items[0].Selected = true;
                    date2.Text = DateTime.Now.ToString("yyyy-MM-dd");
                    // The default range is one year, ending today, which is within the default
                    // limit of one year used in tijiao_Click.
                    date1.Text = DateTime.Now.AddYears(-1).ToString("yyyy-MM-dd");
                    viewWage();
                }
                else
                {
                    // With no project holding data, the user is alerted and sent to the notice
                    // page.
                    Page.ClientScript.RegisterStartupScript(this.GetType(), "", "<script>alert('暂时没有工资数据');window.location.href='../../yw/notice.aspx'</script>");
                }
            }
        }

        protected void tijiao_Click(object sender, EventArgs e)
        {
            if (Session["mg"] == null)
            {
                Response.Redirect("../../default.aspx");
            }
            mg = (GARTATRO.Model.mg)Session["mg"];
            DateTime dtStart, dtEnd;
            // Both boxes must parse as dates; the query below still receives the trimmed text, not
            // the parsed values.
            if (!DateTime.TryParse(date1.Text.Trim(), out dtStart) || !DateTime.TryParse(date2.Text.Trim(), out dtEnd))
            {
                this.Page.ClientScript.RegisterStartupScript(GetType(), "",
                                "<script>alert('日期格式有误。')</script>");
                return;
            }
            TimeSpan l = dtEnd - dtStart;
            // Used when the settings table has no rows.
            int yearsnum=1;
            dsinfo = gzsystemBLL.selectgzinfo();
            if (dsinfo.strException != null)
            {
                this.Page.ClientScript.RegisterStartupScript(GetType(), "",
                            "<script>alert('" + dsinfo.strException + "')</script>");
                return;
            }
            if (dsinfo.ds.Tables[0].Rows.Count >0)
            {
                try
                {
                    // A blank, non-numeric or out-of-range daterangestaff value throws, and the
                    // catch reports a settings error.
                    yearsnum = Convert.ToInt16(dsinfo.ds.Tables[0].Rows[0]["daterangestaff"].ToString().Trim());
                }
                catch 
                {
                    this.Page.ClientScript.RegisterStartupScript(GetType(), "",
                                "<script>alert('查询工资系统设置有误。')</script>");
                    return;
                }
            }
            // The limit is 366 days per year: with yearsnum 2, a span of 732 days passes and 733
            // is rejected. An end date before the start gives negative Days and passes.
            if (l.Days > yearsnum * 366)
            {
                this.Page.ClientScript.RegisterStartupScript(GetType(), "",
                                "<script>alert('查询时间间隔超过" + yearsnum + "年。')</script>");
                return;
            }
            dsinfo = wageBLL.selectwage(
                mg.mgid,
                date1.Text.Trim(),
                date2.Text.Trim(),
                rblProjectA.Text);
            if (dsinfo.strException != null)
            {
                this.Page.ClientScript.RegisterStartupScript(GetType(), "",
                            "<script>alert('" + dsinfo.strException + "')</script>");
                return;
            }
            if (dsinfo.ds != null)
            {
                // The grid is shown only when the result has more than two rows; one or two rows
                // fall through to the "no data" branch below.
                if (dsinfo.ds.Tables[0].Rows.Count > 2)
                {
                    GridView2.DataSource = dsinfo.ds;
                    GridView2.DataBind();
                    btexcel.Visible = true;
                    btPrintViewAll.Visible = true;
                    lbMessage.Text = "";
                    btPrintView.Visible = true;
                    btexcel.Visible = true;
                    return;
                }

            }
            // Clears the previous result, so an earlier range is not left on screen beside the
            // message.
            GridView2.DataSource = null;
            GridView2.DataBind();
            btexcel.Visible = false;
            btPrintViewAll.Visible = false;
            lbMessage.Text = "没有查到数据！";
            btexcel.Visible = false;
            btPrintViewAll.Visible = false;
        }

        protected void btexcel_Click(object sender, EventArgs e)
        {
            if (Session["mg"] == null)
            {
                Response.Redirect("../../default.aspx");
            }
            mg = (GARTATRO.Model.mg)Session["mg"];
            // Reruns the query behind the current box values and project selection.
            dsinfo = wageBLL.selectwage(mg.mgid, date1.Text.Trim(), date2.Text.Trim(), rblProjectA.Text);
            DataSet ds = dsinfo.ds;
            string filePath = lspub.filemappath() + "temp";
            if (!Directory.Exists(filePath))
            {
                Directory.CreateDirectory(filePath);
            }
            // Name is a yyyyMMddHHmmss timestamp plus a random number below 9999, so two exports
            // in the same second rarely share a file.
            string filePathname = filePath +"\\" + DateTime.Now.ToString("yyyyMMddHHmmss") + new Random().Next(9999) + ".xls";

            try
            {
                // Write_excel creates the file at filePathname, which the stream below then reads
                // back.
                GARTATRO.Model.transitinfo transitinfo = xlsBLL.Write_excel(ds, filePathname);
                if (transitinfo.strException != null)
                {
                    this.Page.ClientScript.RegisterStartupScript(GetType(), "",
                    "<script>alert('" + transitinfo.strException + "')</script>");
                    return;
                }
                using (FileStream file = new FileStream(filePathname, FileMode.OpenOrCreate))
                {
                    Response.Clear();
                    Response.Buffer = true;
                    // The body is sent as GB2312, while the download name is URL-encoded as UTF-8
                    // in the Content-Disposition header.
                    Response.Charset = "GB2312";
                    Response.AppendHeader("Content-Disposition", "attachment;filename=" + HttpUtility.UrlEncode("工资明细表", System.Text.Encoding.UTF8) + ".xls");
                    Response.ContentEncoding = System.Text.Encoding.GetEncoding("GB2312");//设置输出流为简体中文
                    Response.ContentType = "application/ms-excel";
                    Byte[] serverStream = new byte[file.Length];
                    // Reads the whole file into one buffer before writing it to the response.
                    file.Read(serverStream, 0, (int)file.Length);
                    Response.BinaryWrite(serverStream);
                    Response.Flush();
                    // Response.End stops page processing here, so no page markup is appended after
                    // the file bytes.
                    Response.End();
                    file.Close();
                    file.Dispose();
                }

            }
            catch
            {
                this.Page.ClientScript.RegisterStartupScript(GetType(), "",
                  "<script>alert('导出失败。')</script>");
                return;
            }

        }


        /// <summary>
        /// Shows the latest-record panel and hides the range search;
        /// rblProjectA_SelectedIndexChanged checks pnCurrent.Visible to decide which view to
        /// refresh.
        /// </summary>
        protected void btjinqi_Click(object sender, EventArgs e)
        {
            pnCurrent.Visible = true;
            pnBefore.Visible = false;
            pnSearch.Visible = false;
            btmore.Visible = true;
            btjinqi.Visible = false;

        }
        /// <summary>
        /// Reverse of btjinqi_Click: shows the range search and the earlier-records panel.
        /// </summary>
        protected void btmore_Click(object sender, EventArgs e)
        {
            pnSearch.Visible = true;
            pnBefore.Visible = true;
            pnCurrent.Visible = false;
            btjinqi.Visible = true;
            btmore.Visible = false;

        }
        protected void GridView1_RowDataBound(object sender, GridViewRowEventArgs e)
        {
            if (e.Row.RowType == DataControlRowType.DataRow)
            {
                // Saves the row's colour in the page-level JavaScript variable c, so onmouseout
                // can restore it.
                e.Row.Attributes.Add("onmouseover", "c=this.style.backgroundColor;this.style.backgroundColor='#99CCFF'");
                e.Row.Attributes.Add("onmouseout", "this.style.backgroundColor=c");
            }

        }
        protected void btPrintView_Click(object sender, EventArgs e)
        {
            // Passes only the project, so the print page receives no date range.
            Server.Transfer("wageprint.aspx?pro=" + Server.UrlEncode(rblProjectA.Text));
        }
        protected void btPrintViewAll_Click(object sender, EventArgs e)
        {
            strDateStar = date1.Text.Trim();
            strDateEnd = date2.Text.Trim();
            // Adds the range boxes' text as DateStar and DateEnd; only the project name is
            // URL-encoded.
            Server.Transfer("wageprint.aspx?pro=" + Server.UrlEncode(rblProjectA.Text)+"&DateStar="+strDateStar+"&DateEnd="+strDateEnd);
        }

        protected void rblProjectA_SelectedIndexChanged(object sender, EventArgs e)
        {
            // With the latest-record panel visible, the new project is rendered at once. Otherwise
            // the range results are cleared until the user searches again.
            if (pnCurrent.Visible == true)
            {
                viewWage();
            }
            else
            {
                GridView2.DataSource = null;
                GridView2.DataBind();
                lbMessage.Text = "";
                btexcel.Visible = false;
                btPrintViewAll.Visible = false;
            }


        }
        private void viewWage()
        {
           
            if (Session["mg"] == null)
            {
                Response.Redirect("../../default.aspx");
            }
            mg = (GARTATRO.Model.mg)Session["mg"];
            // view0 is read from the first row of the project's settings, so selectProjectAll must
            // return at least one row.
            dsinfo = projectBLL.selectProjectAll(rblProjectA.Text);
            if (dsinfo.strException != null)
            {
                this.Page.ClientScript.RegisterStartupScript(GetType(), "",
                            "<script>alert('" + dsinfo.strException + "')</script>");
                return;
            }
            string view0 = dsinfo.ds.Tables[0].Rows[0]["view0"].ToString().Trim();
            lbbiaoti.Text = rblProjectA.Text + "明细表";
            // Drops the project data before the variable is reused for the wage query.
            dsinfo.ds = null;
            dsinfo = wageBLL.selectWage(rblProjectA.Text, mg.mgid);
            if (dsinfo.strException != null)
            {
                this.Page.ClientScript.RegisterStartupScript(GetType(), "",
                            "<script>alert('" + dsinfo.strException + "')</script>");
                return;
            }
            if (dsinfo.ds != null)
            {
                if (dsinfo.ds.Tables[0].Rows.Count > 0)
                {
                    // When view0 is "否", item columns whose first-row value is "0" or empty are
                    // removed. The first six columns are never checked.
                    if(view0=="否")
                    {
                        for (int m = 6; m < dsinfo.ds.Tables[0].Columns.Count; m++)
                        {
                            if (dsinfo.ds.Tables[0].Rows[0][m].ToString().Trim() == "0" || dsinfo.ds.Tables[0].Rows[0][m].ToString().Trim() == "")
                            {
                                dsinfo.ds.Tables[0].Columns.RemoveAt(m);
                                // RemoveAt shifts later columns left, so m is stepped back to test
                                // the column that moved into this index.
                                m--;
                            }
                        }
                    }
                    // The header line is built from the first row's fixed columns, with &nbsp;
                    // runs as spacing between fields.
                    lbbianhao.Text =
                        "编号：" +
                         dsinfo.ds.Tables[0].Rows[0]["人员编号"].ToString() + 
                         "&nbsp;&nbsp;&nbsp;&nbsp;&nbsp;&nbsp;姓名：" + 
                         dsinfo.ds.Tables[0].Rows[0]["姓名"].ToString() + 
                         "&nbsp;&nbsp;&nbsp;&nbsp;&nbsp;&nbsp;单位类别：" + 
                         dsinfo.ds.Tables[0].Rows[0]["单位类别"].ToString()+ 
                         "&nbsp;&nbsp;&nbsp;&nbsp;&nbsp;&nbsp;单位：" + 
                         dsinfo.ds.Tables[0].Rows[0]["单位"].ToString() +
                         "&nbsp;&nbsp;&nbsp;&nbsp;&nbsp;&nbsp;日期：" +
                         dsinfo.ds.Tables[0].Rows[0]["日期"].ToString();
                    spandanwei.Visible = true;
                    lbMessage.Text = "";
                    btPrintView.Visible = true;
                    // Number of wage items per display row; gzcolnum replaces it when the setting
                    // is not empty.
                    int colnum = 10;

                    //获取工资系统设置
                    GARTATRO.Model.datasetinfo gzinfo = gzsystemBLL.selectgzinfo();
                    if (gzinfo.strException != null)
                    {
                        this.Page.ClientScript.RegisterStartupScript(GetType(), "",
                            "<script>alert('" + gzinfo.strException + "')</script>");
                        return;
                    }

                    if (gzinfo.ds.Tables[0].Rows[0]["gzcolnum"].ToString() != "")
                    {
                        colnum = Convert.ToInt32(gzinfo.ds.Tables[0].Rows[0]["gzcolnum"].ToString());
                    }

                    DataSet dsWage = new DataSet();
                    DataTable tableWage = new DataTable();
                    
                    // The table gets colnum unnamed columns, so each cell is addressed by
                    // position.
                    for (int n = 0; n < colnum; n++)
                    {
                        DataColumn dc1 = new DataColumn();
                        tableWage.Columns.Add(dc1);
                    }
                    // Splits the item columns into groups of colnum. Each group adds a row of
                    // column names, then a row of values. With 23 items and colnum 10, the groups
                    // start at 0, 10 and 20, giving 6 rows, and the last pair fills only 3 cells.
                    for (int m = 0; m < dsinfo.ds.Tables[0].Columns.Count - 6; m += colnum)
                    {
                        // Runs once; it only scopes the header row.
                        for (int j = 0; j < 1; j++)
                        {
                            DataRow dr1 = tableWage.NewRow();
                            for (int n = m; n < colnum + m && n < dsinfo.ds.Tables[0].Columns.Count-6; n++)
                            {
                                // Cell n - m holds the name of source column n + 6, skipping the
                                // six fixed columns.
                                dr1[n - m] = dsinfo.ds.Tables[0].Columns[n + 6].ToString();

                            } 
                            tableWage.Rows.Add(dr1);
                        }
                        for (int j = 0; j < 1; j++)
                        {
                            DataRow dr2 = tableWage.NewRow();
                            for (int n = m; n < colnum + m && n < dsinfo.ds.Tables[0].Columns.Count-6; n++)
                            {
                                // Values come from the first wage row only.
                                dr2[n - m] = dsinfo.ds.Tables[0].Rows[0][n + 6].ToString();
                            }
                            tableWage.Rows.Add(dr2);
                        }
                    }
                    dsWage.Tables.Add(tableWage);
                    // The table is empty when no item columns remain after the zero filter.
                    if (dsWage.Tables[0].Rows.Count > 0)
                    {
                        GridView1.DataSource = dsWage;
                        GridView1.DataBind();
                        btPrintView.Visible = true;
                    }
                    else
                    {
                        btPrintView.Visible = false;      
                    }

                    return;
                }

            }
                // Reached when the wage query returned no DataSet or no rows; it clears the grid
                // and the header.
                lbMessage.Text = "没有查到数据！";
                GridView1.DataSource = null;
                GridView1.DataBind();
                lbbianhao.Text = "";
                spandanwei.Visible = false;
                btPrintView.Visible = false;
        }



    }
}
